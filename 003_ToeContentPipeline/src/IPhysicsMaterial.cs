/*
 * Physics surface values: static friction, dynamic friction and restitution.
 */
namespace Toe.ContentPipeline
{
  public interface IPhysicsMaterial
  {
    float DynamicFriction { get; set; }

    float Restitution { get; set; }

    float StaticFriction { get; set; }
  }
}
