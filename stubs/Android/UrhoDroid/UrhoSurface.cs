// Stand-in of UrhoSharp's Android surface (Urho.Droid), on the engine stand-in (stubs/Urho): Show makes the
// application and launches it; the host then steps its frames (Application.RunFrame). The headless engine
// has no window, focus or memory to hand the activity's calls on to.
using System;
using System.Threading.Tasks;
using Android.Views;

namespace Urho.Droid
{
    public class AbsoluteUrhoSurfacePlaceholder : View
    {
        public AbsoluteUrhoSurfacePlaceholder(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Makes the application of type appType with the options and launches it (Start runs).
        /// </summary>
        public Task<Application> Show(Type appType, ApplicationOptions options)
        {
            var application = (Application)Activator.CreateInstance(appType, options);
            application.Launch();
            return Task.FromResult(application);
        }
    }

    public static class UrhoSurface
    {
        public static void OnResume()
        {
        }

        public static void OnLowMemory()
        {
        }

        /// <summary>
        /// The engine takes no keys here, so every key goes on to the activity (true).
        /// </summary>
        public static bool DispatchKeyEvent(KeyEvent keyEvent)
        {
            return true;
        }

        public static void OnWindowFocusChanged(bool focus)
        {
        }
    }
}
