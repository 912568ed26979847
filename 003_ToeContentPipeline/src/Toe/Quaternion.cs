/*
 * Quaternion storage with exact component equality and spherical interpolation for blending
 * rotations; the explicit conversion to Vector4 keeps the X, Y, Z, W order.
 */
using System;

namespace Toe
{
    /// <summary>
    /// Rotation quaternion; X, Y, Z is the vector part and W the scalar part.
    /// </summary>
    public struct Quaternion : IEquatable<Quaternion>
    {
        /// <summary>
        /// No rotation; CreateFromQuaternion turns it into the identity matrix.
        /// </summary>
        public static readonly Quaternion Identity = new Quaternion(0, 0, 0, 1);

        public float X;

        public float Y;

        public float Z;

        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Spherical interpolation along the shorter arc; blend 0 gives left, 1 gives right.
        /// </summary>
        public static Quaternion Slerp(Quaternion left, Quaternion right, float blend)
        {
            // The 4D dot product, which is the cosine of half the angle between the rotations when
            // both quaternions have unit length.
            var cosHalfAngle = left.X * right.X + left.Y * right.Y + left.Z * right.Z + left.W * right.W;
            // q and -q are the same rotation; negating right when the dot is negative makes the
            // blend take the shorter arc instead of turning nearly a full circle.
            if (cosHalfAngle < 0)
            {
                right = new Quaternion(-right.X, -right.Y, -right.Z, -right.W);
                cosHalfAngle = -cosHalfAngle;
            }

            float weightLeft, weightRight;
            // Example: a cosine of 0 gives a half angle of pi/2, so blend 0.5 weights both inputs
            // by sin(pi/4) / 1, about 0.707.
            if (cosHalfAngle < 0.99999f)
            {
                var halfAngle = System.Math.Acos(cosHalfAngle);
                var sinHalfAngle = System.Math.Sin(halfAngle);
                weightLeft = (float)(System.Math.Sin(halfAngle * (1 - blend)) / sinHalfAngle);
                weightRight = (float)(System.Math.Sin(halfAngle * blend) / sinHalfAngle);
            }
            else
            {
                // Nearly equal rotations: a linear blend avoids dividing by a vanishing sine.
                weightLeft = 1 - blend;
                weightRight = blend;
            }

            // The result is not renormalised; on the linear branch its length can fall slightly
            // below 1.
            return new Quaternion(
                weightLeft * left.X + weightRight * right.X,
                weightLeft * left.Y + weightRight * right.Y,
                weightLeft * left.Z + weightRight * right.Z,
                weightLeft * left.W + weightRight * right.W);
        }

        public static explicit operator Vector4(Quaternion quaternion) =>
            new Vector4(quaternion.X, quaternion.Y, quaternion.Z, quaternion.W);

        public static bool operator ==(Quaternion left, Quaternion right) => left.Equals(right);

        public static bool operator !=(Quaternion left, Quaternion right) => !left.Equals(right);

        /// <summary>
        /// float.Equals treats NaN as equal to NaN; q and -q compare unequal although they are the
        /// same rotation.
        /// </summary>
        public bool Equals(Quaternion other) =>
            X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z) && W.Equals(other.W);

        public override bool Equals(object obj) => obj is Quaternion && Equals((Quaternion)obj);

        public override int GetHashCode() => HashCode.Combine(X, Y, Z, W);

        public override string ToString() => $"({X}, {Y}, {Z}, {W})";
    }
}
