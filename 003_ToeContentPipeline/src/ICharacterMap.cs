namespace Toe.ContentPipeline
{
  /// <summary>
  /// Links characters of a font to its glyphs.
  /// </summary>
  public interface ICharacterMap
  {
  }
}
