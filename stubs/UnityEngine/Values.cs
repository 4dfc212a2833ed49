// Stand-in for the Unity engine's value types: only what the game's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public Vector3 normalized {
			get {
				float length = (float)Math.Sqrt (x * x + y * y + z * z);
				return length > 0 ? this * (1 / length) : zero;
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01 (t);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>A turn about z alone, in degrees from 0 to 360: the scripts turn about nothing else.</summary>
	public struct Quaternion
	{
		private float z;

		public static Quaternion identity { get { return new Quaternion (); } }

		public static Quaternion Euler (float x, float y, float z)
		{
			// Here x and y are dropped and only the turn about z is kept, unlike Unity, which
			// turns about all three axes.
			return new Quaternion { z = ((z % 360) + 360) % 360 };
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) { return Euler (0, 0, a.z + b.z); }

		public Vector3 eulerAngles { get { return new Vector3 (0, 0, z); } }

		/// <summary>Turns the short way round, as Unity's Lerp does.</summary>
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			float turn = ((b.z - a.z) % 360 + 540) % 360 - 180;
			// The angle here moves linearly with t, whereas Unity's Lerp blends the quaternion's
			// components, so points midway between two turns differ.
			return Euler (0, 0, a.z + turn * Mathf.Clamp01 (t));
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) { return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Clamp (float value, float min, float max) { return Math.Min (Math.Max (value, min), max); }
		public static float Clamp01 (float value) { return Clamp (value, 0, 1); }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random ();

		/// <summary>The maximum is excluded.</summary>
		public static int Range (int min, int max) { return random.Next (min, max); }

		/// <summary>Both ends can come.</summary>
		public static float Range (float min, float max) { return min + (float)(random.Next (int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min); }
	}

	public enum KeyCode { Space }

	public enum RuntimePlatform { LinuxPlayer, Android }

	public enum RigidbodyConstraints { None }

	/// <summary>
	/// Empty here, unlike Unity's, which carries the hit point, normal, distance and collider.
	/// </summary>
	public struct RaycastHit { }
}
