// The host's scenes: each BuildX method lays out scene X's objects, components and inspector
// values, with placeholder art (blank textures, silent clips). This file holds the frame driver,
// the `show` printout and the helpers the scene files share.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Scenes
{
	public static readonly string[] Names = {
		"Opening", "Title", "SaveSlots", "SurferSelect", "WorldMap", "Round", "MatchUps",
		"Snapper", "Teahupoo", "Jbay", "Trestles", "Pipeline",
		"Result", "TourRank", "ScoreRank", "Config", "AreaSelect", "GameOver", "Ending" };

	static string shown;

	/// <summary>Installs the scenes and loads the first one.</summary>
	public static void Start(string scene)
	{
		Host.Scenes = Names;
		Host.BuildScene = Build;
		Host.Resource("Localization", new TextAsset(File.ReadAllText(Data("Localization.csv"))));
		Application.LoadLevel(scene);
		Announce();
	}

	static void Build(string name)
	{
		MethodInfo m = typeof(Scenes).GetMethod("Build" + name, BindingFlags.Static | BindingFlags.NonPublic);
		if (m == null) Console.WriteLine("scene " + name + " is not built yet");
		else m.Invoke(null, null);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) {
			Host.Frame();
			Announce();
		}
	}

	static void Announce()
	{
		if (Application.loadedLevelName == shown) return;
		shown = Application.loadedLevelName;
		Console.WriteLine("-- scene " + shown);
	}

	/// <summary>The loaded scene, its active labels and overlays with their text, sliders and toggles, and the sounds playing.</summary>
	public static string Show()
	{
		var sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (UIWidget w in Host.Components<UIWidget>().Where(w => w.enabled && w.alpha > 0)) {
			Color rgb = w.color;
			rgb.a = 1;
			string colour = (rgb == Color.white ? "" : " [" + ColourName(rgb) + "]") + (w.alpha < 1 ? " [alpha " + w.alpha.ToString("F2") + "]" : "");
			if (w is UILabel l) sb.Append("  label " + PathOf(w.gameObject) + ": " + l.text + colour + "\n");
			else if (colour.Length > 0) sb.Append("  sprite " + PathOf(w.gameObject) + colour + "\n");
		}
		foreach (UIProgressBar b in Host.Components<UIProgressBar>())
			sb.Append("  slider " + PathOf(b.gameObject) + ": " + b.value.ToString("F2") + "\n");
		foreach (UIToggle t in Host.Components<UIToggle>())
			sb.Append("  toggle " + PathOf(t.gameObject) + ": " + (t.value ? "on" : "off") + "\n");
		foreach (GUIText t in Host.Components<GUIText>())
			sb.Append("  text " + PathOf(t.gameObject) + ": " + t.text + "\n");
		foreach (AudioSource a in Host.Components<AudioSource>().Where(a => a.isPlaying))
			sb.Append("  sound " + a.clip.name + " (volume " + a.volume.ToString("F2") + (a.loop ? ", loop" : "") + ")\n");
		return sb.ToString();
	}

	public static string PathOf(GameObject go)
	{
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	static string ColourName(Color c)
	{
		string[] names = { "black", "red", "blue", "yellow", "cyan", "magenta" };
		Color[] colours = { Color.black, Color.red, Color.blue, Color.yellow, Color.cyan, Color.magenta };
		int i = Array.IndexOf(colours, c);
		return i >= 0 ? names[i] : c.ToString();
	}

	static string Data(string file) { return Path.Combine(AppContext.BaseDirectory, file); }

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static UISprite Sprite(string name, GameObject parent) { return Obj(name, parent).AddComponent<UISprite>(); }

	/// <summary>The sound manager a scene holds; a second one removes itself, as the script intends.</summary>
	static void Sounds()
	{
		GameObject go = Obj("SoundManager");
		go.tag = "SoundManager";
		var sm = go.AddComponent<SoundManager>();
		sm.BGM = Enumerable.Range(0, 7).Select(i => new AudioClip("BGM" + i, 120)).ToArray();
		float[] lengths = { 2, 2, 10, 10, 1, 1, 0.5f, 0.5f, 0.5f };
		sm.SE = lengths.Select((l, i) => new AudioClip("SE" + i, l)).ToArray();
	}

	/// <summary>The surfers manager with the roster from surfers.csv.</summary>
	static void Surfers()
	{
		GameObject go = Obj("SurfersManager");
		go.tag = "SurfersManager";
		go.AddComponent<SurfersManager>().surfersText = new TextAsset(File.ReadAllText(Data("surfers.csv")));
	}

	/// <summary>Moves an object at a constant speed after a delay, as an animation would.</summary>
	static void Mover(GameObject go, float delay, float speedX)
	{
		var m = go.AddComponent<LipBottomParticle>();
		m.delay = delay;
		m.moveSpeed = new Vector3(speedX, 0, 0);
	}
}
