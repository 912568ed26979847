/*
 * One command-line argument name, with an operation that applies its value to a scene and returns
 * the resulting scene.
 */
namespace Toe.ContentPipeline
{
  public interface IPluginArgument
  {
    string Argument { get; }

    IScene ApplyOperation(string value, IScene scene);
  }
}
