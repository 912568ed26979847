/*
 * Hosts the fluid simulation on Android. The activity creates a full-screen surface and starts the
 * simulation application on it. It then hands that application platform services for data access,
 * battery state, opening the store page and saving text. Accelerometer readings are remapped for
 * the current display rotation and written into the application's GX, GY and GZ on each sensor
 * event. Pausing, destroying, or a quick double press of Back all lead to the same quit path,
 * which stops the engine and then ends the process.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Urho.Droid;
using Urho;
using Android.Net;
using System.IO;


namespace MetalStreamDemo.Droid
{
    [Activity(Label = "Fluid Lore 3D Free", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden, NoHistory = true, ScreenOrientation = ScreenOrientation.Landscape, Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
    public class DemoActivity : Activity, ISensorEventListener
    {
        FluidSimulationDemo mUrhoAppDynGeom = null;
        private SensorManager sensor_manager;
        private Sensor accel_sensor;

        DateTime mLastBackButtonPressingTime = DateTime.Now;
        bool mQuitting = false;

        AbsoluteUrhoSurfacePlaceholder mSurface = null;
        LinearLayout mLayout = null;
        /// <summary>
        /// Everything after the await runs only once Show has returned the application. Before
        /// that, mUrhoAppDynGeom is null and quit skips the engine shutdown. The sensor listener is
        /// registered only after the services are assigned.
        /// </summary>
        protected async override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var options = new ApplicationOptions(assetsFolder: "");
            options.LimitFps = true;
            options.ResourcePackagesPaths = new[] { "FluidLoreData.pkg" };

            var frameLayout = new FrameLayout(this);
            mSurface = new AbsoluteUrhoSurfacePlaceholder(this)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            frameLayout.AddView(mSurface);
            SetContentView(frameLayout);

            // Application Start
            var application = await mSurface.Show(typeof(FluidSimulationDemo), options);
            mUrhoAppDynGeom = application as FluidSimulationDemo;
            mUrhoAppDynGeom.Engine.MaxFps = 50;
            mUrhoAppDynGeom.Engine.MaxInactiveFps = 50;
            // These assignments run after the await resumes, so any code the application ran
            // before this point saw them unassigned.
            mUrhoAppDynGeom.dataFactory = new Data.DataFactoryDroid(this.ApplicationContext);
            mUrhoAppDynGeom.BATTERY = new DroidBatteryInfo();
            mUrhoAppDynGeom.GO_TO_SHOP = new DroidGoToShop(this);
            mUrhoAppDynGeom.FILE_SAVER = new DroidFileSaver(this);


        Urho.Application.Started+=Application_Started;

            sensor_manager = (SensorManager)GetSystemService(Context.SensorService);
            accel_sensor = sensor_manager.GetDefaultSensor(SensorType.Accelerometer);
            sensor_manager.RegisterListener(this, accel_sensor, SensorDelay.Game);
            RequestedOrientation = ScreenOrientation.Landscape;

            // Logs any unhandled engine exception and marks it handled, so it is not rethrown.
            Urho.Application.UnhandledException += (sender, e) =>
            {
                Console.WriteLine(e.Exception.ToString());
                e.Handled = true;
            };

        }

        void Application_Started()
        {
            var app = Urho.Application.HasCurrent;
        }

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        /// <summary>
        /// One row per display rotation, indexed by the rotation value 0 to 3. The first two
        /// entries are signs for the output x and y, and the last two pick which input axis feeds
        /// each.
        /// </summary>
        private int[][] mAxisSwap = {
            new int[] {  1,  -1,  0,  1 }, // ROTATION_0
            new int[] { -1,  -1,  1,  0 }, // ROTATION_90
            new int[] { -1,   1,  0,  1 }, // ROTATION_180
            new int[] {  1,   1,  1,  0 }}; // ROTATION_270

        /// <summary>
        /// Example: rotation 1 uses row {-1,-1,1,0}, so values[0] = -eventValues[1] and values[1] =
        /// -eventValues[0]. The z value is never remapped. A rotation outside 0 to 3 would index
        /// past the table and throw.
        /// </summary>
        public float[] adjustAccelOrientation(int displayRotation, IList<float> eventValues)
        {
            float[] values = new float[3];

            int[] axisSwap = mAxisSwap[displayRotation];
            values[0] = (float)axisSwap[0] * eventValues[axisSwap[2]];
            values[1] = (float)axisSwap[1] * eventValues[axisSwap[3]];
            values[2] = eventValues[2];

            return values;
        }

        public void OnSensorChanged(SensorEvent e)
        {
            if (e.Sensor.Type != SensorType.Accelerometer)
                return;
            if (mUrhoAppDynGeom != null)
            {
                // The caller then negates x, moves z into GY and the remapped y into GZ. For
                // rotation 0 this gives GX = -x, GY = -z and GZ = -y of the raw reading.
                float[] accels = adjustAccelOrientation((int)this.WindowManager.DefaultDisplay.Rotation, e.Values);
                mUrhoAppDynGeom.GX = -accels[0];
                mUrhoAppDynGeom.GY = -accels[2];
                mUrhoAppDynGeom.GZ = accels[1];

            }
        }

        protected override void OnResume()
        {
            UrhoSurface.OnResume();
            base.OnResume();


        }


        protected override void OnPause()
        {
            base.OnPause();
            // Pausing ends the app rather than suspending it: quit stops the engine and exits the
            // process, so leaving the activity never returns to a paused simulation.
            quit();
        }
        // Called when we enter low memory situation.
        // Use this event to free non-essential memory and destroy objects.
        public override void OnLowMemory()
        {
            UrhoSurface.OnLowMemory();
            base.OnLowMemory();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            quit();
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            // Key events the surface declines are dropped entirely, so the activity, including
            // OnBackPressed, only sees keys the surface lets through.
            if (!UrhoSurface.DispatchKeyEvent(e))
                return false;
            return base.DispatchKeyEvent(e);
        }

        /// <summary>
        /// Exit is awaited before the main manager is destroyed. System.Environment.Exit terminates
        /// the process, so Finish does not run after it. Before Show has returned the application
        /// there is no engine to stop, and only the process ends; a second call while the first
        /// still waits for the engine does nothing.
        /// </summary>
        async private void quit()
        {
            // The flag is set before the first await, which is what lets the later call from
            // OnDestroy see it and return.
            if (mQuitting)
                return;
            mQuitting = true;

            if (mUrhoAppDynGeom != null)
            {
                await mUrhoAppDynGeom.Exit();

                mUrhoAppDynGeom.destroyMainManager();
            }

            System.Environment.Exit(0);
            this.Finish();

        }


        void quitRequest()
        {
            // Milliseconds since the previous Back press. For the first press it is measured from
            // when the activity object was created, because the field is initialised then.
            int sinceLastPressMs = (int)(DateTime.Now - mLastBackButtonPressingTime).TotalMilliseconds;

            // Only a second press 100 to 800 ms after the last one quits. Example: presses at 0
            // and 500 ms quit. A second press at 50 ms restarts the timer and shows no toast,
            // while one at 1200 ms restarts it and shows the exit toast.
            if ((sinceLastPressMs > 100) && (sinceLastPressMs < 800))
            {
                quit();
            }
            else
            {
                // Save time of current press
                mLastBackButtonPressingTime = DateTime.Now;
                if (sinceLastPressMs > 100)
                {
                    mUrhoAppDynGeom?.makeExitToastAsync();
                }
            }
        }

        public override void OnBackPressed()
        {
            this.quitRequest();
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            UrhoSurface.OnWindowFocusChanged(hasFocus);
            base.OnWindowFocusChanged(hasFocus);
        }

    }

    public class DroidBatteryInfo: BatteryInfo
    {
        private BatteryManager mBatteryManager = null;
        /// <summary>
        /// Cleared the first time reading IsCharging throws. After that, isCharging returns false
        /// without touching the manager again.
        /// </summary>
        private bool mIsCharging_works = true;
        public DroidBatteryInfo()
            :base()
        {
            mBatteryManager = new BatteryManager();
        }

        public override int getLevel()
        {
            return mBatteryManager.GetIntProperty((int)BatteryProperty.Capacity);
        }

        public override bool isCharging()
        {
            try
            {
                return mIsCharging_works ? mBatteryManager.IsCharging : false;
                
            }
            catch 
            {
                mIsCharging_works = false;
                return false; 
            }
        }
    }

    public class DroidGoToShop : GoToShop
    {
        private Activity mActivity = null;

        public DroidGoToShop(Activity activity)
        {
            mActivity = activity;
        }

        public override void go()
        {
            Intent intent = new Intent(Intent.ActionView);
            // Opens the app's store page with a view intent, and the system picks the app that
            // handles the address.
            intent.SetData(Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=fluidlore.zalrovia.pl"));
            mActivity.StartActivity(intent);
        }

    }

    public class DroidFileSaver : FileSaver
    {
        private DemoActivity mDemoActivity = null;

        public DroidFileSaver(DemoActivity demoActivity)
        {
            mDemoActivity = demoActivity;
        }

        public override void saveString(string fileName, string str)
        {
            // Opens with append set to true, so each call adds str to the end of the file in the
            // external storage root, creating it if it does not exist.
            using (StreamWriter sw = new StreamWriter(System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, fileName), true))
            {
                sw.Write(str);
            }
        }
    }
}
