namespace Toe.ContentPipeline
{
  /// <summary>
  /// Kinds of scene element.
  /// </summary>
  public enum SceneElementType
  {
    Geometry,
    Camera,
    Light
  }
}
