/*
 * Binds a material to a named target; the target is fixed at construction, while the material is
 * assigned later.
 */
namespace Toe.ContentPipeline
{
    public class MaterialBinding : IMaterialBinding
    {
        public MaterialBinding(string target)
        {
            Target = target;
        }

        public IMaterial Material { get; set; }

        public string Target { get; }
    }
}
