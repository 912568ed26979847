// Stand-in of Android.Content.Context: the app's private data folder (set by the host; a temp folder by
// default), its system services (a sensor manager) and the activities it asked to start (recorded; nothing
// is opened).
using System.Collections.Generic;
using Android.Hardware;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string SensorService = "sensor";

        readonly List<Intent> startedActivities = new List<Intent>();
        readonly SensorManager sensorManager = new SensorManager();

        /// <summary>
        /// The app's private data folder; its databases go to "databases" below it.
        /// </summary>
        public Java.IO.File DataDir { get; set; } = new Java.IO.File(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-stand-in", "data"));

        /// <summary>
        /// One context stands for the application here.
        /// </summary>
        public virtual Context ApplicationContext
        {
            get { return this; }
        }

        public IList<Intent> StartedActivities
        {
            get { return startedActivities; }
        }

        public Java.IO.File GetDatabasePath(string name)
        {
            return new Java.IO.File(System.IO.Path.Combine(DataDir.Path, "databases", name));
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return name == SensorService ? sensorManager : null;
        }

        public virtual void StartActivity(Intent intent)
        {
            startedActivities.Add(intent);
        }
    }
}
