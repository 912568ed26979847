using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Mesh stream over a fixed-size array; values can be replaced but not added.
    /// </summary>
    public class ArrayMeshStream<T> : AbstractMeshStream<T>
    {
        public static readonly ArrayMeshStream<T> Empty = new ArrayMeshStream<T>(new T[0], StreamConverterFactory.Default);

        private readonly T[] _items;

        public ArrayMeshStream(T[] items, IStreamConverterFactory converterFactory) : base(converterFactory, null)
        {
            _items = items;
        }

        protected override IList<T> Items => _items;
    }
}
