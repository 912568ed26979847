/*
 * Material bindings looked up, replaced or removed by their target name string.
 */
namespace Toe.ContentPipeline
{
  public interface INodeSkin
  {
    IMaterialBinding this[string taraget] { get; set; }

    void RemoveBinding(string target);
  }
}
