namespace UrhoSharpEditor.Model
{
    using Urho;

    /// <summary>
    /// The engine preview of a project. The viewport shows one scene at a time, a fresh one or one
    /// loaded from the project's data, and the Move flags move the camera on every update as the
    /// W, S, A and D keys do.
    /// </summary>
    public class EditorApplication : BaseEditorApplication, IEditorScene
    {
        private const float MoveSpeed = 10f;
        private Camera _camera;
        private string _sceneName;

        public EditorApplication(ApplicationOptions options) : base(options) { }

        public bool MoveForward { get; set; }
        public bool MoveBackwards { get; set; }
        public bool MoveLeft { get; set; }
        public bool MoveRight { get; set; }

        protected override void Start()
        {
            base.Start();
            // The camera stays outside the scene, so it keeps its place when the scene is replaced.
            CameraNode = new Node();
            _camera = CameraNode.CreateComponent<Camera>();
            CameraNode.Position = new Vector3(0, 0, -10f);
            ((IEditorScene)this).ResetScene();
        }

        void IEditorScene.ResetScene()
        {
            var scene = new Scene();
            scene.CreateComponent<Octree>();
            var zone = scene.CreateChild("Zone").CreateComponent<Zone>();
            zone.AmbientColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            zone.SetBoundingBox(new BoundingBox(-1000, 1000));
            ShowScene(scene, null);
        }

        /// <summary>
        /// sceneName is a scene file found through the resource cache, that is relative to the
        /// project's Data folder. A file that cannot be loaded leaves the current scene and name.
        /// </summary>
        public void LoadScene(string sceneName)
        {
            var scene = new Scene();
            if (scene.LoadXmlFromCache(ResourceCache, sceneName))
            {
                ShowScene(scene, sceneName);
            }
        }

        string IEditorScene.GetSceneName() => _sceneName;

        void IEditorScene.Exit() => Exit();

        private void ShowScene(Scene scene, string sceneName)
        {
            _sceneName = sceneName;
            Renderer.SetViewport(0, new Viewport(Context, scene, _camera, null));
        }

        protected override void OnUpdate(float timeStep)
        {
            base.OnUpdate(timeStep);

            if (MoveForward)
                CameraNode.Translate(Vector3.UnitZ * MoveSpeed * timeStep);
            if (MoveBackwards)
                CameraNode.Translate(-Vector3.UnitZ * MoveSpeed * timeStep);
            if (MoveLeft)
                CameraNode.Translate(-Vector3.UnitX * MoveSpeed * timeStep);
            if (MoveRight)
                CameraNode.Translate(Vector3.UnitX * MoveSpeed * timeStep);
        }
    }
}
