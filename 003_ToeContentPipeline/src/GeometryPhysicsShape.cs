/*
 * A physics shape whose collision geometry comes from a referenced mesh.
 */
namespace Toe.ContentPipeline
{
    public class GeometryPhysicsShape : PhysicsShape
    {
        public MeshReference Mesh { get; set; }
    }
}
