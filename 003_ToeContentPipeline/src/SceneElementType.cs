namespace Toe.ContentPipeline
{
  /// <summary>
  /// Kinds of scene element; only geometry is listed.
  /// </summary>
  public enum SceneElementType
  {
    Geometry
  }
}
