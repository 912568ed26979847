/*
 * Unordered pair of two values: (a, b) and (b, a) compare equal through Equals, == and !=. The
 * hash XORs both element hashes, which gives the same result in either order, so swapped pairs
 * agree in hashing as well as equality. Reversed swaps the ends but still compares equal to the
 * original.
 */
using System;

namespace Toe.ContentPipeline
{
    public struct AmbiguousEdge<T> : IEquatable<AmbiguousEdge<T>>
    {
        public T _a;
        public T _b;

        public AmbiguousEdge(T a, T b)
        {
            _a = a;
            _b = b;
        }


        public T A => _a;
        public T B => _b;
        // ReSharper disable once MemberCanBePrivate.Global
        public AmbiguousEdge<T> Reversed => new AmbiguousEdge<T>(_b, _a);


        public static bool operator ==(AmbiguousEdge<T> left, AmbiguousEdge<T> right) => 
            left.Equals(right);
        public static bool operator !=(AmbiguousEdge<T> left, AmbiguousEdge<T> right) => 
            !left.Equals(right);
        
        public bool Equals(AmbiguousEdge<T> other) =>
            (_a.Equals(other._a) && _b.Equals(other._b)) ||
            (_a.Equals(other._b) && _b.Equals(other._a));
        public override bool Equals(object obj) => obj != null && obj is AmbiguousEdge<T> && Equals((AmbiguousEdge<T>) obj);
        /// <summary>
        /// Equal ends cancel out, so (5, 5) of ints hashes to 0.
        /// </summary>
        public override int GetHashCode() => _a.GetHashCode() ^ _b.GetHashCode();
        public override string ToString() => $"({_a}, {_b})";
    }
}
