using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Urho;
using Urho.IO;

using MetalStreamDemo.Data;

namespace MetalStreamDemo {
    /// <summary>
    /// The demo's engine application. Start creates the native fluid engine and the scene (camera, container,
    /// fluid, gravity arrow); the data store, the design manager and the menus follow on the main thread once the
    /// host has set dataFactory. Every frame passes the gravity to the engine, runs its compute steps and carries
    /// the fluid and container meshes over into scene geometry.
    /// </summary>
    public class FluidSimulationDemo : Application
    {
        const float G = 9.81f;
        // The native engine writes each vertex as a position and a normal, and indices as 32-bit ints.
        const int FLOATS_PER_VERTEX = 6;
        const float START_BUTTON_PULSE_PERIOD = 1.5f;
        const float START_BUTTON_MAX_SCALE = 1.5f;
        const float START_BUTTON_TEXT_THRESHOLD = 1.3f;
        const float CAMERA_SWAY_PERIOD = 8.0f;
        const float CAMERA_SWAY_ANGLE = 15.0f;
        const float DRAG_GRAVITY_TIME = 1.0f;
        const float ARROW_LENGTH = 0.25f;
        const float MAX_INFUSION_POWER = 50.0f;
        const int EXIT_TOAST_TIME_MS = 800;

        Vector3 CAMERA_DEFAULT_OFFSET = new Vector3(0.0f, 0.9f, -2.2f);
        Vector3 ARROW_OFFSET = new Vector3(0.0f, 0.8f, 0.0f);
        Color[] ENVIRONMENT_COLORS = {
            new Color(0.1f, 0.15f, 0.3f, 1.0f),
            new Color(0.85f, 0.55f, 0.35f, 1.0f),
            new Color(0.5f, 0.5f, 0.5f, 1.0f),
            new Color(0.2f, 0.4f, 0.25f, 1.0f),
        };
        // Materials of the native engine's terrains: the container, then walls, infusions and sinks (ObjectType).
        Color[] TERRAIN_COLORS = {
            new Color(1.0f, 1.0f, 1.0f, 0.15f),
            new Color(0.6f, 0.6f, 0.65f, 1.0f),
            new Color(0.2f, 0.4f, 1.0f, 1.0f),
            new Color(0.15f, 0.15f, 0.15f, 1.0f),
        };

        CppInterface mCppInterface;
        DataFactory mDataFactory;
        DataManager mDataManager;
        DesignManager mDesignManager;
        Menus mMenus;

        Scene mScene;
        Zone mZone;
        Node mCameraNode;
        Node mContainerNode;
        Node mArrowNode;
        CustomGeometry mFluidGeometry;
        Material mFluidMaterial;

        Vector3 mCenter;
        Vector3 mCameraMoveAway;
        Vector3 mCameraLookAtOffset;
        bool mCameraSwayOn = true;
        float mCameraSwayTime = 0.0f;
        bool mStartButtonAnimationOn = true;
        float mStartButtonTime = 0.0f;
        bool mPaused = false;
        int mEnvironmentIndex = 0;
        Language mLanguage = Language.English;
        Quaternion mGravityCalibration = Quaternion.Identity;
        Vector3 mDragGravity;
        float mDragGravityTimeLeft = 0.0f;
        bool mToastShown = false;
        int mToastCount = 0;
        // The layout designer (full version) selects the object its buttons work on; none here.
        int mActiveObjectIndex = -1;

        public FluidSimulationDemo(ApplicationOptions options) : base(options)
        {
        }

        // Gravity from the device's tilt; the sensor thread writes it, each frame passes it on.
        public float GX { get; set; } = 0.0f;
        public float GY { get; set; } = -G;
        public float GZ { get; set; } = 0.0f;

        public BatteryInfo BATTERY { get; set; }
        public GoToShop GO_TO_SHOP { get; set; }
        public FileSaver FILE_SAVER { get; set; }

        /// <summary>
        /// Set by the host after the application has started; the data store, the design manager and the menus
        /// are then built on the engine's main thread.
        /// </summary>
        public DataFactory dataFactory {
            get {
                return mDataFactory;
            }
            set {
                mDataFactory = value;
                InvokeOnMain(createDataAndMenus);
            }
        }

        public bool isCameraSwayOn {
            get {
                return mCameraSwayOn;
            }
        }

        protected override void Start() {
            base.Start();
            mCppInterface = new CppInterface();
            mCppInterface.createMainManager();
            createScene();
        }

