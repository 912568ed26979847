/*
 * Loads Scenes/Sample.xml through the resource cache, adds a camera node to that scene and shows
 * it in viewport 0; each update then turns the node named Box about the vertical axis.
 */
using Urho;

namespace SampleGame
{
    /// <summary>
    /// Sample game: shows the sample scene through a camera and turns its box.
    /// </summary>
    public class Game : Application
    {
        private Node _box;
        private float _angle;

        public Game(ApplicationOptions options) : base(options)
        {
        }

        protected override void Start()
        {
            base.Start();
            var scene = new Scene();
            scene.LoadXmlFromCache(ResourceCache, "Scenes/Sample.xml");
            // The search covers the whole tree, so if no node is named Box, _box stays null and
            // OnUpdate only advances the angle.
            _box = scene.GetChild("Box", true);

            var cameraNode = scene.CreateChild("Camera");
            cameraNode.Position = new Vector3(0, 2, -6);
            cameraNode.Rotation = new Quaternion(18, 0, 0);
            var camera = cameraNode.CreateComponent<Camera>();
            Renderer.SetViewport(0, new Viewport(Context, scene, camera, null));
        }

        protected override void OnUpdate(float timeStep)
        {
            base.OnUpdate(timeStep);
            _angle += 30 * timeStep;
            if (_box != null)
            {
                _box.Rotation = new Quaternion(0, _angle, 0);
            }
        }
    }
}
