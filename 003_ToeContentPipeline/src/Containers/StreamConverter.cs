/*
 * Read-only list views that turn each value of a source list into TRes when it is read. The
 * abstract base builds every IList member on Count and the indexer alone. The generic subclass
 * supplies those two from a wrapped list and a conversion delegate. Nothing is cached: each read
 * calls the delegate again, and later changes to the source list show through.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// A read-only view of a stream's values as another type.
    /// </summary>
    public abstract class StreamConverter<TRes> : IList<TRes>
    {
        public abstract int Count { get; }

        public abstract TRes this[int index] { get; }

        TRes IList<TRes>.this[int index]
        {
            get => this[index];
            set => throw new NotSupportedException();
        }

        public bool IsReadOnly => true;

        /// <summary>
        /// Linear scan that converts every value up to the match and compares with the default
        /// equality comparer for TRes.
        /// </summary>
        public int IndexOf(TRes item)
        {
            var comparer = EqualityComparer<TRes>.Default;
            for (var i = 0; i < Count; i++)
            {
                if (comparer.Equals(this[i], item))
                {
                    return i;
                }
            }

            return -1;
        }

        public bool Contains(TRes item) => IndexOf(item) >= 0;

        /// <summary>
        /// There is no bounds check here: an array with fewer than arrayIndex + Count slots throws
        /// on the first write past its end, after the earlier values are already written.
        /// </summary>
        public void CopyTo(TRes[] array, int arrayIndex)
        {
            for (var i = 0; i < Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        public IEnumerator<TRes> GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        void ICollection<TRes>.Add(TRes item) => throw new NotSupportedException();

        void ICollection<TRes>.Clear() => throw new NotSupportedException();

        bool ICollection<TRes>.Remove(TRes item) => throw new NotSupportedException();

        void IList<TRes>.Insert(int index, TRes item) => throw new NotSupportedException();

        void IList<TRes>.RemoveAt(int index) => throw new NotSupportedException();
    }

    /// <summary>
    /// Converts each value of the source list as it is read.
    /// </summary>
    public class StreamConverter<T, TRes> : StreamConverter<TRes>
    {
        private readonly IList<T> _source;
        private readonly Func<T, TRes> _convert;

        public StreamConverter(IList<T> source, Func<T, TRes> convert)
        {
            _source = source;
            _convert = convert;
        }

        public override int Count => _source.Count;

        public override TRes this[int index] => _convert(_source[index]);
    }
}
