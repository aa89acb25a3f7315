// Stand-in for the 3D engine's object model (Unity 4 era): Object with its null rule, GameObject,
// Component, Behaviour and MonoBehaviour with coroutines. Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool dying;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { if (!IsNull(o)) Engine.Destroy(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original);
			if (copy is GameObject go) {
				// Position and rotation are set only after Clone has already run Awake on the
				// copy, so Awake sees the original's placement; Unity places the object before
				// Awake runs.
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Live())
				foreach (Component c in go.components)
					if (!c.dying && type.IsInstanceOfType(c)) return c;
			return null;
		}

		internal virtual Object Copy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;
		internal bool isAsset;
		internal bool shown;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.Register(this);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Deactivating sends no OnDisable and reactivating sends no OnEnable, and Wake runs Awake
		/// only on behaviours not yet awoken; Unity sends both messages.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value && activeInHierarchy) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			if (c is Behaviour b && Engine.CanWake(this)) Engine.Awake(b);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			object c = GetComponent(typeof(T));
			if (c != null) return (T)c;
			foreach (Transform child in transform.children) {
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>
		/// Components on inactive objects are found too, unlike Unity's GetComponentInParent, which
		/// returns only components on active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				object c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && Engine.Call(mb, methodName, value)) received = true;
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject go in Engine.Live()) {
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.Live().FirstOrDefault(go => go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Live().Where(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Renderer renderer { get { return go.renderer; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;
		bool isEnabled = true;
		/// <summary>
		/// Setting enabled only flips the flag here; Unity also sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that another
		/// coroutine can yield to wait for it to finish.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine, null); }

		public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }

		public void StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return; }
			object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			if (r is IEnumerator e) Engine.StartRoutine(this, e, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }
}
