namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  /// <summary>
  /// One animated value over time; KeyFrames lists the key times in ascending order.
  /// </summary>
  public interface IAnimationTrack
  {
    IEnumerable<float> KeyFrames { get; }
  }
}
