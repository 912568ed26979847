namespace Toe.ContentPipeline
{
  /// <summary>
  /// A camera scene item.
  /// </summary>
  public interface ICamera : ISceneItem
  {
  }
}
