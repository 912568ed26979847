namespace Toe.ContentPipeline
{
  using System.Collections;
  using System.Collections.Generic;

  using Toe.ContentPipeline.Containers;

  /// <summary>
  /// The values of one vertex stream, readable as any type the converter factory supports.
  /// </summary>
  public interface IMeshStream : IList
  {
    IStreamConverterFactory ConverterFactory { get; }

    IStreamMetaInfo MetaInfo { get; }

    IList<T> GetReader<T>();

    /// <summary>
    /// A copy of the values in a new stream.
    /// </summary>
    IMeshStream Clone();

    /// <summary>
    /// A new, empty stream of the same value type that stores each distinct value once.
    /// </summary>
    IDictionaryMeshStream CreateDictionaryMeshStreamOfTheSameType();
  }

  /// <summary>
  /// A mesh stream of values of type T.
  /// </summary>
  public interface IMeshStream<T> : IMeshStream, IList<T>
  {
    new int Count { get; }
  }
}
