using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Submesh with one index list per stream key, kept in the order they were first set.
    /// </summary>
    public class SeparateStreamsSubmesh : AbstractSubmesh
    {
        private readonly List<StreamKey> _keys = new List<StreamKey>();
        private readonly Dictionary<StreamKey, IList<int>> _indices = new Dictionary<StreamKey, IList<int>>();

        /// <summary>
        /// The submesh is not added to the mesh; CreateSubmesh does both.
        /// </summary>
        public SeparateStreamsSubmesh(SeparateStreamsMesh mesh, VertexSourceType vertexSourceType)
            : base(mesh, vertexSourceType)
        {
        }

        public override bool HasSeparateIndexStreams => true;

        /// <summary>
        /// Stores the list itself, not a copy, and returns it.
        /// </summary>
        public T SetIndexStream<T>(StreamKey key, T indices) where T : IList<int>
        {
            if (!_indices.ContainsKey(key))
            {
                _keys.Add(key);
            }

            _indices[key] = indices;
            if (key == StreamKey.Position)
            {
                InvalidateBounds();
            }

            return indices;
        }

        /// <summary>
        /// Null when the submesh has no index list for the key.
        /// </summary>
        public IList<int> GetIndexStream(StreamKey key)
        {
            IList<int> indices;
            return _indices.TryGetValue(key, out indices) ? indices : null;
        }

        internal void DeleteIndexStream(StreamKey key)
        {
            _indices.Remove(key);
            _keys.Remove(key);
        }

        public override IList<int> GetIndexReader(StreamKey key) => GetIndexStream(key);

        public override IEnumerable<StreamKey> GetIndexKeys() => _keys.ToList();

        public void CopyBaseFieldsFrom(ISubMesh submesh)
        {
            Name = submesh.Name;
            Material = submesh.Material;
        }
    }
}
