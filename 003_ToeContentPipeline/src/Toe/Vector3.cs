using System;

namespace Toe
{
    /// <summary>
    /// Three-component float vector with value equality, so it can serve as a dictionary key.
    /// Matrices apply to row vectors: v * M.
    /// </summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        public static readonly Vector3 Zero = new Vector3(0, 0, 0);

        public float X;

        public float Y;

        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float Length => (float)System.Math.Sqrt(LengthSquared);

        public float LengthSquared => X * X + Y * Y + Z * Z;

        public static float Dot(Vector3 left, Vector3 right) =>
            left.X * right.X + left.Y * right.Y + left.Z * right.Z;

        public static Vector3 Cross(Vector3 left, Vector3 right) =>
            new Vector3(
                left.Y * right.Z - left.Z * right.Y,
                left.Z * right.X - left.X * right.Z,
                left.X * right.Y - left.Y * right.X);

        /// <summary>
        /// Returns the vector scaled to unit length.
        /// </summary>
        public Vector3 Normalized()
        {
            var result = this;
            result.Normalize();
            return result;
        }

        /// <summary>
        /// Scales this vector to unit length.
        /// </summary>
        public void Normalize()
        {
            var scale = 1.0f / Length;
            X *= scale;
            Y *= scale;
            Z *= scale;
        }

        /// <summary>
        /// Transforms a direction: the translation row of the matrix is ignored (w = 0).
        /// </summary>
        public static void TransformVector(ref Vector3 vector, ref Matrix4 matrix, out Vector3 result)
        {
            result = new Vector3(
                vector.X * matrix.M11 + vector.Y * matrix.M21 + vector.Z * matrix.M31,
                vector.X * matrix.M12 + vector.Y * matrix.M22 + vector.Z * matrix.M32,
                vector.X * matrix.M13 + vector.Y * matrix.M23 + vector.Z * matrix.M33);
        }

        /// <summary>
        /// Transforms a position: the translation row of the matrix is added (w = 1).
        /// </summary>
        public static void Transform(ref Vector3 vector, ref Matrix4 matrix, out Vector3 result)
        {
            TransformVector(ref vector, ref matrix, out result);
            result.X += matrix.M41;
            result.Y += matrix.M42;
            result.Z += matrix.M43;
        }

        public static Vector3 operator +(Vector3 left, Vector3 right) =>
            new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);

        public static Vector3 operator -(Vector3 left, Vector3 right) =>
            new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);

        public static Vector3 operator -(Vector3 vector) => new Vector3(-vector.X, -vector.Y, -vector.Z);

        public static Vector3 operator *(Vector3 vector, float scale) =>
            new Vector3(vector.X * scale, vector.Y * scale, vector.Z * scale);

        /// <summary>
        /// Component-wise product.
        /// </summary>
        public static Vector3 operator *(Vector3 left, Vector3 right) =>
            new Vector3(left.X * right.X, left.Y * right.Y, left.Z * right.Z);

        public static bool operator ==(Vector3 left, Vector3 right) => left.Equals(right);

        public static bool operator !=(Vector3 left, Vector3 right) => !left.Equals(right);

        public bool Equals(Vector3 other) => X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);

        public override bool Equals(object obj) => obj is Vector3 && Equals((Vector3)obj);

        public override int GetHashCode() => HashCode.Combine(X, Y, Z);

        public override string ToString() => $"({X}, {Y}, {Z})";
    }
}
