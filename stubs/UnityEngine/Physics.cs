// Stand-in for the engine's physics: real ray-triangle casts against enabled mesh colliders,
// rigid bodies that fall under gravity when not kinematic, and the collider types the scripts name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public int blendShapeCount { get; set; }

		public int[] triangles {
			get { var all = new List<int>(); foreach (int[] s in subMeshes) all.AddRange(s); return all.ToArray(); }
			set { subMeshes = new List<int[]> { value }; }
		}
		public int subMeshCount {
			get { return subMeshes.Count; }
			set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); subMeshes.RemoveRange(value, subMeshes.Count - value); }
		}
		public int[] GetTriangles(int submesh) { return subMeshes[submesh]; }
		public void SetTriangles(int[] triangles, int submesh) { subMeshes[submesh] = triangles; }

		internal void CopyTo(Mesh m)
		{
			m.vertices = (Vector3[])vertices.Clone();
			m.subMeshes = new List<int[]>(subMeshes);
			m.blendShapeCount = blendShapeCount;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		// The mesh placed in the world, kept until the mesh or the transform changes.
		Mesh placedMesh;
		Vector3 placedPos, placedScale;
		Quaternion placedRot;
		internal Vector3[] world;
		internal int[] tris;
		internal Bounds box;

		internal bool Place()
		{
			if (sharedMesh == null) return false;
			Vector3 p = transform.position, s = transform.lossyScale;
			Quaternion r = transform.rotation;
			if (placedMesh == sharedMesh && (object)placedMesh != null && p.Equals(placedPos) && s.Equals(placedScale) && r.Equals(placedRot)) return true;
			placedMesh = sharedMesh; placedPos = p; placedScale = s; placedRot = r;
			tris = sharedMesh.triangles;
			world = sharedMesh.vertices.Select(x => p + r * new Vector3(x.x * s.x, x.y * s.y, x.z * s.z)).ToArray();
			if (world.Length > 0) box = Bounds.Enclose(world);
			return world.Length > 0;
		}

		internal override Object Copy() { var c = (MeshCollider)base.Copy(); c.placedMesh = null; return c; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public int triangleIndex { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collision { }

	public enum ForceMode { Force }

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0) return false;
			float best = maxDistance;
			bool any = false;
			foreach (GameObject go in Engine.Live())
				foreach (Component c in go.components) {
					// This stub tests only mesh colliders, so box and sphere colliders never stop
					// a ray, unlike Unity, where any enabled collider can be hit.
					if (!(c is MeshCollider mc) || !mc.enabled || mc.dying || !mc.Place() || !HitsBox(origin, d, best, mc.box.min, mc.box.max)) continue;
					int[] tris = mc.tris;
					for (int i = 0; i + 2 < tris.Length; i += 3) {
						Vector3 a = mc.world[tris[i]], b = mc.world[tris[i + 1]], e = mc.world[tris[i + 2]];
						Vector3 n = Vector3.Cross(b - a, e - a);
						if (Vector3.Dot(n, d) >= 0) continue;
						if (Intersect(origin, d, a, b, e, out float t) && t <= best) {
							best = t;
							any = true;
							hitInfo = new RaycastHit { point = origin + d * t, normal = n.normalized, triangleIndex = i / 3, distance = t };
						}
					}
				}
			return any;
		}

		static bool HitsBox(Vector3 o, Vector3 d, float len, Vector3 min, Vector3 max)
		{
			float t0 = 0, t1 = len;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int k = 0; k < 3; k++) {
				if (Math.Abs(ds[k]) < 1e-9f) {
					if (os[k] < lo[k] - 1e-4f || os[k] > hi[k] + 1e-4f) return false;
					continue;
				}
				float a = (lo[k] - 1e-4f - os[k]) / ds[k], b = (hi[k] + 1e-4f - os[k]) / ds[k];
				if (a > b) { float s = a; a = b; b = s; }
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			return true;
		}

		// Moller-Trumbore ray-triangle intersection.
		static bool Intersect(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t)
		{
			t = 0;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(d, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-9f) return false;
			float inv = 1 / det;
			Vector3 s = o - a;
			float u = Vector3.Dot(s, p) * inv;
			if (u < 0 || u > 1) return false;
			Vector3 q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(d, q) * inv;
			if (v < 0 || u + v > 1) return false;
			t = Vector3.Dot(e2, q) * inv;
			return t >= 0;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public Vector3 position { get { return transform.position; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// Here velocity changes at once by force × Time.deltaTime, with the mode ignored and mass
		/// treated as 1. Unity instead applies force divided by mass during the physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * Time.deltaTime; }
		/// <summary>
		/// This stub sets the transform at once, where Unity moves the body during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }

		internal void Simulate()
		{
			if (isKinematic) return;
			velocity = velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
			transform.position = transform.position + velocity * Time.deltaTime;
		}
	}
}
