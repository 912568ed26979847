// Stand-in of Android.App.Activity: the lifecycle methods (the host calls them through Instrumentation),
// the content view, the window's display and the back key; nothing is drawn.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        readonly DisplayWindow windowManager = new DisplayWindow();

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        /// <summary>
        /// As on Android, the back key's release calls OnBackPressed; other keys are not handled here.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.KeyCode != Keycode.Back)
                return false;
            if (e.Action == KeyEventActions.Up)
                OnBackPressed();
            return true;
        }

        /// <summary>
        /// As on Android, back finishes the activity unless the activity does otherwise.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public View ContentView { get; private set; }

        public void SetContentView(View view)
        {
            ContentView = view;
        }

        public ScreenOrientation RequestedOrientation { get; set; }

        public IWindowManager WindowManager
        {
            get { return windowManager; }
        }

        public bool IsFinishing { get; private set; }

        public void Finish()
        {
            IsFinishing = true;
        }

        class DisplayWindow : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }

    /// <summary>
    /// What the system does to an activity; the host plays the system.
    /// </summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            activity.OnCreate(icicle);
        }

        public void CallActivityOnResume(Activity activity)
        {
            activity.OnResume();
        }

        public void CallActivityOnPause(Activity activity)
        {
            activity.OnPause();
        }

        public void CallActivityOnDestroy(Activity activity)
        {
            activity.OnDestroy();
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ActivityAttribute : System.Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }
}
