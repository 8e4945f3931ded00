// Stand-in for Easy Save 2 (ES2): tagged values kept in one JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	internal static string path (string file)
	{
		return Path.Combine (Application.persistentDataPath, file);
	}

	public static bool Exists (string file)
	{
		return File.Exists (path (file));
	}

	public static void Delete (string file)
	{
		File.Delete (path (file));
	}
}

public class ES2Writer : IDisposable
{
	string file;
	JsonObject data = new JsonObject ();

	public static ES2Writer Create (string file)
	{
		return new ES2Writer { file = file };
	}

	public void Write<T> (T value, string tag)
	{
		data [tag] = JsonSerializer.SerializeToNode (value);
	}

	public void Save ()
	{
		Directory.CreateDirectory (Application.persistentDataPath);
		File.WriteAllText (ES2.path (file), data.ToJsonString ());
	}

	public void Dispose ()
	{
	}
}

public class ES2Reader : IDisposable
{
	JsonObject data;

	public static ES2Reader Create (string file)
	{
		return new ES2Reader { data = JsonNode.Parse (File.ReadAllText (ES2.path (file))).AsObject () };
	}

	public T Read<T> (string tag)
	{
		return data [tag].Deserialize<T> ();
	}

	public List<T> ReadList<T> (string tag)
	{
		return Read<List<T>> (tag);
	}

	public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue> (string tag)
	{
		return Read<Dictionary<TKey, TValue>> (tag);
	}

	public void Dispose ()
	{
	}
}
