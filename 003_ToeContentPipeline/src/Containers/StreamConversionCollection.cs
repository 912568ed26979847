using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Pairs each stream of a source mesh with a new stream of the same type on a target mesh, for
    /// copying values across by index.
    /// </summary>
    public class StreamConversionCollection
    {
        private readonly Dictionary<StreamKey, StreamConversion> _conversions = new Dictionary<StreamKey, StreamConversion>();

        /// <summary>
        /// Sets an empty dictionary stream on the target for every stream of the source.
        /// </summary>
        public static StreamConversionCollection PrepareDictionaries(IMesh source, SeparateStreamsMesh target)
        {
            var result = new StreamConversionCollection();
            foreach (var key in source.GetStreams())
            {
                var sourceStream = source.GetStream(key);
                var targetStream = target.SetStream(key, sourceStream.CreateDictionaryMeshStreamOfTheSameType());
                result._conversions[key] = new StreamConversion(sourceStream, targetStream);
            }

            return result;
        }

        public StreamConversion this[StreamKey key] => _conversions[key];
    }

    /// <summary>
    /// One source stream and the target stream its values are copied into.
    /// </summary>
    public class StreamConversion
    {
        public StreamConversion(IMeshStream source, IDictionaryMeshStream target)
        {
            Source = source;
            Target = target;
        }

        public IMeshStream Source { get; }

        public IDictionaryMeshStream Target { get; }

        /// <summary>
        /// Copies the values at the source indices into the target and returns their target
        /// indices.
        /// </summary>
        public IList<int> CopyRange(IList<int> sourceIndices)
        {
            return sourceIndices.Select(a => Target.Add(Source[a])).ToList();
        }
    }
}
