// Stand-in of the Android window manager and display: the display's rotation is set by the host.
namespace Android.Views
{
    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// How the device is turned from its natural orientation; the host sets it.
        /// </summary>
        public SurfaceOrientation Rotation { get; set; }
    }
}
