/*
 * Exposes a typed submesh list as IList<ISubMesh> without copying it. Reads upcast from T and
 * writes cast down to T, so adding or setting a submesh of another class throws
 * InvalidCastException. Contains, IndexOf and Remove test the type first and answer false or -1
 * for such items instead of throwing.
 */
using System.Collections;
using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Presents a mesh's typed submesh list as IMesh.Submeshes; changes go to the typed list.
    /// </summary>
    internal class SubmeshListView<T> : IList<ISubMesh> where T : ISubMesh
    {
        private readonly IList<T> _submeshes;

        public SubmeshListView(IList<T> submeshes)
        {
            _submeshes = submeshes;
        }

        public ISubMesh this[int index]
        {
            get => _submeshes[index];
            set => _submeshes[index] = (T)value;
        }

        public int Count => _submeshes.Count;

        public bool IsReadOnly => _submeshes.IsReadOnly;

        public void Add(ISubMesh item) => _submeshes.Add((T)item);

        public void Clear() => _submeshes.Clear();

        public bool Contains(ISubMesh item) => item is T && _submeshes.Contains((T)item);

        /// <summary>
        /// Writes from arrayIndex onward without checking for room, so an array that is too short
        /// throws on the first write past its end.
        /// </summary>
        public void CopyTo(ISubMesh[] array, int arrayIndex)
        {
            for (var i = 0; i < _submeshes.Count; i++)
            {
                array[arrayIndex + i] = _submeshes[i];
            }
        }

        public int IndexOf(ISubMesh item) => item is T ? _submeshes.IndexOf((T)item) : -1;

        public void Insert(int index, ISubMesh item) => _submeshes.Insert(index, (T)item);

        public bool Remove(ISubMesh item) => item is T && _submeshes.Remove((T)item);

        public void RemoveAt(int index) => _submeshes.RemoveAt(index);

        /// <summary>
        /// Yields the wrapped list's own elements. When that list is a List&lt;T&gt;, changing it
        /// during enumeration throws InvalidOperationException.
        /// </summary>
        public IEnumerator<ISubMesh> GetEnumerator()
        {
            foreach (var submesh in _submeshes)
            {
                yield return submesh;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
