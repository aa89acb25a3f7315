// Stand-in for the engine's Transform: a parent with local and world values kept consistent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		internal void SetParentRaw(Transform p) { parentTransform = p; p.children.Add(this); }

		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		internal Vector3 lossyScale {
			get {
				Vector3 ps = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
				return new Vector3(ps.x * localScale.x, ps.y * localScale.y, ps.z * localScale.z);
			}
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set {
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 d = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
		}

		/// <summary>
		/// Only a direct child with exactly this name matches in this stub, unlike Unity, whose
		/// lookup also follows slash-separated paths.
		/// </summary>
		public Transform FindChild(string name) { return children.Find(c => c.name == name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
