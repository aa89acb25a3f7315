// The console example: it plays the engine's part. Each line of standard input is one command
// (see README.md); the game starts at the Opening scene.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--lang") Host.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1]);
			else if (args[i] == "--seed") UnityEngine.Random.seed = int.Parse(args[i + 1]);
		}
		Scenes.Start("Opening");
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			Run(line);
		}
		Host.Quit();
	}

	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
		case "frames": Scenes.Frames(int.Parse(w[1])); break;
		case "tap": if (!Tap(w[1], w.Length > 2 ? w[2] : null)) Console.WriteLine("nothing active has " + w[1]); break;
		case "press": Host.Press(w[1]); break;
		case "release": Host.Release(w[1]); break;
		case "axis": Host.Axis(float.Parse(w[1])); break;
		case "click": Host.Click(); break;
		case "slide": Slide(w[1], w[2]); break;
		case "show": Console.Write(Scenes.Show()); break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>Calls METHOD on the first active behaviour that has it, as a button or an animation event would.</summary>
	public static bool Tap(string method, string arg)
	{
		int args = arg == null ? 0 : 1;
		foreach (MonoBehaviour mb in Host.Components<MonoBehaviour>().Where(b => b.enabled).ToArray()) {
			MethodInfo m = Host.Method(mb, method, args);
			if (m == null) continue;
			object[] values = args == 0 ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			m.Invoke(mb, values);
			return true;
		}
		return false;
	}

	/// <summary>Sets the slider or toggle at PATH as a touch would, which runs its change handlers.</summary>
	static void Slide(string path, string value)
	{
		GameObject go = GameObject.Find(path);
		if (go != null && go.GetComponent<UIProgressBar>() != null) go.GetComponent<UIProgressBar>().value = float.Parse(value, CultureInfo.InvariantCulture);
		else if (go != null && go.GetComponent<UIToggle>() != null) go.GetComponent<UIToggle>().value = value == "1" || value == "true";
		else Console.WriteLine("no slider or toggle at " + path);
	}
}
