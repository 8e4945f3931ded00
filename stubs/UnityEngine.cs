// Stand-in for the Unity engine (UnityEngine): the scene objects, components, game clock, random numbers, logging,
// saves and PlayerPrefs that the scripts call. Unity itself is not rebuilt: a host builds the scene and lets time pass.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		static List<GameObject> destroyed = new List<GameObject> ();

		public virtual string name { get; set; }

		public static GameObject Instantiate (GameObject original)
		{
			return original.copy ();
		}

		/// <summary>
		/// Takes effect at the end of the frame, as in Unity.
		/// </summary>
		public static void Destroy (Object obj)
		{
			destroyed.Add ((GameObject)obj);
		}

		internal static void endOfFrame ()
		{
			foreach (GameObject go in destroyed) {
				go.transform.SetParent (null);
			}
			destroyed.Clear ();
		}
	}

	public class GameObject : Object
	{
		List<Component> components = new List<Component> ();
		public Transform transform;

		/// <summary>
		/// Every object here is a UI object: its transform is a RectTransform.
		/// </summary>
		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<RectTransform> ();
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			return add (new T ());
		}

		T add<T> (T component) where T : Component
		{
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		/// <summary>
		/// Calls the method, public or not, on each MonoBehaviour of the object.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				behaviour.call (methodName, value);
			}
		}

		internal GameObject copy ()
		{
			GameObject go = new GameObject (name);
			go.activeSelf = activeSelf;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			foreach (Component component in components.Where (c => c != transform)) {
				go.add (component.copy ());
			}
			foreach (Transform child in transform.children) {
				child.gameObject.copy ().transform.SetParent (go.transform);
			}
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component copy ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get; private set; }

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public void SetParent (Transform parent)
		{
			this.parent?.children.Remove (this);
			this.parent = parent;
			parent?.children.Add (this);
		}

		/// <summary>
		/// Finds a descendant by its path of names, such as "a/b".
		/// </summary>
		public Transform FindChild (string path)
		{
			Transform found = this;
			foreach (string part in path.Split ('/')) {
				found = found?.children.FirstOrDefault (c => c.name == part);
			}
			return found;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component
	{
		internal void call (string methodName, object value = null)
		{
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new [] { value }, null);
		}

		public void Invoke (string methodName, float time)
		{
			Clock.schedule (time, this, methodName, () => call (methodName));
		}

		public bool IsInvoking (string methodName)
		{
			return Clock.pending.Any (t => t.owner == this && t.name == methodName);
		}

		public void CancelInvoke (string methodName)
		{
			Clock.pending.RemoveAll (t => t.owner == this && t.name == methodName);
		}
	}

	/// <summary>
	/// The game clock that Unity runs: Invoke timers, animation events and the end-of-frame Destroy. The host lets time pass.
	/// </summary>
	public static class Clock
	{
		internal class Timer
		{
			public float time;
			public MonoBehaviour owner;
			public string name;
			public Action act;
		}

		internal static List<Timer> pending = new List<Timer> ();
		public static float time;

		internal static void schedule (float delay, MonoBehaviour owner, string name, Action act)
		{
			pending.Add (new Timer { time = time + delay, owner = owner, name = name, act = act });
		}

		/// <summary>
		/// Lets seconds of game time pass, running what falls due in time order.
		/// </summary>
		public static void Advance (float seconds)
		{
			float end = time + seconds;
			Object.endOfFrame ();
			for (Timer timer; (timer = pending.Where (t => t.time <= end).OrderBy (t => t.time).FirstOrDefault ()) != null;) {
				pending.Remove (timer);
				time = timer.time;
				timer.act ();
				Object.endOfFrame ();
			}
			time = end;
		}

		public static void Clear ()
		{
			pending.Clear ();
		}
	}

	public class Animator : Component
	{
		/// <summary>
		/// Set by the host: a state's animation event, the method sent to this GameObject when the state is entered.
		/// </summary>
		public Dictionary<string, string> events = new Dictionary<string, string> ();
		public float speed = 1f;

		public void CrossFade (string stateName, float transitionDuration)
		{
			if (events.TryGetValue (stateName, out string method)) {
				Clock.schedule (0, null, null, () => gameObject.SendMessage (method));
			}
		}
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Component
	{
		public float pitch = 1f;
		public float volume = 1f;
		public AudioClip clip;
		public bool loop;

		public void Play ()
		{
		}

		public void Stop ()
		{
		}

		public void PlayOneShot (AudioClip clip)
		{
		}
	}

	/// <summary>
	/// There are no assets: a loaded resource is a placeholder that bears its path.
	/// </summary>
	public static class Resources
	{
		public static T Load<T> (string path) where T : Object, new ()
		{
			return new T { name = path };
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0, 0); }
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3 (1, 1, 1); }
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4 (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public static class Mathf
	{
		public static int Abs (int value)
		{
			return Math.Abs (value);
		}

		public static float Round (float value)
		{
			return MathF.Round (value);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static void InitState (int seed)
		{
			random = new System.Random (seed);
		}

		/// <summary>
		/// max is exclusive.
		/// </summary>
		public static int Range (int min, int max)
		{
			return random.Next (min, Math.Max (min, max));
		}

		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	/// <summary>
	/// Logs to standard error: the console, not the screen.
	/// </summary>
	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string persistentDataPath = "save";
	}

	/// <summary>
	/// Kept in prefs.json under Application.persistentDataPath.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, float> prefs;

		static Dictionary<string, float> all {
			get {
				string path = Path.Combine (Application.persistentDataPath, "prefs.json");
				if (path != file) {
					file = path;
					prefs = File.Exists (path) ? JsonSerializer.Deserialize<Dictionary<string, float>> (File.ReadAllText (path)) : new Dictionary<string, float> ();
				}
				return prefs;
			}
		}

		public static float GetFloat (string key, float defaultValue = 0f)
		{
			return all.TryGetValue (key, out float value) ? value : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return (int)GetFloat (key, defaultValue);
		}

		public static void SetFloat (string key, float value)
		{
			all [key] = value;
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllText (file, JsonSerializer.Serialize (prefs));
		}

		public static void SetInt (string key, int value)
		{
			SetFloat (key, value);
		}
	}
}
