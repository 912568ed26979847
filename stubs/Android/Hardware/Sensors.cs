// Stand-in of Android.Hardware sensors: the device has one sensor of each type asked for; the host hands
// readings to the sensor manager, which passes them to the listeners registered for that sensor.
using System.Collections.Generic;

namespace Android.Hardware
{
    public enum SensorType
    {
        Accelerometer = 1,
    }

    public enum SensorDelay
    {
        Fastest = 0,
        Game = 1,
        Ui = 2,
        Normal = 3,
    }

    public enum SensorStatus
    {
        Unreliable = 0,
        AccuracyLow = 1,
        AccuracyMedium = 2,
        AccuracyHigh = 3,
    }

    public interface ISensorEventListener
    {
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    public class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type)
        {
            Type = type;
        }

        public SensorType Type { get; }
    }

    public class SensorEvent : Java.Lang.Object
    {
        internal SensorEvent(Sensor sensor, float[] values)
        {
            Sensor = sensor;
            Values = values;
        }

        public Sensor Sensor { get; }
        public IList<float> Values { get; }
    }

    public class SensorManager : Java.Lang.Object
    {
        readonly Dictionary<SensorType, Sensor> sensors = new Dictionary<SensorType, Sensor>();
        readonly List<KeyValuePair<ISensorEventListener, Sensor>> listeners = new List<KeyValuePair<ISensorEventListener, Sensor>>();

        public Sensor GetDefaultSensor(SensorType type)
        {
            lock (sensors)
            {
                if (!sensors.ContainsKey(type))
                    sensors[type] = new Sensor(type);
                return sensors[type];
            }
        }

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rateUs)
        {
            lock (listeners)
                listeners.Add(new KeyValuePair<ISensorEventListener, Sensor>(listener, sensor));
            return true;
        }

        /// <summary>
        /// A reading of the sensor of this type, as the device would report it; for the host.
        /// </summary>
        public void RaiseSensorChanged(SensorType type, params float[] values)
        {
            Sensor sensor = GetDefaultSensor(type);
            List<KeyValuePair<ISensorEventListener, Sensor>> registered;
            lock (listeners)
                registered = listeners.FindAll(l => l.Value == sensor);
            foreach (var listener in registered)
                listener.Key.OnSensorChanged(new SensorEvent(sensor, values));
        }
    }
}
