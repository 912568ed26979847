/*
 * Four-float value with exact component equality, a scalar multiply and a row-vector matrix
 * transform matching Matrix4's layout; quaternions convert to it explicitly, and the model reader
 * stores colours, weights and joints in it.
 */
using System;

namespace Toe
{
    /// <summary>
    /// Four-component float vector (positions with w, colours as RGBA, bone weights).
    /// </summary>
    public struct Vector4 : IEquatable<Vector4>
    {
        public float X;

        public float Y;

        public float Z;

        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Row vector times matrix; w scales the translation row.
        /// </summary>
        public static void Transform(ref Vector4 vector, ref Matrix4 matrix, out Vector4 result)
        {
            // Full 4x4 product: with W = 1 the translation row is added, with W = 0 it drops out,
            // and column 4 yields the new W. Example: (1, 0, 0, 1) under a translation by (5, 0,
            // 0) gives (6, 0, 0, 1).
            result = new Vector4(
                vector.X * matrix.M11 + vector.Y * matrix.M21 + vector.Z * matrix.M31 + vector.W * matrix.M41,
                vector.X * matrix.M12 + vector.Y * matrix.M22 + vector.Z * matrix.M32 + vector.W * matrix.M42,
                vector.X * matrix.M13 + vector.Y * matrix.M23 + vector.Z * matrix.M33 + vector.W * matrix.M43,
                vector.X * matrix.M14 + vector.Y * matrix.M24 + vector.Z * matrix.M34 + vector.W * matrix.M44);
        }

        /// <summary>
        /// Scales all four components, W included.
        /// </summary>
        public static Vector4 operator *(Vector4 vector, float scale) =>
            new Vector4(vector.X * scale, vector.Y * scale, vector.Z * scale, vector.W * scale);

        public static bool operator ==(Vector4 left, Vector4 right) => left.Equals(right);

        public static bool operator !=(Vector4 left, Vector4 right) => !left.Equals(right);

        public bool Equals(Vector4 other) =>
            X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z) && W.Equals(other.W);

        public override bool Equals(object obj) => obj is Vector4 && Equals((Vector4)obj);

        public override int GetHashCode() => HashCode.Combine(X, Y, Z, W);

        public override string ToString() => $"({X}, {Y}, {Z}, {W})";
    }
}
