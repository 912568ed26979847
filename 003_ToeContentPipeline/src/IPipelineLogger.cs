namespace Toe.ContentPipeline
{
  using System;

  /// <summary>
  /// Provides a interface for logging within the content pipeline infrastructure
  /// </summary>
  public interface IPipelineLogger
  {
    /// <summary>
    /// Check this first so callers skip the cost of drawing when debug images are off.
    /// </summary>
    bool IsDebugImageEnabled { get; }

    void DebugImage(string name, int width, int height, Action<IDebugImage> drawCallback);
  }
}
