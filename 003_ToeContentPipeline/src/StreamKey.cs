/*
 * Value-type name for a mesh stream, compared by both its semantic string and its channel number,
 * with ready-made keys for the common streams.
 */
using System;

namespace Toe.ContentPipeline
{
    /// <summary>
    /// Names a mesh stream: a semantic from Streams plus a channel, so TEXCOORD channel 0 and
    /// TEXCOORD channel 1 are different streams.
    /// </summary>
    public struct StreamKey : IEquatable<StreamKey>
    {
        public static readonly StreamKey Position = new StreamKey(Streams.Position);
        public static readonly StreamKey Normal = new StreamKey(Streams.Normal);
        public static readonly StreamKey Color = new StreamKey(Streams.Color);
        /// <summary>
        /// Texture coordinates are the only ready-made keys that differ by channel; every other one
        /// goes through the one-argument constructor and so has channel 0.
        /// </summary>
        public static readonly StreamKey TexCoord0 = new StreamKey(Streams.TexCoord, 0);
        public static readonly StreamKey TexCoord1 = new StreamKey(Streams.TexCoord, 1);
        public static readonly StreamKey Tangent = new StreamKey(Streams.Tangent);
        public static readonly StreamKey Weight = new StreamKey(Streams.Weight);
        public static readonly StreamKey Joint = new StreamKey(Streams.Joint);

        /// <summary>
        /// Defaults the channel to 0, so new StreamKey(x) equals new StreamKey(x, 0).
        /// </summary>
        public StreamKey(string key) : this(key, 0)
        {
        }

        public StreamKey(string key, int channel)
        {
            Key = key;
            Channel = channel;
        }

        public string Key { get; }

        public int Channel { get; }

        public static bool operator ==(StreamKey left, StreamKey right) => left.Equals(right);

        public static bool operator !=(StreamKey left, StreamKey right) => !left.Equals(right);

        /// <summary>
        /// String == is ordinal, so semantics that differ only in case are distinct keys; a default
        /// StreamKey has a null Key and channel 0.
        /// </summary>
        public bool Equals(StreamKey other) => Key == other.Key && Channel == other.Channel;

        public override bool Equals(object obj) => obj is StreamKey && Equals((StreamKey)obj);

        /// <summary>
        /// Hashes the same two fields Equals compares, so equal keys always land in the same
        /// dictionary bucket.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(Key, Channel);

        /// <summary>
        /// Channel 0 prints the semantic alone; channel 1 prints the semantic followed by ":1".
        /// </summary>
        public override string ToString() => Channel == 0 ? Key : Key + ":" + Channel;
    }
}
