/*
 * Two-float value type whose exact component equality and matching hash let it serve as a
 * dictionary key; the model reader stores texture coordinates in it.
 */
using System;

namespace Toe
{
    /// <summary>
    /// Two-component float vector.
    /// </summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X;

        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static bool operator ==(Vector2 left, Vector2 right) => left.Equals(right);

        public static bool operator !=(Vector2 left, Vector2 right) => !left.Equals(right);

        /// <summary>
        /// float.Equals, so NaN components compare equal to NaN.
        /// </summary>
        public bool Equals(Vector2 other) => X.Equals(other.X) && Y.Equals(other.Y);

        public override bool Equals(object obj) => obj is Vector2 && Equals((Vector2)obj);

        public override int GetHashCode() => HashCode.Combine(X, Y);

        public override string ToString() => $"({X}, {Y})";
    }
}
