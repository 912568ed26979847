namespace Toe.ContentPipeline
{
  /// <summary>
  /// Delegate for plugin arguments. Key to connect plugin implementation and plugin think.
  /// </summary>
  public delegate IScene PluginArgumentCallback(string value, IScene scene);
}
