// Stand-in for the PlayerPrefsX plug-in: arrays kept in PlayerPrefs as JSON text.
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Kept as JSON text here, unlike the plug-in's base64-encoded strings.
/// </summary>
public static class PlayerPrefsX
{
	public static string[] GetStringArray(string key)
	{
		string json = PlayerPrefs.GetString(key, null);
		return json == null ? new string[0] : JsonSerializer.Deserialize<string[]>(json);
	}

	public static void SetStringArray(string key, string[] value) { PlayerPrefs.SetString(key, JsonSerializer.Serialize(value)); }

	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		string json = PlayerPrefs.GetString(key, null);
		if (json != null) return JsonSerializer.Deserialize<int[]>(json);
		var a = new int[defaultSize];
		for (int i = 0; i < a.Length; i++) a[i] = defaultValue;
		return a;
	}

	public static void SetIntArray(string key, int[] value) { PlayerPrefs.SetString(key, JsonSerializer.Serialize(value)); }
}