        protected override void OnUpdate(float timeStep) {
            base.OnUpdate(timeStep);
            passGravity(timeStep);
            mCppInterface.doComputeSteps();
            updateFluidGeometry();
            updateContainerGeometry();
            if (mMenus != null && mStartButtonAnimationOn) {
                mStartButtonTime += timeStep;
                float wave = 0.5f + 0.5f * (float) Math.Sin(2.0 * Math.PI * mStartButtonTime / START_BUTTON_PULSE_PERIOD);
                mMenus.setStartButtonScale(1.0f + (START_BUTTON_MAX_SCALE - 1.0f) * wave, START_BUTTON_TEXT_THRESHOLD);
            }
            if (mCameraSwayOn && !mPaused) {
                mCameraSwayTime += timeStep;
            }
            updateCamera();
        }

        void createDataAndMenus() {
            mDataManager = mDataFactory.createDataManager();
            mDesignManager = new DesignManager(mCppInterface, mDataManager, mFluidMaterial);
            // The demo opens with the first built-in fluid kind and layout.
            mDesignManager.loadFluidParams(mDataManager.getAllFluidParams(true).First().first);
            mDesignManager.loadDesign(mDataManager.getAllDesigns(true).First().first);
            mMenus = new Menus(this, mCppInterface, mDesignManager, mDataManager);
        }

        void createScene() {
            mCenter = new Vector3(mCppInterface.dajCentrumX(), mCppInterface.dajCentrumY(), mCppInterface.dajCentrumZ());
            mScene = new Scene();
            mScene.CreateComponent<Octree>();
            mZone = mScene.CreateChild("Zone").CreateComponent<Zone>();
            mZone.AmbientColor = new Color(0.6f, 0.6f, 0.6f, 1.0f);
            mZone.SetBoundingBox(new BoundingBox(-100.0f, 100.0f));
            mZone.FogColor = ENVIRONMENT_COLORS[mEnvironmentIndex];

            mCameraNode = mScene.CreateChild("Camera");
            Camera camera = mCameraNode.CreateComponent<Camera>();
            Renderer.SetViewport(0, new Viewport(Context, mScene, camera, null));
            updateCamera();

            mContainerNode = mScene.CreateChild("Container");

            mFluidMaterial = new Material();
            mFluidMaterial.Load(new MemoryBuffer(Encoding.UTF8.GetBytes(Properties.Resources.FluidMat)));
            mFluidGeometry = mScene.CreateChild("Fluid").CreateComponent<CustomGeometry>();
            mFluidGeometry.SetMaterial(mFluidMaterial);

            // The arrow hangs above the container, scaled so that its longest side is ARROW_LENGTH.
            float[] aabb = readFloats(mCppInterface.getGravityArrowAABB(), 6);
            float longest = Math.Max(aabb[3] - aabb[0], Math.Max(aabb[4] - aabb[1], aabb[5] - aabb[2]));
            mArrowNode = mScene.CreateChild("GravityArrow");
            mArrowNode.Position = mCenter + ARROW_OFFSET;
            mArrowNode.Scale = new Vector3(1.0f, 1.0f, 1.0f) * (ARROW_LENGTH / longest);
            CustomGeometry arrow = mArrowNode.CreateComponent<CustomGeometry>();
            arrow.SetMaterial(Material.FromColor(new Color(0.2f, 0.9f, 0.2f, 1.0f)));
            defineGeometry(arrow, 0, readFloats(mCppInterface.getGravityArrowVertexBuf(), mCppInterface.getGravityArrowVertexCount() * FLOATS_PER_VERTEX), null);
        }

        /// <summary>
        /// While a drag lasts its direction wins over the tilt. The native arrow points down (-Y) and is turned
        /// to the gravity passed on.
        /// </summary>
        void passGravity(float timeStep) {
            Vector3 g = mGravityCalibration * new Vector3(GX, GY, GZ);
            if (mDragGravityTimeLeft > 0.0f) {
                mDragGravityTimeLeft -= timeStep;
                g = mDragGravity;
            }
            mCppInterface.setG(g.X, g.Y, g.Z);
            if (g.Length > 0.0f) {
                mArrowNode.Rotation = Quaternion.FromRotationTo(-Vector3.UnitY, g);
            }
        }

