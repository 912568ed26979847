// Stand-in of the Android.OS members used: the saved-state bundle, the battery (its charge and charger
// are set by the host) and the external storage folder (set by the host; a temp folder by default).
namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public enum BatteryProperty
    {
        Capacity = 4,
    }

    public class BatteryManager : Java.Lang.Object
    {
        /// <summary>
        /// The device's battery charge in percent; the host sets it.
        /// </summary>
        public static int ChargeLevel { get; set; } = 100;

        /// <summary>
        /// Whether the device is on its charger; the host sets it.
        /// </summary>
        public static bool Charging { get; set; }

        /// <summary>
        /// Like Android, a property the battery does not have gives int.MinValue.
        /// </summary>
        public int GetIntProperty(int id)
        {
            return id == (int)BatteryProperty.Capacity ? ChargeLevel : int.MinValue;
        }

        public bool IsCharging
        {
            get { return Charging; }
        }
    }

    public static class Environment
    {
        static Environment()
        {
            ExternalStorageDirectory = new Java.IO.File(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-stand-in", "sdcard"));
            System.IO.Directory.CreateDirectory(ExternalStorageDirectory.Path);
        }

        /// <summary>
        /// The folder of the shared storage; the host may set another existing folder.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory { get; set; }
    }
}
