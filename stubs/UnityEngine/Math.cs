// Stand-in for the Unity engine (not the engine itself): vectors, quaternions and Mathf, with the
// vector and quaternion math handed on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float magnitude { get { return ((N.Vector3) this).Length (); } }
		/// <summary>
		/// A zero vector normalizes to NaN components here, while Unity returns the zero vector for
		/// very small magnitudes.
		/// </summary>
		public Vector3 normalized { get { return N.Vector3.Normalize (this); } }

		/// <summary>
		/// Any index other than 0 or 1 reads and writes z, where Unity throws
		/// IndexOutOfRangeException.
		/// </summary>
		public float this [int index] {
			get { return index == 0 ? x : index == 1 ? y : z; }
			set { if (index == 0) x = value; else if (index == 1) y = value; else z = value; }
		}

		public static Vector3 Scale (Vector3 a, Vector3 b) { return N.Vector3.Multiply (a, b); }
		public static float Dot (Vector3 a, Vector3 b) { return N.Vector3.Dot (a, b); }

		public static implicit operator N.Vector3 (Vector3 v) { return new N.Vector3 (v.x, v.y, v.z); }
		public static implicit operator Vector3 (N.Vector3 v) { return new Vector3 (v.X, v.Y, v.Z); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return N.Vector3.Add (a, b); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return N.Vector3.Subtract (a, b); }
		public static Vector3 operator - (Vector3 a) { return N.Vector3.Negate (a); }
		public static Vector3 operator * (Vector3 a, float d) { return N.Vector3.Multiply (a, d); }

		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public float magnitude { get { return new N.Vector2 (x, y).Length (); } }

		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }

		public override string ToString () { return string.Format ("({0:F2}, {1:F2})", x, y); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		/// <summary>
		/// Any index other than 0, 1 or 2 reads and writes w, where Unity throws
		/// IndexOutOfRangeException.
		/// </summary>
		public float this [int index] {
			get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : w; }
			set { if (index == 0) x = value; else if (index == 1) y = value; else if (index == 2) z = value; else w = value; }
		}

		public static implicit operator N.Quaternion (Quaternion q) { return new N.Quaternion (q.x, q.y, q.z, q.w); }
		public static implicit operator Quaternion (N.Quaternion q) { return new Quaternion (q.X, q.Y, q.Z, q.W); }

		/// <summary>Degrees, applied z, then x, then y, as in Unity.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return N.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad);
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			return N.Quaternion.CreateFromAxisAngle (N.Vector3.Normalize (axis), angle * Mathf.Deg2Rad);
		}

		public static Quaternion LookRotation (Vector3 forward)
		{
			N.Vector3 f = N.Vector3.Normalize (forward);
			N.Vector3 r = N.Vector3.Normalize (N.Vector3.Cross (N.Vector3.UnitY, f));
			N.Vector3 u = N.Vector3.Cross (f, r);
			return N.Quaternion.CreateFromRotationMatrix (new N.Matrix4x4 (r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1));
		}

		public static Quaternion Inverse (Quaternion q) { return N.Quaternion.Inverse (q); }

		/// <summary>Degrees in [0, 360), the inverse of Euler.</summary>
		public Vector3 eulerAngles {
			get {
				float ex = Mathf.Asin (Mathf.Clamp (-2 * (y * z - w * x), -1, 1));
				float ey = Mathf.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = Mathf.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3 (Mathf.Repeat (ex * Mathf.Rad2Deg, 360), Mathf.Repeat (ey * Mathf.Rad2Deg, 360), Mathf.Repeat (ez * Mathf.Rad2Deg, 360));
			}
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) { return N.Quaternion.Multiply (a, b); }
		public static Vector3 operator * (Quaternion q, Vector3 v) { return N.Vector3.Transform (v, q); }

		public override string ToString () { return string.Format ("({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString () { return string.Format ("(x:{0}, y:{1}, width:{2}, height:{3})", x, y, width, height); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color blue { get { return new Color (0, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0); } }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = MathF.PI / 180;
		public const float Rad2Deg = 180 / MathF.PI;

		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01 (float value) { return Clamp (value, 0, 1); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float Repeat (float t, float length) { return Clamp (t - MathF.Floor (t / length) * length, 0, length); }

		public static float DeltaAngle (float current, float target)
		{
			float delta = Repeat (target - current, 360);
			return delta > 180 ? delta - 360 : delta;
		}

		public static float LerpAngle (float a, float b, float t) { return a + DeltaAngle (a, b) * Clamp01 (t); }

		public static float MoveTowards (float current, float target, float maxDelta)
		{
			return Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
		}

		public static float Asin (float f) { return MathF.Asin (f); }
		public static float Atan2 (float y, float x) { return MathF.Atan2 (y, x); }
		public static int CeilToInt (float f) { return (int) MathF.Ceiling (f); }
		public static int FloorToInt (float f) { return (int) MathF.Floor (f); }
	}
}
