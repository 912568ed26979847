/*
 * Holds the name, material, render data and vertex source type common to submeshes, and derives
 * their bounds lazily. The position indices pick values from the owning mesh's position stream,
 * and the result is kept until InvalidateBounds clears it. Subclasses decide how indices are
 * stored.
 */
using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Submesh basics shared by both mesh layouts; bounds are cached from the positions its
    /// position indices reach.
    /// </summary>
    public abstract class AbstractSubmesh : ISubMesh
    {
        private readonly IMesh _mesh;
        private Bounds _bounds;

        /// <summary>
        /// mesh is the owner whose position stream the indices refer to.
        /// </summary>
        protected AbstractSubmesh(IMesh mesh, VertexSourceType vertexSourceType)
        {
            _mesh = mesh;
            VertexSourceType = vertexSourceType;
        }

        public VertexSourceType VertexSourceType { get; }

        public string Name { get; set; }

        public IMaterial Material { get; set; }

        public object RenderData { get; set; }

        public abstract bool HasSeparateIndexStreams { get; }

        /// <summary>
        /// Number of indices: the length of the position index stream.
        /// </summary>
        public int Count => GetIndexReader(StreamKey.Position)?.Count ?? 0;

        public Vector3 BoundingBoxMin => CurrentBounds.Box.Min;

        public Vector3 BoundingBoxMax => CurrentBounds.Box.Max;

        public Vector3 BoundingSphereCenter => CurrentBounds.SphereCenter;

        public float BoundingSphereR => CurrentBounds.SphereR;

        public abstract IEnumerable<StreamKey> GetIndexKeys();

        public abstract IList<int> GetIndexReader(StreamKey key);

        /// <summary>
        /// AbstractMesh calls this on each submesh when its position stream changes.
        /// </summary>
        public void InvalidateBounds()
        {
            _bounds = null;
        }

        private Bounds CurrentBounds
        {
            get
            {
                if (_bounds == null)
                {
                    var positions = _mesh.GetStreamReader<Vector3>(StreamKey.Position);
                    // A null index reader counts as no indices; indices 0, 2 and 2 give the list
                    // positions[0], positions[2], positions[2].
                    _bounds = new Bounds((GetIndexReader(StreamKey.Position) ?? new int[0]).Select(a => positions[a]).ToList());
                }

                return _bounds;
            }
        }
    }
}
