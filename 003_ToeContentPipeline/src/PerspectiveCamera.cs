/*
 * Perspective camera technique described by its horizontal field of view, XFov.
 */
namespace Toe.ContentPipeline
{
    public class PerspectiveCamera : CameraTechnique
    {
        public float XFov { get; set; }
    }
}
