// The base of every test: a fresh save folder, the game's static state as it starts, and the
// engine quit after the case.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own data folder and a fresh copy of every public static field of Global. The
/// assembly attribute above runs the tests one at a time because this state is shared.
/// </summary>
public abstract class EngineTest : IDisposable
{
	static readonly FieldInfo[] globals = typeof(Global).GetFields(BindingFlags.Public | BindingFlags.Static);
	/// <summary>
	/// Arrays are cloned when captured and again when restored, so a test that changes an element
	/// never alters the snapshot or the next test.
	/// </summary>
	static readonly object[] initial = globals.Select(f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null)).ToArray();
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "surf-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		// Application.persistentDataPath reads this variable, which sends saves and PlayerPrefs
		// into this test's temporary folder.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		for (int i = 0; i < globals.Length; i++) globals[i].SetValue(null, initial[i] is Array a ? a.Clone() : initial[i]);
		MyBehaviour.SetPause(false);
		Host.Language = SystemLanguage.English;
		Host.Errors = 0;
		// A fixed seed makes the engine's random choices repeat from run to run.
		UnityEngine.Random.seed = 7;
	}

	protected static void Start(string scene) { Scenes.Start(scene); }
	protected static void Frames(int n) { Scenes.Frames(n); }
	protected static void Tap(string method, string arg = null) { Assert.True(Program.Tap(method, arg), "nothing active has " + method); }
	protected static string Scene { get { return Application.loadedLevelName; } }
	protected static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
	protected static bool Playing(string clip) { return Host.Components<AudioSource>().Any(a => a.isPlaying && a.clip.name == clip); }
	protected static PlayerPhysic Player { get { return GameObject.Find("Player").GetComponent<PlayerPhysic>(); } }

	/// <summary>Runs frames until done holds, failing after max frames.</summary>
	protected static void Until(Func<bool> done, int max = 300)
	{
		// done is checked before each frame, and the test fails once max frames have run without
		// it holding.
		for (int i = 0; !done(); i++) {
			Assert.True(i < max, "timed out");
			Frames(1);
		}
	}

	/// <summary>Paddle strokes: A pressed and released, two frames each.</summary>
	protected static void Strokes(int n)
	{
		// Each stroke takes four frames, so Strokes(3) runs 12 frames.
		for (int i = 0; i < n; i++) {
			Host.Press("a");
			Frames(2);
			Host.Release("a");
			Frames(2);
		}
	}

	public void Dispose()
	{
		Host.Quit();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
