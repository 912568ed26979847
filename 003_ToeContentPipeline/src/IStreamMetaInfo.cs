namespace Toe.ContentPipeline
{
  using System;

  /// <summary>
  /// Describes a stream value type by its base type and layout; a Vector2[2] is float with 2
  /// components per set and 2 sets.
  /// </summary>
  public interface IStreamMetaInfo
  {
    /// <summary>
    /// The basic type of the stream (e.g. float)
    /// </summary>
    Type BaseType { get; }

    /// <summary>
    /// The amount of components according to basic type (vector3 == 3)
    /// </summary>
    int ComponentsPerSet { get; }

    /// <summary>
    /// How many sets exists (vector2[2] == 2)
    /// </summary>
    int NumberOfSets { get; }

    /// <summary>
    /// Total value type
    /// </summary>
    Type ValueType { get; }
  }
}
