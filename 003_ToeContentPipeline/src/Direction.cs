namespace Toe.ContentPipeline
{
  /// <summary>
  /// Winding of a closed 2D outline.
  /// </summary>
  public enum Direction
  {
    Clockwise, Counterclockwise
  }
}
