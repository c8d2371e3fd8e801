// Stand-in for the Unity engine's value types (Vector2, Vector3, Quaternion, Color, Mathf) and
// enums; vector and rotation math hands on to System.Numerics.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		/// <summary>
		/// Any index other than 0 or 1 gives z here, where Unity throws IndexOutOfRangeException.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => ((N.Vector3)this).Length();
		/// <summary>
		/// A zero or near-zero vector gives NaN components here, where Unity returns the zero
		/// vector.
		/// </summary>
		public Vector3 normalized => N.Vector3.Normalize(this);
		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public struct Quaternion
	{
		N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		/// <summary>Turns z degrees around z, then x around x, then y around y, as the engine does.</summary>
		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion(Axis(N.Vector3.UnitY, y) * Axis(N.Vector3.UnitX, x) * Axis(N.Vector3.UnitZ, z));

		static N.Quaternion Axis(N.Vector3 axis, float degrees) => N.Quaternion.CreateFromAxisAngle(axis, degrees * Mathf.Deg2Rad);

		public static Quaternion LookRotation(Vector3 forward) =>
			Euler(-Mathf.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);

		public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * new Vector3(1, 0, 0);
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
			}
		}

		static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
	}

	/// <summary>
	/// DeltaAngle of exactly half a turn gives -180 here, where Unity gives 180.
	/// </summary>
	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Abs(float f) => Math.Abs(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		/// <summary>
		/// Math.Clamp throws ArgumentException when min exceeds max, where Unity's Mathf.Clamp does
		/// not throw.
		/// </summary>
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		/// <summary>The shortest turn from current to target, in degrees.</summary>
		public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
	}

	public enum KeyCode { None, Escape }
	public enum RuntimePlatform { WindowsEditor, LinuxPlayer }
	public enum TextureFormat { RGB24 }
}
