/*
 * Value type for an ordered pair of indices, usable as a dictionary or set key, with equality by
 * both fields.
 */
using System;

namespace Toe.ContentPipeline
{
    /// <summary>
    /// Directed index pair: (3, 5) does not equal (5, 3).
    /// </summary>
    public struct EdgeIndices : IEquatable<EdgeIndices>
    {
        public int _a;
        public int _b;

        public EdgeIndices(int a, int b)
        {
            _a = a;
            _b = b;
        }


        public int A => _a;
        public int B => _b;


        public static bool operator ==(EdgeIndices left, EdgeIndices right) => left.Equals(right);
        public static bool operator !=(EdgeIndices left, EdgeIndices right) => !left.Equals(right);

        public bool Equals(EdgeIndices other) => _a == other._a && _b == other._b;
        public override bool Equals(object obj) => obj is EdgeIndices && Equals((EdgeIndices)obj);
        /// <summary>
        /// The hash combines the fields in order, matching Equals: (3, 5) and (5, 3) are different
        /// keys and usually land in different buckets.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(_a, _b);
        public override string ToString() => $"({_a}, {_b})";
    }
}
