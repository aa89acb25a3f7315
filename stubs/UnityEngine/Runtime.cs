// Stand-in for the engine's static services: Time (30 frames a second), Application, Input fed by
// the host, Random, Debug, PlayerPrefs kept in a file, Resources, Screen and GUI (draws nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum SystemLanguage { English, Japanese }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
	}

	public static class Time
	{
		internal const float Frame = 1f / 30;
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get { return Frame * timeScale; } }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance() { time += deltaTime; realtimeSinceStartup += Frame; }
		internal static void Reset() { time = realtimeSinceStartup = 0; timeScale = 1; }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get; internal set; }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }

		public static string persistentDataPath {
			// This stub uses the folder named in PERSISTENT_DATA_PATH, or a save folder under the
			// working directory, unlike Unity, which gives a fixed path for each platform.
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save"); }
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Host.Scenes.Length) Engine.LoadLevel(Host.Scenes[index]);
			else Debug.LogError("Level " + index + " is not built by the host.");
		}

		/// <summary>
		/// This stub only prints the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), released = new HashSet<string>();
		internal static float axis;
		internal static bool clicked;

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyUp(string name) { return released.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? axis : 0; }
		public static int touchCount { get { return clicked ? 1 : 0; } }
		/// <summary>
		/// The index is ignored and the phase is always Ended in this stub, unlike Unity, which
		/// reports each touch's real phase and throws for an index out of range.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Ended }; }

		internal static void EndFrame() { released.Clear(); clicked = false; }
		internal static void Reset() { EndFrame(); held.Clear(); axis = 0; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>Seeds the generator (the host sets it for repeatable runs).</summary>
		public static int seed { set { rng = new System.Random(value); } }

		public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message)
		{
			Host.Errors++;
			Console.Error.WriteLine(message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, JsonElement> Values {
			get {
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				return values;
			}
		}

		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}
		internal static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		internal static void SetString(string key, string value) { Set(key, value); }

		public static void Save()
		{
			if (values == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		internal static void Unload() { values = null; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
		public static void UnloadUnusedAssets() { }
	}

	public static class Screen
	{
		/// <summary>
		/// This stub fixes the size at 1280 by 720, where Unity reports the actual screen or
		/// window.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class GUI
	{
		public static int depth { set { } }
		public static Color color { set { } }
		public static Matrix4x4 matrix { set { } }
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
