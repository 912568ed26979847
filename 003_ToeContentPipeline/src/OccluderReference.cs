/*
 * Wraps a mesh used for occlusion; the parameterless constructor leaves Mesh null.
 */
namespace Toe.ContentPipeline
{
    public class OccluderReference
    {
        public OccluderReference()
        {
        }

        public OccluderReference(IMesh mesh)
        {
            this.Mesh = mesh;
        }

        public IMesh Mesh { get; set; }
    }
}
