/*
 * Merges the key-frame times of several animation tracks into one stream. When each track yields
 * ascending times, enumeration gives their ascending union, and a time within a tiny epsilon of
 * the one just returned is emitted only once. Each call to GetEnumerator opens fresh enumerators
 * over every track's KeyFrames. The private Enumerator then advances them together, like a k-way
 * merge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline
{
    public class MixedKeyFrameStream : IEnumerable<float>
    {
        private readonly IAnimationTrack[] _animations;

        public MixedKeyFrameStream(params IAnimationTrack[] animations)
        {
            this._animations = animations;
        }

        public IEnumerator<float> GetEnumerator()
        {
            // Times within one millionth of the current time count as the same key frame.
            var eps = 0.000001f;
            var enumerators = this._animations.Select(a => new KeyValuePair<IEnumerator<float>, bool>(
                a.KeyFrames.GetEnumerator(), false)).ToArray();
            return new Enumerator(enumerators, eps);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private class Enumerator : IEnumerator<float>
        {
            /// <summary>
            /// Each pair holds a track enumerator and a flag saying whether it has a current value.
            /// KeyValuePair is immutable, so the whole pair is replaced whenever the flag changes.
            /// </summary>
            private readonly KeyValuePair<IEnumerator<float>, bool>[] _enumerators;
            private readonly float _eps;
            /// <summary>
            /// Null before the first MoveNext and after Reset; float.MaxValue marks that no active
            /// track is left.
            /// </summary>
            private float? _current;

            public Enumerator(KeyValuePair<IEnumerator<float>, bool>[] enumerators, float eps)
            {
                this._enumerators = enumerators;
                this._eps = eps;
            }

            public bool MoveNext()
            {
                // On the first call, every track is advanced once and the stream starts at the
                // smallest first time; the result is false only if every track is empty.
                if (!this._current.HasValue/*first launch*/)
                {
                    var result = false;
                    this._current = float.MaxValue;
                    for (var i = 0; i < this._enumerators.Length; i++)
                    {
                        var e = this._enumerators[i];
                        if (e.Key.MoveNext())
                        {
                            if (this._current > e.Key.Current)
                            {
                                this._current = e.Key.Current;
                            }

                            result = true;
                            this._enumerators[i] = new KeyValuePair<IEnumerator<float>, bool>(e.Key, true);
                        }
                        else
                        {
                            this._enumerators[i] = new KeyValuePair<IEnumerator<float>, bool>(e.Key, false);
                        }
                    }

                    return result;
                }
                else
                {
                    // On later calls, every active track whose time is below the value just
                    // returned plus eps is advanced, then the minimum is taken over the tracks
                    // still active. Example with tracks [0,1,2] and [0.5,1]: the stream gives 0,
                    // then 0.5, then 1 (both tracks move past it together), then 2, then false.
                    for (var i = 0; i < this._enumerators.Length; i++)
                    {
                        var e = this._enumerators[i];
                        if (e.Value && e.Key.Current < this._current + this._eps)
                        {
                            if (!e.Key.MoveNext())
                            {
                                this._enumerators[i] = new KeyValuePair<IEnumerator<float>, bool>(e.Key, false);
                            }
                        }
                    }

                    this._current = float.MaxValue;
                    for (var i = 0; i < this._enumerators.Length; i++)
                    {
                        var e = this._enumerators[i];
                        if (e.Value && this._current > e.Key.Current)
                        {
                            this._current = e.Key.Current;
                        }
                    }

                    // Stays true while at least one track still has a time.
                    return this._current != float.MaxValue;
                }
            }

            public void Reset()
            {
                for (var i = 0; i < this._enumerators.Length; i++)
                {
                    var e = this._enumerators[i];
                    e.Key.Reset();
                    // The flags set here are recomputed on the next MoveNext, which takes the
                    // first-call path again because _current is null.
                    this._enumerators[i] = new KeyValuePair<IEnumerator<float>, bool>(e.Key, true);
                }

                this._current = null;
            }

            /// <summary>
            /// Throws before the first MoveNext and after Reset.
            /// </summary>
            public float Current => this._current ?? throw new InvalidOperationException();

            object IEnumerator.Current => this.Current;

            public void Dispose()
            {
                // Disposes every track enumerator that GetEnumerator opened.
                foreach (var enumerator in this._enumerators)
                {
                    enumerator.Key.Dispose();
                }
            }
        }
    }
}
