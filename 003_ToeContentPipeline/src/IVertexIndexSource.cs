namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  /// <summary>
  /// Index data of a primitive list, possibly with a separate index stream per vertex stream.
  /// </summary>
  public interface IVertexIndexSource
  {
    /// <summary>
    /// When true, each stream key has its own index list from GetIndexReader.
    /// </summary>
    bool HasSeparateIndexStreams { get; }

    /// <summary>
    /// Gets a value indicating the primitive type
    /// </summary>
    VertexSourceType VertexSourceType { get; }

    /// <summary>
    /// Gets a list of all vertex index half keys
    /// </summary>
    /// <returns>The list of vertex index key values</returns>
    IEnumerable<StreamKey> GetIndexKeys();

    /// <summary>
    /// Returns the index list used for the given stream key.
    /// </summary>
    IList<int> GetIndexReader(StreamKey key);

    /// <summary>
    /// Amount of indices in the SubMesh
    /// </summary>
    int Count { get; }
  }
}
