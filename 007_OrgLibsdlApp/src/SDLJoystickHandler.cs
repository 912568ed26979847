/*
 * Exposes the Java class org/libsdl/app/SDLJoystickHandler to managed code through JNI, in both
 * directions. Calling HandleMotionEvent or PollInputDevices from C# looks up the Java method ID
 * once, caches it in a static field and invokes the Java method on the wrapped Handle. The static
 * n_ methods are the reverse path: Java reaches them through delegates built by the handler
 * getters named in each Register attribute. They then find the managed wrapper for the Java object
 * and call its virtual method, so a managed override receives the call.
 */
using Android.Runtime;
using System;

namespace Org.Libsdl.App
{
    [global::Android.Runtime.RegisterAttribute("org/libsdl/app/SDLJoystickHandler", DoNotGenerateAcw=true)]
    public class SDLJoystickHandler : global::Java.Lang.Object
    {
        /// <summary>
        /// Passed by ref to JNIEnv.FindClass, so the class reference found on first use can be
        /// stored here and reused.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref
        {
            get
            {
                return JNIEnv.FindClass("org/libsdl/app/SDLJoystickHandler", ref java_class_handle);
            }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return typeof (SDLJoystickHandler); }
        }

        /// <summary>
        /// Used when an existing Java object must be wrapped; transfer decides whether the wrapper
        /// takes ownership of the JNI reference.
        /// </summary>
        protected SDLJoystickHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        static Delegate cb_handleMotionEvent_Landroid_view_MotionEvent_;
        static IntPtr id_handleMotionEvent_Landroid_view_MotionEvent_;

        /// <summary>
        /// The delegate is created on the first request and reused afterwards; CreateDelegate wraps
        /// n_HandleMotionEvent so Java can call it.
        /// </summary>
        static Delegate GetHandleMotionEvent_Landroid_view_MotionEvent_Handler ()
        {
            if (cb_handleMotionEvent_Landroid_view_MotionEvent_ == null)
                cb_handleMotionEvent_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_HandleMotionEvent_Landroid_view_MotionEvent_);
            return cb_handleMotionEvent_Landroid_view_MotionEvent_;
        }

        static bool n_HandleMotionEvent_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_motionEvent)
        {
            // DoNotTransfer because both references belong to the calling Java frame, so the
            // wrappers must not take ownership of them.
            global::Org.Libsdl.App.SDLJoystickHandler __this = global::Java.Lang.Object.GetObject<global::Org.Libsdl.App.SDLJoystickHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Android.Views.MotionEvent motionEvent = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_motionEvent, JniHandleOwnership.DoNotTransfer);
            return __this.HandleMotionEvent (motionEvent);
        }

        [global::Android.Runtime.RegisterAttribute ("handleMotionEvent", "(Landroid/view/MotionEvent;)Z", "GetHandleMotionEvent_Landroid_view_MotionEvent_Handler")]
        public unsafe virtual bool HandleMotionEvent (global::Android.Views.MotionEvent motionEvent)
        {
            // A zero ID means it is not resolved yet; it is looked up once and kept for later
            // calls.
            if (id_handleMotionEvent_Landroid_view_MotionEvent_ == IntPtr.Zero)
                id_handleMotionEvent_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "handleMotionEvent", "(Landroid/view/MotionEvent;)Z");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (motionEvent);
            bool __ret;
            // For exactly this type a normal virtual call is made; from a managed subclass a
            // nonvirtual call to this Java class's method is used, so a base call from an override
            // does not dispatch back into itself.
            if (GetType () == ThresholdType)
                __ret = JNIEnv.CallBooleanMethod  (Handle, id_handleMotionEvent_Landroid_view_MotionEvent_, __args);
            else
                __ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "handleMotionEvent", "(Landroid/view/MotionEvent;)Z"), __args);
            // The argument array holds only motionEvent's handle, so motionEvent must stay reachable until the Java
            // call returns.
            global::System.GC.KeepAlive (motionEvent);
            return __ret;
        }

        static Delegate cb_pollInputDevices;
        static IntPtr id_pollInputDevices;

        static Delegate GetPollInputDevicesHandler ()
        {
            if (cb_pollInputDevices == null)
                cb_pollInputDevices = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_PollInputDevices);
            return cb_pollInputDevices;
        }

        static void n_PollInputDevices (IntPtr jnienv, IntPtr native__this)
        {
            global::Org.Libsdl.App.SDLJoystickHandler __this = global::Java.Lang.Object.GetObject<global::Org.Libsdl.App.SDLJoystickHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.PollInputDevices ();
        }

        [global::Android.Runtime.RegisterAttribute ("pollInputDevices", "()V", "GetPollInputDevicesHandler")]
        public unsafe virtual void PollInputDevices ()
        {
            if (id_pollInputDevices == IntPtr.Zero)
                id_pollInputDevices = JNIEnv.GetMethodID (class_ref, "pollInputDevices", "()V");
            // Same dispatch choice as in HandleMotionEvent.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod  (Handle, id_pollInputDevices);
            else
                JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "pollInputDevices", "()V"));
        }
    }
}
