using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Streams in the order they were first set, bones, and bounds cached from the positions until
    /// the position stream changes or InvalidateBounds is called.
    /// </summary>
    public abstract class AbstractMesh : SceneItem, IMesh
    {
        private readonly List<StreamKey> _keys = new List<StreamKey>();
        private readonly Dictionary<StreamKey, IMeshStream> _streams = new Dictionary<StreamKey, IMeshStream>();
        private Bounds _bounds;

        public BoneCollection Bones { get; internal set; } = new BoneCollection();

        /// <summary>
        /// Number of vertices: the length of the position stream.
        /// </summary>
        public int Count => GetStream(StreamKey.Position)?.Count ?? 0;

        public BoundingBox3 BoundingBox => CurrentBounds.Box;

        public Vector3 BoundingSphereCenter => CurrentBounds.SphereCenter;

        public float BoundingSphereR => CurrentBounds.SphereR;

        IList<ISubMesh> IMesh.Submeshes => SubmeshView;

        protected abstract IList<ISubMesh> SubmeshView { get; }

        public void InvalidateBounds()
        {
            _bounds = null;
            foreach (var submesh in SubmeshView)
            {
                submesh.InvalidateBounds();
            }
        }

        public T SetStream<T>(StreamKey key, T stream) where T : IMeshStream
        {
            if (!_streams.ContainsKey(key))
            {
                _keys.Add(key);
            }

            _streams[key] = stream;
            if (key == StreamKey.Position)
            {
                InvalidateBounds();
            }

            return stream;
        }

        public virtual bool DeleteStream(StreamKey key)
        {
            if (!_streams.Remove(key))
            {
                return false;
            }

            _keys.Remove(key);
            if (key == StreamKey.Position)
            {
                InvalidateBounds();
            }

            return true;
        }

        /// <summary>
        /// Null when the mesh has no such stream.
        /// </summary>
        public IMeshStream GetStream(StreamKey key)
        {
            IMeshStream stream;
            return _streams.TryGetValue(key, out stream) ? stream : null;
        }

        /// <summary>
        /// An empty list when the mesh has no such stream.
        /// </summary>
        public IList<T> GetStreamReader<T>(StreamKey key)
        {
            var stream = GetStream(key);
            return stream != null ? stream.GetReader<T>() : MeshStream.Empty<T>();
        }

        public IEnumerable<StreamKey> GetStreams() => _keys.ToList();

        public bool HasStream(StreamKey key) => _streams.ContainsKey(key);

        private Bounds CurrentBounds => _bounds ?? (_bounds = new Bounds(GetStreamReader<Vector3>(StreamKey.Position)));
    }
}
