/*
 * Takes a scene and returns a scene, the same shape as IPlugin.Apply.
 */
namespace Toe.ContentPipeline
{
  public delegate IScene PluginCallback(IScene scene);
}
