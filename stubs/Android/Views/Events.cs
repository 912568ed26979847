// Stand-in of Android.Views input events: a key event and a motion event keep what they were made with.
using Android.Runtime;

namespace Android.Views
{
    public enum Keycode
    {
        Back = 4,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }

    public enum MetaKeyStates
    {
        None = 0,
    }

    [System.Flags]
    public enum InputSourceType
    {
        ClassPointer = 0x2,
        ClassJoystick = 0x10,
        Touchscreen = 0x1002,
        Joystick = 0x1000010,
    }

    [Register("android/view/MotionEvent", DoNotGenerateAcw = true)]
    public class MotionEvent : Java.Lang.Object
    {
        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            X = x;
            Y = y;
        }

        /// <summary>
        /// A new event; like Android's, its source is the touch screen until set.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
        {
            return new MotionEvent(action, x, y) { Source = InputSourceType.Touchscreen };
        }

        public MotionEventActions Action { get; }
        public InputSourceType Source { get; set; }
        public float X { get; }
        public float Y { get; }
    }
}
