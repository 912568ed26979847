/*
 * A PhysicsShape whose box size is given by a HalfExtents vector.
 */
namespace Toe.ContentPipeline
{
    public class BoxPhysicsShape : PhysicsShape
    {
        public Vector3 HalfExtents { get; set; }
    }
}
