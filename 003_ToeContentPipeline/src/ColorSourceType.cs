namespace Toe.ContentPipeline
{
  /// <summary>
  /// What a colour source holds.
  /// </summary>
  public enum ColorSourceType
  {
    SolidColor, Image, Function
  }
}
