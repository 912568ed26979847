/*
 * Holds the three vertex indices of a triangle and exposes them in winding order, in reverse
 * order, and as the three edges that close the loop. Equality treats rotations of the same winding
 * as the same face. So (1,2,3), (2,3,1) and (3,1,2) compare equal, while the reversed (3,2,1) does
 * not.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Toe.ContentPipeline
{
    public struct FaceIndices : IEquatable<FaceIndices>, IEnumerable<Int32>
    {
        public FaceIndices(Int32 a, Int32 b, Int32 c)
        {
            this.A = a;
            this.B = b;
            this.C = c;
        }

        public Int32 A { get; }

        public Int32 B { get; }

        public Int32 C { get; }

        /// <summary>
        /// Yields A, B, C, the same order you get by enumerating the struct itself.
        /// </summary>
        public IEnumerable<Int32> Indices
        {
            get
            {
                yield return this.A;
                yield return this.B;
                yield return this.C;
            }
        }

        /// <summary>
        /// C, B, A reverses the winding, so a face built from this order is not Equal to this one.
        /// </summary>
        public IEnumerable<Int32> ReverseIndices
        {
            get
            {
                yield return this.C;
                yield return this.B;
                yield return this.A;
            }
        }

        /// <summary>
        /// The edges run A→B, B→C and C→A, so the last edge returns to the start and every edge
        /// follows the face's winding.
        /// </summary>
        public IEnumerable<EdgeIndices> Edges
        {
            get
            {
                yield return new EdgeIndices(this.A, this.B);
                yield return new EdgeIndices(this.B, this.C);
                yield return new EdgeIndices(this.C, this.A);
            }
        }

        public static Boolean operator ==(FaceIndices left, FaceIndices right)
        {
            return left.Equals(right);
        }

        public static Boolean operator !=(FaceIndices left, FaceIndices right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Lines up this face against each of the three rotations of other in turn.
        /// </summary>
        public Boolean Equals(FaceIndices other)
        {
            if (this.A == other.A && this.B == other.B && this.C == other.C)
            {
                return true;
            }

            if (this.A == other.B && this.B == other.C && this.C == other.A)
            {
                return true;
            }

            return this.A == other.C && this.B == other.A && this.C == other.B;
        }

        public IEnumerator<Int32> GetEnumerator()
        {
            yield return this.A;
            yield return this.B;
            yield return this.C;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is FaceIndices && Equals((FaceIndices)obj);
        }

        public override Int32 GetHashCode()
        {
            // XOR ignores order, so every rotation hashes alike, as Equals requires. The reversed
            // face also hashes alike while comparing unequal, which a hash code allows.
            return this.A ^ this.B ^ this.C;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
