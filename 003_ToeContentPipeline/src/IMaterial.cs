/*
 * Scene material whose only member here is the settable effect it uses.
 */
namespace Toe.ContentPipeline
{
  public interface IMaterial : ISceneItem
  {
    IEffect Effect { get; set; }
  }
}
