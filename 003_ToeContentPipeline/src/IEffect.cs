namespace Toe.ContentPipeline
{
  /// <summary>
  /// Shading parameters a material refers to.
  /// </summary>
  public interface IEffect : ISceneItem
  {
  }
}
