namespace Toe.ContentPipeline
{
  /// <summary>
  /// Metrics of one font glyph in em units; the bearings offset the glyph from the pen position and
  /// the advances move the pen to the next glyph.
  /// </summary>
  public interface IGlyph
  {
    /// <summary>
    ///   Mesh of the glyph without translations
    /// </summary>
    IMesh Geometry { get; }

    /// <summary>
    /// Height of the glyph in a normalized system (em)
    /// </summary>
    float Height { get; }

    /// <summary>
    /// Advance when moving horizontally (next glyph location)
    /// </summary>
    float HorizontalAdvance { get; }

    /// <summary>
    /// Vertical Displacement for start of the glyph
    /// </summary>
    float HorizontalBearingX { get; }

    /// <summary>
    /// Vertical Displacement for start of the glyph
    /// </summary>
    float HorizontalBearingY { get; }

    /// <summary>
    /// Vertical advance
    /// </summary>
    float VerticalAdvance { get; }

    /// <summary>
    /// Horizontal displacement for start of the glyph
    /// </summary>
    float VerticalBearingX { get; }

    /// <summary>
    /// Horizontal displacement for start of the glyph
    /// </summary>
    float VerticalBearingY { get; }

    /// <summary>
    /// Width of the glyph in a normalized system 
    /// </summary>
    float Width { get; }
  }
}
