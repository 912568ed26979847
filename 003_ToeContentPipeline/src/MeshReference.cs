/*
 * A reference to a mesh, which the base class stores, plus an optional material binding.
 */
namespace Toe.ContentPipeline
{
    public class MeshReference : OccluderReference
    {
        public MeshReference()
        {
            
        }

        public MeshReference(IMesh mesh) : base(mesh)
        {

        }

        /// <summary>
        /// Only this constructor sets BindMaterial, wrapping the params array; the other
        /// constructors leave it null.
        /// </summary>
        public MeshReference(IMesh mesh, params IMaterial[] material) : base(mesh)
        {
            BindMaterial = new BindMaterial(material);
        }

        public BindMaterial BindMaterial { get; set; }
    }
}
