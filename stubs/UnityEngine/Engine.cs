// Stand-in for the engine's player loop: messages by reflection, coroutines, deferred destruction,
// level loading and Instantiate. Host is the small hook the console example uses to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's part (not engine API): scenes, frames, quitting, prefabs and input.</summary>
	public static class Host
	{
		/// <summary>Builds the named scene's objects; called by a level load.</summary>
		public static Action<string> BuildScene;
		/// <summary>The scenes the host can build, in build order (LoadLevel by index).</summary>
		public static string[] Scenes = new string[0];
		public static SystemLanguage Language = SystemLanguage.English;
		/// <summary>Errors logged since the engine started.</summary>
		public static int Errors;

		public static void Frame() { Engine.Frame(); }

		/// <summary>The components of type T on live objects, enabled or not, in creation order.</summary>
		public static IEnumerable<T> Components<T>() where T : Component { return Engine.LiveComponents<T>(); }
		public static void Quit() { Engine.Quit(); }

		/// <summary>The behaviour's method of that name taking that many arguments, public or not, as messages find it.</summary>
		public static MethodInfo Method(MonoBehaviour mb, string name, int args) { return Engine.FindMethod(mb.GetType(), name, args); }

		/// <summary>Makes a GameObject an asset: never found or updated, copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go) { go.isAsset = true; return go; }

		public static void Resource(string path, Object asset) { Resources.assets[path] = asset; }

		public static void Press(string key) { Input.held.Add(key); }
		public static void Release(string key) { Input.held.Remove(key); Input.released.Add(key); }
		public static void Axis(float value) { Input.axis = Mathf.Clamp(value, -1, 1); }
		public static void Click() { Input.clicked = true; }
	}

	internal static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator it;
			public float wakeAt;
			public bool endOfFrame, done;
			public int lastFrame;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool loading, inFrame;
		static string pendingLevel;
		static int frame;

		internal static void Register(GameObject go) { objects.Add(go); }

		static bool IsLive(GameObject go) { return !go.dying && !go.destroyed && go.activeInHierarchy && !go.transform.root.gameObject.isAsset; }

		internal static IEnumerable<GameObject> Live()
		{
			for (int i = 0; i < objects.Count; i++)
				if (IsLive(objects[i])) yield return objects[i];
		}

		internal static IEnumerable<T> LiveComponents<T>() where T : Component
		{
			foreach (GameObject go in Live().ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is T t && !c.dying) yield return t;
		}

		internal static bool CanWake(GameObject go) { return !loading && IsLive(go); }

		internal static void Awake(Behaviour b)
		{
			if (b.awoken || b.dying) return;
			b.awoken = true;
			// Only Awake is sent here, and no OnEnable message is sent anywhere in this stub,
			// unlike Unity, which follows Awake with OnEnable on an enabled behaviour.
			if (b is MonoBehaviour mb) Call(mb, "Awake", null, 0);
		}

		internal static void Wake(GameObject go)
		{
			if (!CanWake(go)) return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b) Awake(b);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active) Wake(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name, int args = -1)
		{
			var key = (type, name, args);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args));
				if (found != null) break;
			}
			return methods[key] = found;
		}

		/// <summary>Calls a message if the behaviour has it; an exception is logged as the engine does.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg, int args = -1)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args);
			if (m == null) return false;
			try {
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) StartRoutine(mb, e, name);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator it, string name)
		{
			var r = new Routine { owner = owner, it = it, name = name };
			routines.Add(r);
			Step(r);
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == owner && r.name == name) r.done = true;
		}

		static void Step(Routine r)
		{
			r.lastFrame = frame;
			r.endOfFrame = false;
			try {
				if (!r.it.MoveNext()) { r.done = true; return; }
			} catch (Exception e) {
				Debug.LogError(e);
				r.done = true;
				return;
			}
			object cur = r.it.Current;
			r.wakeAt = cur is WaitForSeconds w ? Time.time + w.seconds : 0;
			r.endOfFrame = cur is WaitForEndOfFrame;
		}

		static void RunRoutines(bool endPhase)
		{
			foreach (Routine r in routines.ToArray()) {
				if (r.done) continue;
				if (r.owner.destroyed || r.owner.dying || !r.owner.gameObject.activeInHierarchy) { r.done = true; continue; }
				if (endPhase ? r.endOfFrame : !r.endOfFrame && r.lastFrame != frame && Time.time >= r.wakeAt) Step(r);
			}
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in LiveComponents<MonoBehaviour>())
				if (mb.started && mb.enabled) Call(mb, message, null, 0);
		}

		/// <summary>Start, before its first frame, for each behaviour awake and not started; a renderer's object is told it is visible.</summary>
		static void StartNew()
		{
			foreach (MonoBehaviour mb in LiveComponents<MonoBehaviour>()) {
				if (!mb.awoken || mb.started || !mb.enabled || mb.dying) continue;
				mb.started = true;
				Call(mb, "Start", null, 0);
				GameObject go = mb.gameObject;
				// OnBecameVisible is sent once, at Start, to any object with a Renderer, and
				// OnBecameInvisible is never sent; Unity sends them as cameras start and stop
				// seeing the renderer.
				if (!go.shown && go.GetComponent<Renderer>() != null) {
					go.shown = true;
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour v && v.awoken) Call(v, "OnBecameVisible", null, 0);
				}
			}
		}

		internal static void Frame()
		{
			inFrame = true;
			frame++;
			Time.Advance();
			StartNew();
			// FixedUpdate and the rigidbody step run exactly once per frame whenever time is
			// scaled above zero, unlike Unity, which runs them on a fixed timestep, so they can
			// run zero or several times in one frame.
			if (Time.timeScale > 0) {
				Send("FixedUpdate");
				foreach (Rigidbody body in LiveComponents<Rigidbody>()) body.Simulate();
			}
			Send("Update");
			RunRoutines(false);
			Send("LateUpdate");
			RunRoutines(true);
			Flush();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			routines.RemoveAll(r => r.done);
			Input.EndFrame();
			inFrame = false;
		}

		internal static void LoadLevel(string name)
		{
			if (Array.IndexOf(Host.Scenes, name) < 0) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not built by the host.");
				return;
			}
			if (inFrame) pendingLevel = name;
			else Load(name);
		}

		static void Load(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) Destroy(go);
			Flush();
			int first = objects.Count;
			loading = true;
			try {
				Host.BuildScene(name);
			} finally {
				loading = false;
			}
			// OnLevelWasLoaded is not sent after a load here, unlike Unity, which sends it to the
			// behaviours once the level has loaded.
			Application.loadedLevelName = name;
			foreach (GameObject go in objects.Skip(first).ToArray())
				if (CanWake(go))
					foreach (Component c in go.components.ToArray())
						if (c is Behaviour b) Awake(b);
		}

		internal static void Destroy(Object o)
		{
			if (o.dying) return;
			if (o is GameObject go) MarkDying(go);
			else o.dying = true;
			doomed.Add(o);
		}

		static void MarkDying(GameObject go)
		{
			go.dying = true;
			foreach (Component c in go.components) c.dying = true;
			foreach (Transform child in go.transform.children) MarkDying(child.gameObject);
		}

		static void Flush()
		{
			while (doomed.Count > 0) {
				Object o = doomed[0];
				doomed.RemoveAt(0);
				if (o is GameObject go) {
					Transform p = go.transform.parent;
					if (p != null) p.children.Remove(go.transform);
					Gone(go);
				} else if (o is Component c) {
					Gone(c);
					c.gameObject.components.Remove(c);
				} else o.destroyed = true;
			}
		}

		static void Gone(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) Gone(child.gameObject);
			foreach (Component c in go.components.ToArray()) Gone(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Gone(Component c)
		{
			if (c.destroyed) return;
			// OnDestroy arrives with no OnDisable before it, unlike Unity, which disables a
			// behaviour before destroying it.
			if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null, 0);
			c.destroyed = true;
		}

		internal static void Quit()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnApplicationQuit", null, 0);
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) Destroy(go);
			Flush();
			objects.Clear();
			routines.Clear();
			pendingLevel = null;
			frame = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Save();
			PlayerPrefs.Unload();
			Application.loadedLevelName = null;
			Billing.isInited = Billing.purchasing = false;
			GooglePlayConnection.ActionConnectionResultReceived = delegate { };
			Everyplay.StopRecording();
		}

		internal static Object Clone(Object original)
		{
			if (!(original is GameObject src)) return original.Copy();
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			Wake(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				// MemberwiseClone leaves every list and other non-Object reference field shared
				// with the original, and below only Object fields and Object arrays are remapped;
				// Unity's Instantiate gives the copy its own serialized lists.
				var cc = (Component)c.Copy();
				cc.dying = cc.destroyed = false;
				if (cc is Behaviour b) b.awoken = b.started = false;
				dst.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children) {
				GameObject cd = CloneTree(child.gameObject, map);
				cd.transform.SetParentRaw(dst.transform);
			}
			return dst;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
					else if (v is Object[] arr && arr.Any(e => e is object && map.ContainsKey(e))) {
						var a = (Object[])arr.Clone();
						for (int i = 0; i < a.Length; i++)
							if (a[i] is object && map.TryGetValue(a[i], out Object e)) a[i] = e;
						f.SetValue(c, a);
					}
				}
		}
	}
}
