/*
 * Base engine application for the editor. Start shows a debug overlay, and every update frame
 * moves the camera node from mouse and WASD input before the base update runs.
 */
namespace UrhoSharpEditor.Model
{
    using Urho;

    public class BaseEditorApplication : Application
    {
        private float CameraDistance { get; set; } = 10f;

        public BaseEditorApplication(ApplicationOptions options) : base(options) { }
        public BaseEditorApplication(System.IntPtr handle) : base(handle) { }
        public BaseEditorApplication(UrhoObjectFlag emptyFlag) : base(emptyFlag) { }

        protected override void Start()
        {
            base.Start();
 
            MonoDebugHud = new MonoDebugHud(this);
            MonoDebugHud.Show();
        }

        protected float Yaw { get; set; }
        protected float Pitch { get; set; }
        protected Node CameraNode { get; set; }
        /// <summary>
        /// Skipped while a UI element has focus. Dragging with the left button adds 0.1 per pixel
        /// of mouse movement, so a 50-pixel move right adds 5 to Yaw, and Pitch is clamped to [-90,
        /// 90]. Without a CameraNode only the angles change. Each held key moves moveSpeed *
        /// timeStep, e.g. 10 * 0.016 = 0.16 units in a 16 ms frame.
        /// </summary>
        protected void SimpleMoveCamera3D(float timeStep, float moveSpeed = 10f)
        {
            if (UI.FocusElement != null)
                return;
            if (Input.GetMouseButtonDown(MouseButton.Left))
            {
                IntVector2 mouseMove = Input.MouseMove;
                Yaw += 0.1f * mouseMove.X;
                Pitch += 0.1f * mouseMove.Y;
                Pitch = MathHelper.Clamp(Pitch, -90, 90);
            }


            if (CameraNode != null)
            {
                // The rotation is rebuilt from the accumulated angles every frame, with no roll.
                CameraNode.Rotation = new Quaternion(Pitch, Yaw, 0);
                if (Input.GetKeyDown(Key.W))
                    CameraNode.Translate(Vector3.UnitZ * moveSpeed * timeStep);
                if (Input.GetKeyDown(Key.S))
                    CameraNode.Translate(-Vector3.UnitZ * moveSpeed * timeStep);
                if (Input.GetKeyDown(Key.A))
                    CameraNode.Translate(-Vector3.UnitX * moveSpeed * timeStep);
                if (Input.GetKeyDown(Key.D))
                    CameraNode.Translate(Vector3.UnitX * moveSpeed * timeStep);
            }
        }

        protected override void OnUpdate(float timeStep)
        {
            SimpleMoveCamera3D(timeStep, 10f);

            base.OnUpdate(timeStep);
        }

        public MonoDebugHud MonoDebugHud { get; set; }

    }
}
