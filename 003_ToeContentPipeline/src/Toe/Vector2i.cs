using System;

namespace Toe
{
    /// <summary>
    /// Two-component integer vector, used for pixel sizes and positions.
    /// </summary>
    public struct Vector2i : IEquatable<Vector2i>
    {
        public static readonly Vector2i Zero = new Vector2i(0, 0);

        public int X;

        public int Y;

        public Vector2i(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// X times Y, as a long so large sizes do not overflow.
        /// </summary>
        public long Area => (long)X * Y;

        public static Vector2i operator +(Vector2i left, Vector2i right) => new Vector2i(left.X + right.X, left.Y + right.Y);

        public static bool operator ==(Vector2i left, Vector2i right) => left.Equals(right);

        public static bool operator !=(Vector2i left, Vector2i right) => !left.Equals(right);

        public bool Equals(Vector2i other) => X == other.X && Y == other.Y;

        public override bool Equals(object obj) => obj is Vector2i && Equals((Vector2i)obj);

        public override int GetHashCode() => HashCode.Combine(X, Y);

        public override string ToString() => $"({X}, {Y})";
    }
}
