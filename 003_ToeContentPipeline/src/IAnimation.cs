namespace Toe.ContentPipeline
{
  /// <summary>
  /// An animation scene item.
  /// </summary>
  public interface IAnimation : ISceneItem
  {
  }
}
