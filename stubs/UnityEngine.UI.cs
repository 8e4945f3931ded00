// Stand-in for Unity's UI, events and analytics (UnityEngine.UI, UnityEngine.Events, UnityEngine.Analytics): the members
// the scripts call. Nothing is drawn; the host reads the components to print the screen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		public float value;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		internal override Component copy ()
		{
			Button button = (Button)base.copy ();
			button.onClick = new ButtonClickedEvent ();
			return button;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			calls.Add (call);
		}

		public void RemoveAllListeners ()
		{
			calls.Clear ();
		}

		public void Invoke ()
		{
			foreach (UnityAction call in calls.ToList ()) {
				call ();
			}
		}
	}
}

namespace UnityEngine.Analytics
{
	/// <summary>
	/// Logs the event.
	/// </summary>
	public static class Analytics
	{
		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log (customEventName + ": " + string.Join (", ", eventData));
		}
	}
}
