/*
 * Integer index pair treated as an unordered edge, so (2, 7) and (7, 2) are equal and share a
 * hash. Reverse swaps the ends but returns an EdgeIndices rather than this type.
 */
using System;

namespace Toe.ContentPipeline
{
    public struct AmbiguousEdgeIndices : IEquatable<AmbiguousEdgeIndices>
    {
        public int _a;
        public int _b;

        public AmbiguousEdgeIndices(int a, int b)
        {
            _a = a;
            _b = b;
        }


        // ReSharper disable once UnusedMember.Global
        public EdgeIndices Reverse => new EdgeIndices(_b, _a);
        public int A => _a;
        public int B => _b;


        public static bool operator ==(AmbiguousEdgeIndices left, AmbiguousEdgeIndices right) => 
            left.Equals(right);
        public static bool operator !=(AmbiguousEdgeIndices left, AmbiguousEdgeIndices right) =>
            !left.Equals(right);

        /// <summary>
        /// The second clause matches swapped pairs: (2, 7) against (7, 2) fails the first test and
        /// passes the second.
        /// </summary>
        public bool Equals(AmbiguousEdgeIndices other) =>
            (_a == other._a && _b == other._b) ||
            (_a == other._b && _b == other._a);
        public override bool Equals(object obj) => obj != null && obj is AmbiguousEdgeIndices && Equals((AmbiguousEdgeIndices) obj);
        /// <summary>
        /// XOR gives the same value in either order, for example 2 ^ 7 = 5 for both (2, 7) and (7,
        /// 2).
        /// </summary>
        public override int GetHashCode() => _a.GetHashCode() ^ _b.GetHashCode();
        public override string ToString() => $"({_a}, {_b})";
    }
}
