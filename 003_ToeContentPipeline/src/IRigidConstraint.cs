namespace Toe.ContentPipeline
{
  /// <summary>
  /// A constraint linking rigid bodies of a physics model.
  /// </summary>
  public interface IRigidConstraint
  {
  }
}
