// Stand-in for the engine's rendering, animation and audio types. Nothing is drawn or heard: each
// keeps the state the scripts set and read (textures keep their pixels, audio sources their playing state).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}

		/// <summary>
		/// Coordinates outside the texture index the pixel array directly here, giving a pixel from
		/// another row or an exception. Unity clamps or repeats them according to the wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
		internal override Object Copy() { var t = (Texture2D)base.Copy(); t.pixels = (Color[])pixels.Clone(); return t; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Renderer : Component
	{
		Material instance;
		internal Material[] materials = { new Material() };
		public bool enabled { get; set; } = true;

		public Material sharedMaterial { get { return materials[0]; } set { materials[0] = value; instance = null; } }
		public Material[] sharedMaterials { get { return (Material[])materials.Clone(); } set { materials = (Material[])value.Clone(); instance = null; } }

		public Material material {
			get {
				if (instance == null) instance = materials[0] = (Material)Object.Instantiate(materials[0]);
				return instance;
			}
		}

		protected virtual Mesh BoundsMesh { get { return null; } }

		public Bounds bounds {
			get {
				Mesh m = BoundsMesh;
				if (m == null || m.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				return Bounds.Enclose(m.vertices.Select(transform.TransformPoint));
			}
		}

		internal override Object Copy() { var r = (Renderer)base.Copy(); r.materials = (Material[])materials.Clone(); r.instance = null; return r; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		internal Dictionary<int, float> weights = new Dictionary<int, float>();
		public Mesh sharedMesh { get; set; }
		protected override Mesh BoundsMesh { get { return sharedMesh; } }

		/// <summary>
		/// This stub copies the shared mesh unchanged, ignoring blend shape weights and bones,
		/// unlike Unity, which bakes the current skinned pose.
		/// </summary>
		public void BakeMesh(Mesh mesh) { sharedMesh.CopyTo(mesh); }
		public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
		internal override Object Copy() { var r = (SkinnedMeshRenderer)base.Copy(); r.weights = new Dictionary<int, float>(weights); return r; }
	}

	public class LineRenderer : Renderer
	{
		internal List<Vector3> positions = new List<Vector3>();

		public void SetPosition(int index, Vector3 position)
		{
			while (positions.Count <= index) positions.Add(Vector3.zero);
			positions[index] = position;
		}

		internal override Object Copy() { var r = (LineRenderer)base.Copy(); r.positions = new List<Vector3>(positions); return r; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
		public float maxEmission { get; set; } = 50;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Animation : Behaviour
	{
		internal string playing;
		public void Play(string animation) { playing = animation; }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		internal Dictionary<string, object> parameters = new Dictionary<string, object>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		/// <summary>
		/// A trigger stays true here, whereas Unity clears it when a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }

		internal override Object Copy() { var a = (Animator)base.Copy(); a.parameters = new Dictionary<string, object>(parameters); return a; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;

		public bool isPlaying {
			get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
		}

		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay) { playing = true; startedAt = Time.realtimeSinceStartup + delay; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}
}