        void updateFluidGeometry() {
            if (mCppInterface.przygotujDoRenderowania() == 0) {
                return;
            }
            float[] vertices = readFloats(mCppInterface.dajBuforWierzcholkowZewnCieczy(), mCppInterface.dajIloscWierzcholkowZewnCieczy() * FLOATS_PER_VERTEX);
            int[] indices = new int[mCppInterface.dajIloscIndeksowTrojkatowZewnCieczy()];
            if (indices.Length > 0) {
                Marshal.Copy(mCppInterface.dajBuforIndeksowTrojkatowZewnCieczy(), indices, 0, indices.Length);
            }
            mCppInterface.daneDoRenderPrzekazane();
            defineGeometry(mFluidGeometry, 0, vertices, indices);
        }

        /// <summary>
        /// Rebuilds one geometry node per terrain, one geometry per object in it, when the engine's layout changed.
        /// </summary>
        void updateContainerGeometry() {
            if (!mCppInterface.designUpdateAvailable()) {
                return;
            }
            mContainerNode.RemoveAllChildren();
            for (int ter = 0; ter < mCppInterface.dajIloscTerenow(); ter++) {
                CustomGeometry geometry = mContainerNode.CreateChild("Terrain" + ter).CreateComponent<CustomGeometry>();
                geometry.SetMaterial(Material.FromColor(TERRAIN_COLORS[Math.Min(ter, TERRAIN_COLORS.Length - 1)]));
                for (int j = 0; j < mCppInterface.dajIloscObiektowTerenu(ter); j++) {
                    float[] vertices = new float[mCppInterface.dajIloscWierzcholkowTerenu(ter, j) * FLOATS_PER_VERTEX];
                    int[] indices = new int[mCppInterface.dajIloscIndeksowTrojkatowTerenu(ter, j)];
                    int terrain = ter, obj = j;
                    fillPinned(vertices, p => mCppInterface.wypelnijVertexBufTerenu(terrain, obj, p, FLOATS_PER_VERTEX * sizeof(float), vertices.Length / FLOATS_PER_VERTEX));
                    fillPinned(indices, p => mCppInterface.wypelnijIndexBufTerenu(terrain, obj, p, indices.Length));
                    defineGeometry(geometry, (uint) j, vertices, indices);
                }
            }
            mCppInterface.changesReflected();
        }

        static float[] readFloats(IntPtr buffer, int count) {
            float[] res = new float[count];
            if (count > 0) {
                Marshal.Copy(buffer, res, 0, count);
            }
            return res;
        }

        static void fillPinned(Array buffer, Action<IntPtr> fill) {
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try {
                fill(handle.AddrOfPinnedObject());
            }
            finally {
                handle.Free();
            }
        }

        /// <summary>
        /// Triangle list from the native layout; without indices the vertices are taken in order.
        /// </summary>
        static void defineGeometry(CustomGeometry geometry, uint index, float[] vertices, int[] indices) {
            geometry.BeginGeometry(index, PrimitiveType.TriangleList);
            int count = (indices != null) ? indices.Length : vertices.Length / FLOATS_PER_VERTEX;
            for (int i = 0; i < count; i++) {
                int v = ((indices != null) ? indices[i] : i) * FLOATS_PER_VERTEX;
                geometry.DefineVertex(new Vector3(vertices[v], vertices[v + 1], vertices[v + 2]));
                geometry.DefineNormal(new Vector3(vertices[v + 3], vertices[v + 4], vertices[v + 5]));
            }
            geometry.Commit();
        }

        /// <summary>
        /// The camera looks at the container's centre plus the look-at offset, from the default place plus the
        /// move-away offset; camera sway swings it like a pendulum around the vertical through that point.
        /// </summary>
        void updateCamera() {
            Vector3 lookAt = mCenter + mCameraLookAtOffset;
            Vector3 offset = CAMERA_DEFAULT_OFFSET + mCameraMoveAway;
            if (mCameraSwayOn) {
                float angle = CAMERA_SWAY_ANGLE * (float) Math.Sin(2.0 * Math.PI * mCameraSwayTime / CAMERA_SWAY_PERIOD);
                offset = new Quaternion(0.0f, angle, 0.0f) * offset;
            }
            mCameraNode.Position = lookAt + offset;
            mCameraNode.LookAt(lookAt);
        }

        /// <summary>
        /// Zero offsets give the default view.
        /// </summary>
        public void changeCameraDistanceAnLookAtPoint(Vector3 moveAway, Vector3 lookAt) {
            mCameraMoveAway = moveAway;
            mCameraLookAtOffset = lookAt;
            updateCamera();
        }

        public void setCameraSway(bool on) {
            mCameraSwayOn = on;
        }

        public void nextEnvironment() {
            mEnvironmentIndex = (mEnvironmentIndex + 1) % ENVIRONMENT_COLORS.Length;
            mZone.FogColor = ENVIRONMENT_COLORS[mEnvironmentIndex];
        }

