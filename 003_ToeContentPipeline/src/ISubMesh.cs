namespace Toe.ContentPipeline
{
  /// <summary>
  /// An index range of a mesh drawn with one material; it keeps its own cached bounds.
  /// </summary>
  public interface ISubMesh : IVertexIndexSource
  {
    void InvalidateBounds();

    Vector3 BoundingBoxMax { get; }

    Vector3 BoundingBoxMin { get; }

    Vector3 BoundingSphereCenter { get; }

    float BoundingSphereR { get; }

    /// <summary>
    /// Hides the inherited Count so both interfaces resolve to one value.
    /// </summary>
    new int Count { get; }

    IMaterial Material { get; set; }

    string Name { get; }

    /// <summary>
    /// Rendering specific data. This datum is set by the Engine
    /// </summary>
    object RenderData { get; set; }
  }
}
