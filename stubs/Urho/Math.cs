// Stand-in of the Urho engine binding: math types (left-handed, Y up, angles in degrees as in the engine).
namespace Urho
{
    using System;

    /// <summary>
    /// Value types with the vector, rotation and colour arithmetic the program uses. Quaternions
    /// are built from Euler degrees or from two directions, multiplied together, and applied to a
    /// vector as v + w·t + u×t, with t = 2(u×v). Colours default to opaque. A BoundingBox made from
    /// two floats is a cube from min to max on each axis.
    /// </summary>
    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static readonly Vector3 Zero = new Vector3(0, 0, 0);
        public static readonly Vector3 UnitX = new Vector3(1, 0, 0);
        public static readonly Vector3 UnitY = new Vector3(0, 1, 0);
        public static readonly Vector3 UnitZ = new Vector3(0, 0, 1);

        public float Length => (float)Math.Sqrt(X * X + Y * Y + Z * Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.X, -a.Y, -a.Z);
        public static Vector3 operator *(Vector3 a, float s) => new Vector3(a.X * s, a.Y * s, a.Z * s);
        public static Vector3 operator *(float s, Vector3 a) => a * s;
        public static Vector3 operator /(Vector3 a, float s) => new Vector3(a.X / s, a.Y / s, a.Z / s);

        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        public override string ToString() => FormattableString.Invariant($"{X} {Y} {Z}");
    }

    public struct IntVector2
    {
        public int X, Y;

        public IntVector2(int x, int y) { X = x; Y = y; }
    }

    public struct IntRect
    {
        public int Left, Top, Right, Bottom;

        public IntRect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public struct Color
    {
        public float R, G, B, A;

        public Color(float r, float g, float b, float a = 1f) { R = r; G = g; B = b; A = a; }

        public static readonly Color White = new Color(1, 1, 1, 1);
        public static readonly Color Gray = new Color(0.5f, 0.5f, 0.5f, 1);
        public static readonly Color Black = new Color(0, 0, 0, 1);

        public override string ToString() => FormattableString.Invariant($"{R} {G} {B} {A}");
    }

    public struct BoundingBox
    {
        public Vector3 Min, Max;

        public BoundingBox(float min, float max) : this(new Vector3(min, min, min), new Vector3(max, max, max)) { }

        public BoundingBox(Vector3 min, Vector3 max) { Min = min; Max = max; }
    }

    public struct Quaternion
    {
        public float W, X, Y, Z;

        public Quaternion(float w, float x, float y, float z) { W = w; X = x; Y = y; Z = z; }

        /// <summary>From Euler angles in degrees, applied in the engine's order: roll (Z), pitch (X), yaw (Y).</summary>
        public Quaternion(float pitch, float yaw, float roll)
        {
            double x = pitch * Math.PI / 360, y = yaw * Math.PI / 360, z = roll * Math.PI / 360;
            double sinX = Math.Sin(x), cosX = Math.Cos(x), sinY = Math.Sin(y), cosY = Math.Cos(y), sinZ = Math.Sin(z), cosZ = Math.Cos(z);
            W = (float)(cosY * cosX * cosZ + sinY * sinX * sinZ);
            X = (float)(cosY * sinX * cosZ + sinY * cosX * sinZ);
            Y = (float)(sinY * cosX * cosZ - cosY * sinX * sinZ);
            Z = (float)(cosY * cosX * sinZ - sinY * sinX * cosZ);
        }

        public static readonly Quaternion Identity = new Quaternion(1, 0, 0, 0);

        /// <summary>The shortest rotation that turns direction start into direction end.</summary>
        public static Quaternion FromRotationTo(Vector3 start, Vector3 end)
        {
            Vector3 a = start / start.Length, b = end / end.Length;
            float d = Vector3.Dot(a, b);
            if (d < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(Vector3.UnitX, a);
                if (axis.Length < 1e-6f)
                    axis = Vector3.Cross(Vector3.UnitY, a);
                axis = axis / axis.Length;
                return new Quaternion(0, axis.X, axis.Y, axis.Z);
            }
            Vector3 c = Vector3.Cross(a, b);
            float s = (float)Math.Sqrt((1 + d) * 2);
            return new Quaternion(0.5f * s, c.X / s, c.Y / s, c.Z / s);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z,
            a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
            a.W * b.Y + a.Y * b.W + a.Z * b.X - a.X * b.Z,
            a.W * b.Z + a.Z * b.W + a.X * b.Y - a.Y * b.X);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.X, q.Y, q.Z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.W + Vector3.Cross(u, t);
        }
    }

    public static class MathHelper
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}
