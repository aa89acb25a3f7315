// Stand-in for the UI kit's localization: texts by key from the "Localization" CSV resource
// (KEY,English,Japanese), and UILocalize setting its label from its key.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static string current = "English";
	static Dictionary<string, string[]> table;
	static List<string> languages;

	public static string language {
		get { return current; }
		set {
			current = value;
			foreach (UILocalize l in Engine.LiveComponents<UILocalize>()) l.Refresh();
		}
	}

	internal static string Get(string key)
	{
		if (table == null) Load();
		int column = languages.IndexOf(current);
		return table.TryGetValue(key, out string[] row) && column > 0 && column < row.Length ? row[column] : key;
	}

	static void Load()
	{
		table = new Dictionary<string, string[]>();
		languages = new List<string>();
		var asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		foreach (string line in asset.text.Replace("\r", "").Split('\n')) {
			if (line.Length == 0) continue;
			// Splits on every comma with no quoted fields, unlike NGUI's CSV reader, which keeps
			// commas inside quotes.
			string[] cells = line.Split(',');
			if (languages.Count == 0) languages.AddRange(cells);
			else table[cells[0]] = cells;
		}
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start() { Refresh(); }

	internal void Refresh()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
