// Stand-in for the Unity engine: vectors, rotations, colours, rects, rays and the Mathf and Random
// helpers the scripts call.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector2 {

		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up {
			get { return new Vector3(0, 1, 0); }
		}

		public static Vector3 down {
			get { return new Vector3(0, -1, 0); }
		}

		/// <summary>
		/// Any axis other than 0 or 1 gives z in this stub, whereas Unity's Vector3 indexer throws
		/// IndexOutOfRangeException outside 0 to 2.
		/// </summary>
		internal float this[int axis] {
			get { return axis == 0 ? x : axis == 1 ? y : z; }
		}

		internal float magnitude {
			get { return Mathf.Sqrt(x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get { return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Quaternion {

		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0, 0, 0, 1); }
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var axis = new Vector3(q.x, q.y, q.z);
			Vector3 twice = Vector3.Cross(axis, v) * 2;
			return v + twice * q.w + Vector3.Cross(axis, twice);
		}

		internal static Quaternion Inverse(Quaternion q) {
			float norm = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return norm == 0 ? q : new Quaternion(-q.x / norm, -q.y / norm, -q.z / norm, q.w / norm);
		}

		// Degrees, applied about z, then x, then y, as the engine does.
		internal static Quaternion Euler(Vector3 degrees) {
			return AngleAxis(degrees.y, Vector3.up) * AngleAxis(degrees.x, new Vector3(1, 0, 0)) * AngleAxis(degrees.z, new Vector3(0, 0, 1));
		}

		static Quaternion AngleAxis(float degrees, Vector3 axis) {
			float half = degrees * Mathf.PI / 360;
			return new Quaternion(axis.x * Mathf.Sin(half), axis.y * Mathf.Sin(half), axis.z * Mathf.Sin(half), Mathf.Cos(half));
		}

		// Looks along forward with world up; a zero direction gives identity.
		public static Quaternion LookRotation(Vector3 forward) {
			Vector3 f = forward.normalized;
			float toDegrees = 180 / Mathf.PI;
			return Euler(new Vector3(-(float)Math.Asin(Math.Clamp(f.y, -1, 1)) * toDegrees, (float)Math.Atan2(f.x, f.z) * toDegrees, 0));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0, 1);
			float cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (cos < 0) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				cos = -cos;
			}
			float wa = 1 - t, wb = t;
			if (cos < 0.9995f) {
				float angle = (float)Math.Acos(cos);
				wa = Mathf.Sin(wa * angle) / Mathf.Sin(angle);
				wb = Mathf.Sin(wb * angle) / Mathf.Sin(angle);
			}
			var q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return length == 0 ? q : new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}
	}

	public struct Color {

		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	// GUI pixels, origin top left.
	public struct Rect {

		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		internal bool Contains(Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Ray {

		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Mathf {

		public const float PI = (float)Math.PI;

		public static float Sqrt(float f) {
			return (float)Math.Sqrt(f);
		}

		public static float Pow(float f, float p) {
			return (float)Math.Pow(f, p);
		}

		public static float Floor(float f) {
			return (float)Math.Floor(f);
		}

		public static float Cos(float f) {
			return (float)Math.Cos(f);
		}

		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
	}

	public static class Random {

		static readonly System.Random numbers = new System.Random();

		// max is excluded.
		public static int Range(int min, int max) {
			return numbers.Next(min, max);
		}
	}
}
