// Stand-in for the Unity engine: the value types and maths helpers that the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		/// <summary>
		/// A vector too short to have a direction normalizes to zero.
		/// </summary>
		public Vector3 normalized {
			get {
				float length = magnitude;
				return length > 1e-5f ? this / length : zero;
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		private static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		/// <summary>
		/// In degrees; 0 when either vector is zero.
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			float lengths = from.magnitude * to.magnitude;
			if (lengths < 1e-15f) {
				return 0f;
			}
			float cos = Mathf.Clamp(Dot(from, to) / lengths, -1f, 1f);
			return (float)(Math.Acos(cos) * 180.0 / Math.PI);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			if (distance <= maxDistanceDelta || distance == 0f) {
				return target;
			}
			return current + toTarget / distance * maxDistanceDelta;
		}

		/// <summary>
		/// Turns current's direction toward target's by at most maxRadiansDelta, and moves its length
		/// toward target's by at most maxMagnitudeDelta.
		/// </summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float currentLength = current.magnitude;
			float length = Mathf.MoveTowards(currentLength, target.magnitude, maxMagnitudeDelta);
			Vector3 from = current.normalized;
			Vector3 to = target.normalized;
			float angle = Angle(from, to) * Mathf.PI / 180f;
			if (angle <= maxRadiansDelta) {
				return to * length;
			}
			Vector3 across = (to - from * Dot(from, to)).normalized;
			return (from * (float)Math.Cos(maxRadiansDelta) + across * (float)Math.Sin(maxRadiansDelta)) * length;
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public Vector2 normalized {
			get {
				Vector3 direction = new Vector3(x, y, 0f).normalized;
				return new Vector2(direction.x, direction.y);
			}
		}

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	/// <summary>
	/// Only w is stored, and identity sets it to 1. Unity's Quaternion has x, y, z and w, and its
	/// identity is (0, 0, 0, 1).
	/// </summary>
	public struct Quaternion
	{
		public float w;

		public static Quaternion identity {
			get { return new Quaternion { w = 1f }; }
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	/// <summary>
	/// An axis-aligned box.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		/// <summary>
		/// A box of the given size scaled by the transform's absolute lossy scale, at its position.
		/// </summary>
		internal static Bounds OfBox(Transform transform, Vector3 size)
		{
			Vector3 scale = transform.lossyScale;
			return new Bounds(transform.position, new Vector3(Math.Abs(scale.x * size.x), Math.Abs(scale.y * size.y), Math.Abs(scale.z * size.z)));
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Sin(float f) { return (float)Math.Sin(f); }

		/// <summary>
		/// An empty array throws IndexOutOfRangeException at values[0] here, while Unity's
		/// Mathf.Min returns 0 when given no values.
		/// </summary>
		public static float Min(params float[] values)
		{
			float min = values[0];
			foreach (float value in values) {
				min = Min(min, value);
			}
			return min;
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		/// <summary>
		/// Halves round to the even number, as Math.Round does.
		/// </summary>
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) {
				return target;
			}
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		private static System.Random source = new System.Random();

		/// <summary>
		/// A point inside the circle of radius 1.
		/// </summary>
		public static Vector2 insideUnitCircle {
			get {
				double angle = source.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(source.NextDouble());
				return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
			}
		}
	}
}
