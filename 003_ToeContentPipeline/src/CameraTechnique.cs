/*
 * Holds AspectRatio, ZNear and ZFar as plain floats, with no range checks here.
 */
namespace Toe.ContentPipeline
{
    public class CameraTechnique
    {
        public float AspectRatio { get; set; }
        public float ZNear { get; set; }
        public float ZFar { get; set; }
    }
}
