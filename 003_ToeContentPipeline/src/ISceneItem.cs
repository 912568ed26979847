namespace Toe.ContentPipeline
{
  /// <summary>
  /// Anything a scene holds by name and id.
  /// </summary>
  public interface ISceneItem
  {
    string Name { get; set; }

    string Id { get; set; }
  }
}
