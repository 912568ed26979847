namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  /// <summary>
  /// A processing step that can be chosen from the command line.
  /// </summary>
  public interface IPlugin
  {
    /// <summary>
    ///   Provides all necessary command line options for adding this plugin to the processing queue.
    /// </summary>
    IEnumerable<IPluginArgument> CommandLineArguments { get; }

    /// <summary>
    /// Applies operation to a scene object. 
    /// </summary>
    /// <param name="scene">
    /// Scene object after operation has been applied.
    /// </param>
    IScene Apply(IScene scene);
  }
}
