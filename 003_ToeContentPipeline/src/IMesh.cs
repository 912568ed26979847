/*
 * Scene mesh that adds submeshes, bones and bounding box and sphere values to keyed vertex
 * streams, with calls to invalidate bounds and to set or delete a stream by key.
 */
namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  using Toe.ContentPipeline.Containers;

  public interface IMesh : ISceneItem, IVertexStreamSource
  {
    BoundingBox3 BoundingBox { get; }

    Vector3 BoundingSphereCenter { get; }

    float BoundingSphereR { get; }

    IList<ISubMesh> Submeshes { get; }

    BoneCollection Bones { get; }

    void InvalidateBounds();

    T SetStream<T>(StreamKey key, T stream) where T : IMeshStream;

    bool DeleteStream(StreamKey key);
  }
}
