/*
 * Stream that stores each distinct value once: _items keeps the values in first-seen order and
 * _indices maps each value back to its slot, so the two must always change together. Only Add and
 * Clear change the contents. Replacing, inserting and removing throw NotSupportedException,
 * because any of them would leave _indices pointing at the wrong slots.
 */
using System;
using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Mesh stream that stores each distinct value once: adding a value already stored returns the
    /// index it has.
    /// </summary>
    public class DictionaryMeshStream<T> : AbstractMeshStream<T>, IDictionaryMeshStream
    {
        private readonly List<T> _items = new List<T>();
        private readonly Dictionary<T, int> _indices = new Dictionary<T, int>();

        public DictionaryMeshStream(IStreamConverterFactory converterFactory) : base(converterFactory, null)
        {
        }

        protected override IList<T> Items => _items;

        public override T this[int index]
        {
            get => _items[index];
            set => throw new NotSupportedException();
        }

        public override int Add(T item)
        {
            int index;
            // Example: Add(a) gives 0, Add(b) gives 1, and a second Add(a) gives 0 again while
            // Count stays 2. Equality is the dictionary's default comparer for T.
            if (!_indices.TryGetValue(item, out index))
            {
                index = _items.Count;
                _items.Add(item);
                _indices.Add(item, index);
            }

            return index;
        }

        int IDictionaryMeshStream.Add(object value) => Add((T)value);

        public override void Clear()
        {
            _items.Clear();
            _indices.Clear();
        }

        public override void Insert(int index, T item) => throw new NotSupportedException();

        public override void RemoveAt(int index) => throw new NotSupportedException();

        public override bool Remove(T item) => throw new NotSupportedException();
    }
}
