using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Mesh stream over its own copy of the given values; it can grow.
    /// </summary>
    public class ListMeshStream<T> : AbstractMeshStream<T>
    {
        private readonly List<T> _items;

        /// <summary>
        /// A null metaInfo takes the converter factory's layout for T.
        /// </summary>
        public ListMeshStream(IEnumerable<T> items, IStreamConverterFactory converterFactory, IStreamMetaInfo metaInfo)
            : base(converterFactory, metaInfo)
        {
            _items = new List<T>(items);
        }

        protected override IList<T> Items => _items;
    }
}
