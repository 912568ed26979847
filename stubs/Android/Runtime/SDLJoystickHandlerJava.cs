// Java-side stand-in of SDL's class org.libsdl.app.SDLJoystickHandler (SDL ships it as Java code; there is
// no Java VM here). It is registered with the JNI stand-in under its class name.
using Android.Views;

namespace Android.Runtime
{
    static class SDLJoystickHandlerJava
    {
        internal static JavaClass Create()
        {
            return new JavaClass("org/libsdl/app/SDLJoystickHandler", "java/lang/Object")
                // A move of a joystick is the handler's own event; any other event is left to others.
                .AddMethod("handleMotionEvent", "(Landroid/view/MotionEvent;)Z", (self, args) =>
                {
                    var motionEvent = (MotionEvent)args[0];
                    return (motionEvent.Source & InputSourceType.ClassJoystick) != 0 && motionEvent.Action == MotionEventActions.Move;
                })
                // No input devices exist here, so there is no joystick to add or remove.
                .AddMethod("pollInputDevices", "()V", (self, args) => null);
        }
    }
}
