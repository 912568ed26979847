/*
 * Orthographic camera technique described by its horizontal magnification, XMag.
 */
namespace Toe.ContentPipeline
{
    public class OrthographicCamera : CameraTechnique
    {
        public float XMag { get; set; }
    }
}
