// A plain stand-in for the Unity engine, not the engine: Unity's vector and rotation math, done with System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		internal N.Vector3 Numerics => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.Numerics + b.Numerics);
		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.Numerics - b.Numerics);
		public static Vector3 operator -(Vector3 a) => From(-a.Numerics);
		public static Vector3 operator *(Vector3 a, float d) => From(a.Numerics * d);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(N.Vector3.Lerp(a.Numerics, b.Numerics, Mathf.Clamp(t, 0, 1)));

		// Turns the direction and interpolates the length.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			float lengthA = a.Numerics.Length(), lengthB = b.Numerics.Length();
			if (lengthA * lengthB == 0) return Lerp(a, b, t);
			float angle = Angle(a, b) * Mathf.Deg2Rad, sin = MathF.Sin(angle);
			if (sin < 1e-5f) return Lerp(a, b, t);
			var direction = (a * (MathF.Sin((1 - t) * angle) / lengthA) + b * (MathF.Sin(t * angle) / lengthB)) * (1 / sin);
			return direction * (lengthA + (lengthB - lengthA) * t);
		}

		public static float Angle(Vector3 from, Vector3 to) =>
			MathF.Acos(Mathf.Clamp(N.Vector3.Dot(N.Vector3.Normalize(from.Numerics), N.Vector3.Normalize(to.Numerics)), -1, 1)) * Mathf.Rad2Deg;

		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		N.Quaternion q;

		Quaternion(N.Quaternion q) { this.q = q; }

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		// Degrees, applied Z first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		internal static Quaternion AngleAxis(float angle, Vector3 axis) =>
			new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.Numerics), angle * Mathf.Deg2Rad));
		internal Quaternion Inverse() => new Quaternion(N.Quaternion.Inverse(q));

		public Vector3 eulerAngles
		{
			get
			{
				float x = q.X, y = q.Y, z = q.Z, w = q.W;
				return new Vector3(Degrees(MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
					Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
					Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}

		static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Numerics, a.q));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
	}

	public static class Mathf
	{
		internal const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// The result is always below max, because NextDouble never returns 1; Unity's float Range
		/// can also return max itself.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		/// <summary>
		/// The step here is always 0.02 seconds, while Unity's deltaTime changes from frame to
		/// frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		internal static float time;
	}
}
