// Stand-in for the engine's math types: vectors, quaternions (Z-X-Y Euler order, 0-360), colours,
// rectangles, matrices, bounds and Mathf.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized {
			get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; }
		}
		public void Normalize() { this = normalized; }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1e-15f) return 0;
			return (float)(Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * 180 / Math.PI);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f) {
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1 + d));
		}

		internal static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized;
			float yaw = (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Asin(Mathf.Clamp(f.y, -1, 1)) * 180 / Math.PI);
			return Euler(pitch, yaw, 0);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			return Normalize(new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t));
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-9f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				double ex = Math.Asin(Mathf.Clamp(-m12, -1, 1)), ey, ez;
				if (Math.Abs(m12) < 0.99999f) {
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(m10, m11);
				} else {
					float m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
					ey = Math.Atan2(-m20, m00);
					ez = 0;
				}
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}

		static float Deg(double r)
		{
			float d = (float)(r * 180 / Math.PI) % 360;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1); } }
		public static bool operator ==(Color p, Color q) { return p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a; }
		public static bool operator !=(Color p, Color q) { return !(p == q); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode(); }
		public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Matrix4x4
	{
		/// <summary>
		/// Ignores its arguments and returns a matrix with no entries, unlike Unity, which builds
		/// the translation, rotation and scale matrix.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4(); }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		internal Vector3 min { get { return center - size * 0.5f; } }
		internal Vector3 max { get { return center + size * 0.5f; } }

		/// <summary>The box around the points (there must be at least one).</summary>
		internal static Bounds Enclose(IEnumerable<Vector3> points)
		{
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
			foreach (Vector3 w in points) {
				lo = new Vector3(Math.Min(lo.x, w.x), Math.Min(lo.y, w.y), Math.Min(lo.z, w.z));
				hi = new Vector3(Math.Max(hi.x, w.x), Math.Max(hi.y, w.y), Math.Max(hi.z, w.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		/// <summary>
		/// Clamp is internal here, so game scripts cannot call it, unlike Unity's Mathf.Clamp,
		/// which is public.
		/// </summary>
		internal static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float InverseLerp(float a, float b, float v) { return a == b ? 0 : Clamp((v - a) / (b - a), 0, 1); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}
}
