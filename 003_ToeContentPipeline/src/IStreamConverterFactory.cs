namespace Toe.ContentPipeline
{
  using System;
  using System.Collections.Generic;

  using Toe.ContentPipeline.Containers;

  /// <summary>
  /// Supplies type metadata and converters between mesh stream element types.
  /// </summary>
  public interface IStreamConverterFactory
  {
    /// <summary>
    /// Provides meta information to all base types
    /// </summary>
    /// <param name="type">is the type of the base type</param>
    /// <returns>the meta information</returns>
    IStreamMetaInfo GetMetaInfo(Type type);

    /// <summary>
    /// Resolves a converter that presents stream items of type T as TRes.
    /// </summary>
    StreamConverter<TRes> ResolveConverter<T, TRes>(IList<T> arrayMeshStream);
  }
}
