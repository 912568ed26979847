/*
 * Implements both the generic and non-generic list interfaces of a mesh stream by forwarding every
 * operation to the Items list that a subclass supplies. Reading the values as another element type
 * goes through the converter factory, which also supplies the layout when none was given at
 * construction. Clones and empty dictionary streams of the same element type reuse that factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Mesh stream over a list of values; subclasses choose the list.
    /// </summary>
    public abstract class AbstractMeshStream<T> : IMeshStream<T>
    {
        private readonly IStreamMetaInfo _metaInfo;

        /// <summary>
        /// metaInfo may be null; MetaInfo then asks the converter factory on every read.
        /// </summary>
        protected AbstractMeshStream(IStreamConverterFactory converterFactory, IStreamMetaInfo metaInfo)
        {
            ConverterFactory = converterFactory;
            _metaInfo = metaInfo;
        }

        protected abstract IList<T> Items { get; }

        public IStreamConverterFactory ConverterFactory { get; }

        /// <summary>
        /// The layout given at construction, else the converter factory's layout for T.
        /// </summary>
        public IStreamMetaInfo MetaInfo => _metaInfo ?? ConverterFactory.GetMetaInfo(typeof(T));

        public int Count => Items.Count;

        public bool IsReadOnly => false;

        public virtual T this[int index]
        {
            get => Items[index];
            set => Items[index] = value;
        }

        object IList.this[int index]
        {
            get => this[index];
            set => this[index] = (T)value;
        }

        public IList<TRes> GetReader<TRes>()
        {
            // The stored type T and the requested type TRes select the converter, and this stream
            // itself is passed to it as the source.
            return ConverterFactory.ResolveConverter<T, TRes>(this);
        }

        public IMeshStream Clone()
        {
            // The raw _metaInfo is passed rather than MetaInfo, so a stream without its own layout
            // still falls back to the factory after cloning.
            return new ListMeshStream<T>(Items, ConverterFactory, _metaInfo);
        }

        public IDictionaryMeshStream CreateDictionaryMeshStreamOfTheSameType()
        {
            // Only the factory is passed, so the new stream has no layout of its own.
            return new DictionaryMeshStream<T>(ConverterFactory);
        }

        /// <summary>
        /// Appends the value and returns its index.
        /// </summary>
        public virtual int Add(T item)
        {
            Items.Add(item);
            // With three values already held, the new one lands at Count - 1 = 3.
            return Items.Count - 1;
        }

        public virtual void Insert(int index, T item) => Items.Insert(index, item);

        public virtual void RemoveAt(int index) => Items.RemoveAt(index);

        public virtual bool Remove(T item) => Items.Remove(item);

        public virtual void Clear() => Items.Clear();

        public bool Contains(T item) => Items.Contains(item);

        public int IndexOf(T item) => Items.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        void ICollection<T>.Add(T item) => Add(item);

        /// <summary>
        /// Non-generic writes cast to T, so a value of another type throws InvalidCastException;
        /// the non-generic lookups below test the type first and treat a mismatch as absent.
        /// </summary>
        int IList.Add(object value) => Add((T)value);

        bool IList.Contains(object value) => value is T && Contains((T)value);

        int IList.IndexOf(object value) => value is T ? IndexOf((T)value) : -1;

        void IList.Insert(int index, object value) => Insert(index, (T)value);

        void IList.Remove(object value)
        {
            if (value is T)
            {
                Remove((T)value);
            }
        }

        bool IList.IsFixedSize => Items.IsReadOnly;

        void ICollection.CopyTo(Array array, int index)
        {
            // Copies one value at a time through Array.SetValue, so the target array's element
            // type only has to accept T; slot index + i receives value i.
            for (var i = 0; i < Count; i++)
            {
                array.SetValue(Items[i], index + i);
            }
        }

        object ICollection.SyncRoot => this;

        bool ICollection.IsSynchronized => false;
    }
}
