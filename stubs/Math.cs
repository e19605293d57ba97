// Stand-in for Unity's math types: Vector2, Vector3, Quaternion (Euler in Z-X-Y order, +Z forward), Mathf, Color.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);

		/// <summary>
		/// Any axis other than 0 or 1 reads z in this stub, while Unity's indexer throws for an
		/// index outside 0 to 2.
		/// </summary>
		internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator - (Vector3 a) => a * -1;
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public static implicit operator N.Vector3 (Vector3 a) => new N.Vector3 (a.x, a.y, a.z);
		public static implicit operator Vector3 (N.Vector3 a) => new Vector3 (a.X, a.Y, a.Z);

		public override string ToString () => FormattableString.Invariant ($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion
	{
		N.Quaternion q;

		Quaternion (N.Quaternion q) => this.q = q;

		public static Quaternion identity => new Quaternion (N.Quaternion.Identity);

		/// <summary>Rotates about Z, then X, then Y, as Unity does.</summary>
		public static Quaternion Euler (float x, float y, float z) => new Quaternion (N.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

		public static Quaternion LookRotation (Vector3 forward) => Euler (-MathF.Atan2 (forward.y, MathF.Sqrt (forward.x * forward.x + forward.z * forward.z)) * Mathf.Rad2Deg, MathF.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg, 0);

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => new Quaternion (N.Quaternion.Slerp (a.q, b.q, Math.Clamp (t, 0, 1)));

		public static Quaternion Inverse (Quaternion a) => new Quaternion (N.Quaternion.Inverse (a.q));

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);

		public static Vector3 operator * (Quaternion a, Vector3 v) => N.Vector3.Transform (v, a.q);

		/// <summary>The Euler angles that Euler would take back, each read in 0..360.</summary>
		public Vector3 eulerAngles {
			get {
				float x = MathF.Asin (Math.Clamp (2 * (q.W * q.X - q.Y * q.Z), -1, 1));
				float y = MathF.Atan2 (2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
				float z = MathF.Atan2 (2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
				return new Vector3 (Degrees (x), Degrees (y), Degrees (z));
			}
		}

		static float Degrees (float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public const float Deg2Rad = 0.01745329f;
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color green => new Color { g = 1, a = 1 };
	}
}
