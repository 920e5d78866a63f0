// Stand-in for the Unity engine's vectors and maths: just what the scripts in src/ call.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		// t is clamped to 0..1.
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	/// <summary>
	/// Has no fields in this stub, so identity holds no rotation, unlike Unity's four-component
	/// identity.
	/// </summary>
	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public static class Mathf {
		public static float Abs (float f) {
			return Math.Abs (f);
		}
	}
}
