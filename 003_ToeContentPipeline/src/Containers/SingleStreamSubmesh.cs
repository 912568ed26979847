using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Submesh with one index list that serves every stream of its mesh.
    /// </summary>
    public class SingleStreamSubmesh : AbstractSubmesh
    {
        private readonly SingleStreamMesh _mesh;
        private IList<int> _indices;

        public SingleStreamSubmesh(SingleStreamMesh mesh, VertexSourceType vertexSourceType, IList<int> indices)
            : base(mesh, vertexSourceType)
        {
            _mesh = mesh;
            _indices = indices;
        }

        public override bool HasSeparateIndexStreams => false;

        public void SetIndexStream(IList<int> indices)
        {
            _indices = indices;
            InvalidateBounds();
        }

        /// <summary>
        /// The same list for every key.
        /// </summary>
        public override IList<int> GetIndexReader(StreamKey key) => _indices;

        public override IEnumerable<StreamKey> GetIndexKeys() => _mesh.GetStreams();
    }
}
