// Stands in for PlayerPrefsX, the third-party Unity script that stores bools and arrays in
// PlayerPrefs. Written from the game's calls only. Values live in UnityEngine.PlayerPrefs:
// a bool as the int 1 or 0, an array as plain text in a string key (numbers in invariant culture,
// "," between a vector's components, ";" between vectors; strings as "<length>:<text>" one after
// another). A missing key reads as false or as an empty array.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Each setter writes one PlayerPrefs key and returns true; each array getter reads the key's text
/// through Read, splits it on the separators and parses every part with the invariant culture,
/// throwing FormatException when an entry has the wrong number of parts or a string's length runs
/// past the end. Floats are written in "R" format so they read back unchanged.
/// </summary>
public static class PlayerPrefsX
{
	// ---- bool ----

	public static bool SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
		return true;
	}

	public static bool GetBool(string name)
	{
		return PlayerPrefs.GetInt(name, 0) == 1;
	}

	// ---- int[] ----

	public static bool SetIntArray(string key, int[] intArray)
	{
		if (intArray == null) intArray = new int[0];
		string[] parts = new string[intArray.Length];
		for (int i = 0; i < intArray.Length; i++) parts[i] = intArray[i].ToString(CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(key, string.Join(",", parts));
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		string text = Read(key);
		if (text.Length == 0) return new int[0];
		string[] parts = text.Split(',');
		int[] result = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			result[i] = int.Parse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture);
		return result;
	}

	// ---- Vector2[] ----

	public static bool SetVector2Array(string key, Vector2[] vector2Array)
	{
		if (vector2Array == null) vector2Array = new Vector2[0];
		string[] parts = new string[vector2Array.Length];
		for (int i = 0; i < vector2Array.Length; i++)
			parts[i] = Num(vector2Array[i].x) + "," + Num(vector2Array[i].y);
		PlayerPrefs.SetString(key, string.Join(";", parts));
		return true;
	}

	public static Vector2[] GetVector2Array(string key)
	{
		string text = Read(key);
		if (text.Length == 0) return new Vector2[0];
		string[] items = text.Split(';');
		Vector2[] result = new Vector2[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			float[] c = Components(key, items[i], 2);
			result[i] = new Vector2(c[0], c[1]);
		}
		return result;
	}

	// ---- Vector3[] ----

	public static bool SetVector3Array(string key, Vector3[] vector3Array)
	{
		if (vector3Array == null) vector3Array = new Vector3[0];
		string[] parts = new string[vector3Array.Length];
		for (int i = 0; i < vector3Array.Length; i++)
			parts[i] = Num(vector3Array[i].x) + "," + Num(vector3Array[i].y) + "," + Num(vector3Array[i].z);
		PlayerPrefs.SetString(key, string.Join(";", parts));
		return true;
	}

	public static Vector3[] GetVector3Array(string key)
	{
		string text = Read(key);
		if (text.Length == 0) return new Vector3[0];
		string[] items = text.Split(';');
		Vector3[] result = new Vector3[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			float[] c = Components(key, items[i], 3);
			result[i] = new Vector3(c[0], c[1], c[2]);
		}
		return result;
	}

	// ---- string[] (old-format saves, read by GenerateModelSet.importSave; the tests write one) ----

	public static bool SetStringArray(string key, string[] stringArray)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string s in stringArray)
			sb.Append(s.Length.ToString(CultureInfo.InvariantCulture)).Append(':').Append(s);
		PlayerPrefs.SetString(key, sb.ToString());
		return true;
	}

	public static string[] GetStringArray(string key)
	{
		string text = Read(key);
		List<string> result = new List<string>();
		int pos = 0;
		while (pos < text.Length)
		{
			int colon = text.IndexOf(':', pos);
			if (colon < 0) throw new FormatException("PlayerPrefsX: bad string array in key \"" + key + "\"");
			int length = int.Parse(text.Substring(pos, colon - pos), NumberStyles.None, CultureInfo.InvariantCulture);
			if (colon + 1 + length > text.Length) throw new FormatException("PlayerPrefsX: bad string array in key \"" + key + "\"");
			result.Add(text.Substring(colon + 1, length));
			pos = colon + 1 + length;
		}
		return result.ToArray();
	}

	// ---- helpers ----

	private static string Read(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return string.Empty;
		return PlayerPrefs.GetString(key, string.Empty) ?? string.Empty;
	}

	private static string Num(float value)
	{
		return value.ToString("R", CultureInfo.InvariantCulture);
	}

	private static float[] Components(string key, string item, int count)
	{
		string[] parts = item.Split(',');
		if (parts.Length != count)
			throw new FormatException("PlayerPrefsX: expected " + count + " numbers per entry in key \"" + key + "\", got \"" + item + "\"");
		float[] result = new float[count];
		for (int i = 0; i < count; i++)
			result[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
		return result;
	}
}
