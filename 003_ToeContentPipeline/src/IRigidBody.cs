/*
 * Rigid body with mass, an inertia vector, a shape, a physics material and a Dynamic flag.
 */
namespace Toe.ContentPipeline
{
  public interface IRigidBody : ISceneItem
  {
    bool Dynamic { get; set; }

    float Mass { get; set; }

    Vector3 Inertia { get; set; }

    IPhysicsMaterial Material { get; set; }

    PhysicsShape Shape { get; set; }
  }
}
