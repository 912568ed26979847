/*
 * A shared empty mesh instance for places that need a mesh with no content.
 */
namespace Toe.ContentPipeline
{
    public static class Mesh
    {
        public static readonly IMesh Empty = new EmptyMesh();
    }
}
