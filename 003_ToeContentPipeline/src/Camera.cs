/*
 * A scene item exposed as ICamera, with its settings held in a separate CameraTechnique.
 */
namespace Toe.ContentPipeline
{
    public class Camera : SceneItem, ICamera
    {
        public CameraTechnique Technique { get; set; }
    }
}
