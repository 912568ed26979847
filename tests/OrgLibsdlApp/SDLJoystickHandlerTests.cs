/*
 * Checks that the C# binding of the Java SDL joystick handler forwards its calls to the Java
 * object. Java objects are allocated straight from a class name. Some tests first register a Java
 * class whose methods call back into C#, so a test can count calls or catch a callback loop.
 * CountingHandler serves two tests: its call count shows whether calling base re-enters the
 * override, and its JavaClass property exposes the cached class handle.
 */
using System;
using Android.Runtime;
using Android.Views;
using Org.Libsdl.App;
using Xunit;

namespace GamesGraphicsMedia.Tests.OrgLibsdlApp
{
    public class SDLJoystickHandlerTests
    {
        /// <summary>
        /// A C# subclass wrapping a Java object; its override calls base once and counts how often it runs.
        /// </summary>
        class CountingHandler : SDLJoystickHandler
        {
            /// <summary>
            /// Incremented by every run of the override; the loop test expects it to stay at 1.
            /// </summary>
            public int Calls;

            /// <summary>
            /// DoNotTransfer leaves ownership of the passed reference with the caller.
            /// </summary>
            public CountingHandler(IntPtr javaReference) : base(javaReference, JniHandleOwnership.DoNotTransfer)
            {
            }

            public IntPtr JavaClass
            {
                get { return ThresholdClass; }
            }

            public override bool HandleMotionEvent(MotionEvent p0)
            {
                Calls++;
                // Only the first run calls base. A re-entry returns false without calling base
                // again, so a loop stops after one extra pass and shows up as Calls being 2.
                return Calls == 1 && base.HandleMotionEvent(p0);
            }
        }

        static MotionEvent joystickMove()
        {
            MotionEvent move = MotionEvent.Obtain(0, 0, MotionEventActions.Move, 0.5f, -0.25f, MetaKeyStates.None);
            // The first test expects true for this event and false for the same kind of move
            // without this source set.
            move.Source = InputSourceType.Joystick;
            return move;
        }

        static IntPtr newJavaObject(string className)
        {
            // AllocObject creates the instance without running a Java constructor.
            return JNIEnv.AllocObject(JNIEnv.FindClass(className));
        }

        [Fact]
        public void HandleMotionEventAsksTheJavaSideWithThatEvent()
        {
            var handler = Java.Lang.Object.GetObject<SDLJoystickHandler>(newJavaObject("org/libsdl/app/SDLJoystickHandler"), JniHandleOwnership.DoNotTransfer);

            Assert.True(handler.HandleMotionEvent(joystickMove()));
            // Same kind of move with no source set, which the Java side is expected to reject.
            Assert.False(handler.HandleMotionEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, 1, 1, MetaKeyStates.None)));
        }

        [Fact]
        public void OverrideCallingBaseReachesTheJavaImplementationNotItselfAgain()
        {
            // Declared before registration because the registered callback captures the variable
            // and reads it only when the Java method runs.
            CountingHandler handler = null;
            // The Java class of a C# subclass calls back into the C# override, as the runtime's generated one does.
            JNIEnv.RegisterClass(new JavaClass("tests/CountingJoystickHandler", "org/libsdl/app/SDLJoystickHandler")
                .AddMethod("handleMotionEvent", "(Landroid/view/MotionEvent;)Z", (self, args) => handler.HandleMotionEvent((MotionEvent)args[0])));
            handler = new CountingHandler(newJavaObject("tests/CountingJoystickHandler"));

            // If base went through the Java override, the callback would run the C# override a
            // second time and the result would be false.
            Assert.True(handler.HandleMotionEvent(joystickMove()));
            Assert.Equal(1, handler.Calls);
        }

        [Fact]
        public void PollInputDevicesReachesTheJavaSide()
        {
            int polls = 0;
            JNIEnv.RegisterClass(new JavaClass("tests/PollCountingJoystickHandler", "org/libsdl/app/SDLJoystickHandler")
                .AddMethod("pollInputDevices", "()V", (self, args) => polls++));
            var handler = Java.Lang.Object.GetObject<SDLJoystickHandler>(newJavaObject("tests/PollCountingJoystickHandler"), JniHandleOwnership.DoNotTransfer);

            handler.PollInputDevices();

            // Exactly one count shows the C# call reached the Java method once.
            Assert.Equal(1, polls);
        }

        [Fact]
        public void ClassHandleIsLookedUpOnce()
        {
            // Each lookup of a class gives a new reference, so a second lookup would show as another handle.
            var handler = new CountingHandler(newJavaObject("org/libsdl/app/SDLJoystickHandler"));
            IntPtr first = handler.JavaClass;

            handler.HandleMotionEvent(joystickMove());

            // The handle is read before and after a call that goes to the Java side.
            Assert.Equal(first, handler.JavaClass);
        }
    }
}
