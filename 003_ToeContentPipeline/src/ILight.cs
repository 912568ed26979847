/*
 * Scene light with a technique and an optional radius, where null means no radius.
 */
namespace Toe.ContentPipeline
{
  public interface ILight : ISceneItem
  {
    float? Radius { get; set; }

    LightTechnique Technique { get; set; }
  }
}
