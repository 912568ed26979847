/*
 * Mesh that reports nothing: an empty bounding box, a zero sphere, and no submeshes, bones or
 * streams. Queries answer false, null or empty results, and SetStream throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline
{
    /// <summary>
    /// A mesh with no streams and no submeshes; it cannot be given any.
    /// </summary>
    public class EmptyMesh : SceneItem, IMesh
    {
        public BoundingBox3 BoundingBox => new BoundingBox3(new Vector3[0]);

        public Vector3 BoundingSphereCenter => Vector3.Zero;

        public float BoundingSphereR => 0;

        /// <summary>
        /// This is a zero-length array, so adding a submesh through this list throws
        /// NotSupportedException.
        /// </summary>
        public IList<ISubMesh> Submeshes { get; } = new ISubMesh[0];

        public BoneCollection Bones { get; } = new BoneCollection();

        public int Count => 0;

        public void InvalidateBounds()
        {
        }

        public T SetStream<T>(StreamKey key, T stream) where T : IMeshStream
        {
            throw new NotSupportedException();
        }

        public bool DeleteStream(StreamKey key) => false;

        /// <summary>
        /// Returns null rather than throwing, so callers must check the result.
        /// </summary>
        public IMeshStream GetStream(StreamKey key) => null;

        public IList<T> GetStreamReader<T>(StreamKey key) => MeshStream.Empty<T>();

        public IEnumerable<StreamKey> GetStreams() => new StreamKey[0];

        public bool HasStream(StreamKey key) => false;
    }
}
