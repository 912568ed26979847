/*
 * Holds a mutable list of materials. The sequence constructor copies its input with ToList, so
 * later changes to the source do not reach Materials.
 */
using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline
{
    public class BindMaterial
    {
        public IList<IMaterial> Materials { get; set; } = new List<IMaterial>();

        public BindMaterial()
        {
            Materials = new List<IMaterial>();
        }

        public BindMaterial(IEnumerable<IMaterial> materials)
        {
            Materials = materials.ToList();
        }
    }
}
