/*
 * Scene item grouping rigid bodies with rigid constraints; both lists can be replaced.
 */
namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  public interface IPhysicsModel : ISceneItem
  {
    IList<IRigidBody> Bodies { get; set; }

    IList<IRigidConstraint> Constraints { get; set; }
  }
}
