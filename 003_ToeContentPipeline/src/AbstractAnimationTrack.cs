using System.Collections;
using System.Collections.Generic;

namespace Toe.ContentPipeline
{
    /// <summary>
    /// Key frames kept sorted by time; values between keys come from Interpolate, and an empty
    /// track gives Default.
    /// </summary>
    public abstract class AbstractAnimationTrack<T> : IAnimationTrack, IEnumerable<KeyValuePair<float, T>>
    {
        private readonly SortedList<float, T> _keys = new SortedList<float, T>();

        public abstract T Default { get; }

        public IEnumerable<float> KeyFrames => _keys.Keys;

        /// <summary>
        /// Adds a key; a key at the same time replaces the earlier one.
        /// </summary>
        public void Add(float time, T value)
        {
            _keys[time] = value;
        }

        public void Clear()
        {
            _keys.Clear();
        }

        /// <summary>
        /// Value at the time: before the first key the first value, after the last key the last
        /// value, in between the interpolation of the two keys around it.
        /// </summary>
        public T Evaluate(float time)
        {
            if (_keys.Count == 0)
            {
                return Default;
            }

            var times = _keys.Keys;
            if (time <= times[0])
            {
                return _keys.Values[0];
            }

            for (var i = 1; i < times.Count; i++)
            {
                if (time <= times[i])
                {
                    var k = (time - times[i - 1]) / (times[i] - times[i - 1]);
                    return Interpolate(_keys.Values[i - 1], _keys.Values[i], k);
                }
            }

            return _keys.Values[times.Count - 1];
        }

        protected abstract T Interpolate(T left, T right, float k);

        public IEnumerator<KeyValuePair<float, T>> GetEnumerator()
        {
            return _keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