        public void setLanguage(Language lang) {
            mLanguage = lang;
        }

        public void turnOffStartButtonAnimation() {
            mStartButtonAnimationOn = false;
        }

        public void pause() {
            mPaused = true;
            mCppInterface.pauseMainLoop();
        }

        public void resume() {
            mPaused = false;
            mCppInterface.resumeMainLoop();
        }

        public void goToShop() {
            if (GO_TO_SHOP != null) {
                GO_TO_SHOP.go();
            }
        }

        public void destroyMainManager() {
            mCppInterface.destroyMainManager();
        }

        /// <summary>
        /// Shows the "press back again" hint for as long as a second press quits. Called from the host's thread;
        /// the toast is made and cleared on the main thread, and a newer hint replaces an older one.
        /// </summary>
        public async Task makeExitToastAsync() {
            int toast = 0;
            InvokeOnMain(() => {
                if (mMenus == null) {
                    return;
                }
                if (mToastShown) {
                    mMenus.clearToast();
                }
                mMenus.makeToast(mLanguage == Language.English ? "Press back again\nto exit" : "Naciśnij ponownie\nwstecz, aby wyjść");
                mToastShown = true;
                toast = ++mToastCount;
            });
            await Task.Delay(EXIT_TOAST_TIME_MS);
            InvokeOnMain(() => {
                if (mToastShown && toast == mToastCount) {
                    mMenus.clearToast();
                    mToastShown = false;
                }
            });
        }

        public void dispatchClick(MouseButtonDownEventArgs args) {
            touchedAt(Input.MousePosition.X, Input.MousePosition.Y);
        }

        public void dispatchTouch(TouchBeginEventArgs args) {
            touchedAt(args.X, args.Y);
        }

        public void dispatchMouseMove(MouseMovedEventArgs args) {
            if ((args.Buttons & (int) MouseButton.Left) != 0) {
                dragged(args.X, args.Y, args.DX, args.DY);
            }
        }

        public void dispatchTouchMove(TouchMoveEventArgs args) {
            dragged(args.X, args.Y, args.DX, args.DY);
        }

        /// <summary>
        /// A touch on the gravity arrow (top middle of the screen) makes the device's present tilt count as
        /// straight down, so the demo can be held in any position.
        /// </summary>
        void touchedAt(int x, int y) {
            if (mMenus.isInMenuArea(x, y)) {
                return;
            }
            if (Math.Abs(x - Graphics.Width / 2) <= Graphics.Width / 12 && y <= Graphics.Height / 5) {
                Vector3 g = new Vector3(GX, GY, GZ);
                if (g.Length > 0.0f) {
                    mGravityCalibration = Quaternion.FromRotationTo(g, -Vector3.UnitY);
                }
                mDragGravityTimeLeft = 0.0f;
            }
        }

        /// <summary>
        /// Dragging turns the gravity for a moment to the drag's direction on the screen, as the camera sees it.
        /// </summary>
        void dragged(int x, int y, int dx, int dy) {
            if (mMenus.isInMenuArea(x, y) || (dx == 0 && dy == 0)) {
                return;
            }
            Vector3 onScreen = mCameraNode.Rotation * new Vector3(dx, -dy, 0.0f);
            mDragGravity = onScreen * (G / onScreen.Length);
            mDragGravityTimeLeft = DRAG_GRAVITY_TIME;
        }

        // Full version (layout designer and sliders):

        public void setHighlightedInfusionPower_rel(float power_rel) {
            if (mActiveObjectIndex >= 0) {
                mCppInterface.setObjectParam(mActiveObjectIndex, 0, power_rel * MAX_INFUSION_POWER);
            }
        }

        public void rotateXActiveObj() {
            if (mActiveObjectIndex >= 0) {
                mCppInterface.rotateX_object(mActiveObjectIndex, 1.0f, Vector3.UnitX);
            }
        }

        public void rotateYActiveObj() {
            if (mActiveObjectIndex >= 0) {
                mCppInterface.rotateY_object(mActiveObjectIndex, 1.0f, Vector3.UnitY);
            }
        }

        public void rotateZActiveObj() {
            if (mActiveObjectIndex >= 0) {
                mCppInterface.rotateZ_object(mActiveObjectIndex, 1.0f, Vector3.UnitZ);
            }
        }

        public void setDesignMode(bool designMode) {
            mCppInterface.setDesignMode(designMode);
        }
    }
}
