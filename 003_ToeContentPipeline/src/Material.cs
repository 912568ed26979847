/*
 * Pairs an effect with nested submaterials; the submaterial list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Toe.ContentPipeline
{
    public class Material : SceneItem, IMaterial
    {
        public IEffect Effect { get; set; }

        public IList<IMaterial> Submaterials { get; set; } = new List<IMaterial>();
    }
}
