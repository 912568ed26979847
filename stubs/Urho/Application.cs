// Stand-in of the Urho engine binding (UrhoSharp is not served). Plain and headless: nothing is drawn,
// but the state the project's code sets is kept (UI tree, input, resources, scene nodes and components).
//
// Host hooks (stand-in only; the Android surface, examples/DemoHost, the editor and the tests use them):
//   Application.Launch()             makes the application current (HasCurrent), calls Start(), raises Started.
//   Application.RunFrame(timeStep)   one frame: runs the actions queued by InvokeOnMain, calls OnUpdate(timeStep),
//                                    raises Update, then ends the input frame (mouse movement cleared).
//   Application.Run()                Launch(), then frames until Exit() was called; returns 0 (at once when the
//                                    options name an ExternalWindow: the frames then run on a thread of their own).
//   Application.IsClosed             true once Exit() or Dispose() was called; RunFrame does nothing then.
//   Gui.Button.Press()               a tap: fires Pressed when the button is enabled and not disposed.
//   Input.RaiseMouseButtonDown/RaiseMouseMoved/RaiseTouchBegin/RaiseTouchMove raise the input events at a position;
//   Input.SetKeyDown/SetMouseButtonDown set the state read by GetKeyDown/GetMouseButtonDown.
// Static: Application.Current/HasCurrent (the application launched last, cleared by its Exit) and the events
// Started and UnhandledException, as in the engine. All other state belongs to each application.
namespace Urho
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;
    using System.Threading.Tasks;
    using Urho.Gui;
    using Urho.Resources;

    public class Application : IDisposable
    {
        static Application current;
        readonly ConcurrentQueue<Action> mainThreadActions = new ConcurrentQueue<Action>();
        volatile bool isClosed;

        public Application(ApplicationOptions options)
        {
            Options = options ?? new ApplicationOptions(null);
            Context = new object();
            Engine = new Engine();
            Graphics = new Graphics();
            Renderer = new Renderer();
            Input = new Input();
            UI = new UI(Graphics);
            ResourceCache = new ResourceCache(Options);
        }

        public Application(IntPtr handle) : this((ApplicationOptions)null) { }

        public Application(UrhoObjectFlag emptyFlag) : this((ApplicationOptions)null) { }

        public static Application Current => current;
        public static bool HasCurrent => current != null;
        public static event Action Started;
        public static event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        public event Action<UpdateEventArgs> Update;

        public ApplicationOptions Options { get; }
        public object Context { get; }
        public Engine Engine { get; }
        public Graphics Graphics { get; }
        public Renderer Renderer { get; }
        public Input Input { get; }
        public UI UI { get; }
        public ResourceCache ResourceCache { get; }
        public bool IsClosed => isClosed;

        protected virtual void Start() { }

        protected virtual void OnUpdate(float timeStep) { }

        /// <summary>Queues an action for the engine's main thread (run at the start of the next frame).</summary>
        public void InvokeOnMain(Action action) => mainThreadActions.Enqueue(action);

        public void Launch()
        {
            current = this;
            Guarded(Start);
            Started?.Invoke();
        }

        public void RunFrame(float timeStep)
        {
            if (isClosed)
                return;
            Guarded(() =>
            {
                while (mainThreadActions.TryDequeue(out Action action))
                    action();
                OnUpdate(timeStep);
                Update?.Invoke(new UpdateEventArgs(timeStep));
            });
            Input.EndFrame();
        }

        public int Run()
        {
            Launch();
            // Inside a host's window (ExternalWindow) Run returns at once and the frames go on beside the host.
            if (Options.ExternalWindow != IntPtr.Zero)
                new Thread(RunFrames) { IsBackground = true }.Start();
            else
                RunFrames();
            return 0;
        }

        void RunFrames()
        {
            while (!isClosed)
            {
                float timeStep = 1f / (Engine.MaxFps > 0 ? Engine.MaxFps : 60);
                RunFrame(timeStep);
                if (Options.LimitFps)
                    Thread.Sleep(TimeSpan.FromSeconds(timeStep));
            }
        }

        public Task Exit()
        {
            isClosed = true;
            Interlocked.CompareExchange(ref current, null, this);
            return Task.CompletedTask;
        }

        public void Dispose() => Exit();

        void Guarded(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var args = new UnhandledExceptionEventArgs(e);
                UnhandledException?.Invoke(this, args);
                if (!args.Handled)
                    throw;
            }
        }
    }

    public class ApplicationOptions
    {
        public ApplicationOptions(string assetsFolder)
        {
            ResourcePaths = string.IsNullOrEmpty(assetsFolder) ? new string[0] : new[] { assetsFolder };
        }

        public string[] ResourcePaths { get; set; }
        public string[] ResourcePackagesPaths { get; set; } = new string[0];
        public bool LimitFps { get; set; }
        public IntPtr ExternalWindow { get; set; }
    }

    public class UpdateEventArgs
    {
        public UpdateEventArgs(float timeStep) { TimeStep = timeStep; }
        public float TimeStep { get; }
    }

    public class UnhandledExceptionEventArgs : EventArgs
    {
        public UnhandledExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public enum UrhoObjectFlag { Empty }

    public enum LogLevel { Raw = -1, Debug = 0, Info = 1, Warning = 2, Error = 3, None = 4 }

    public enum BlendMode { Replace, Add, Multiply, Alpha, AddAlpha, PremulAlpha, InvDestAlpha, Subtract, SubtractAlpha }

    public enum PrimitiveType { TriangleList, LineList, PointList, TriangleStrip, LineStrip, TriangleFan }

    public class Engine
    {
        public int MaxFps { get; set; } = 200;
        public int MaxInactiveFps { get; set; } = 60;
    }

    /// <summary>Headless screen of a fixed size.</summary>
    public class Graphics
    {
        public int Width { get; } = 1920;
        public int Height { get; } = 1080;
    }

    public class RenderPath { }

    public class Viewport
    {
        public Viewport(object context, Scene scene, Camera camera, RenderPath renderPath)
        {
            Scene = scene;
            Camera = camera;
            RenderPath = renderPath;
        }

        public Scene Scene { get; set; }
        public Camera Camera { get; set; }
        public RenderPath RenderPath { get; set; }
    }

    public class Renderer
    {
        readonly System.Collections.Generic.Dictionary<uint, Viewport> viewports = new System.Collections.Generic.Dictionary<uint, Viewport>();

        public void SetViewport(uint index, Viewport viewport) => viewports[index] = viewport;

        public Viewport GetViewport(uint index) => viewports.TryGetValue(index, out Viewport viewport) ? viewport : null;
    }

    /// <summary>Frame-rate display: a text in the UI root, refreshed on every update while shown.</summary>
    public class MonoDebugHud
    {
        readonly Application application;
        Text text;

        public MonoDebugHud(Application application)
        {
            this.application = application;
        }

        public void Show()
        {
            if (text != null)
                return;
            text = application.UI.Root.CreateText();
            application.Update += Refresh;
        }

        public void Hide()
        {
            if (text == null)
                return;
            application.Update -= Refresh;
            text.Remove();
            text = null;
        }

        void Refresh(UpdateEventArgs args)
        {
            text.Value = "FPS: " + (args.TimeStep > 0 ? (int)(1f / args.TimeStep) : 0);
        }
    }
}
