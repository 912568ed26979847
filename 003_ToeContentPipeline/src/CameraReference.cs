/*
 * Wraps an ICamera that can be reassigned. The parameterless constructor leaves Camera null until
 * it is set.
 */
namespace Toe.ContentPipeline
{
    public class CameraReference
    {
        public CameraReference()
        {
        }

        public CameraReference(ICamera camera)
        {
            Camera = camera;
        }

        public ICamera Camera { get; set; }
    }
}
