namespace Toe.ContentPipeline
{
  /// <summary>
  /// Primitive layout of a submesh's indices.
  /// </summary>
  public enum VertexSourceType
  {
    Triangles, TriangleStrip, TriangleFan, List, Lines, Quads, Unspecified, IndexedList, IndexedTriangleStrip
  }
}
