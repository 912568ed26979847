// Stand-in of Java.Lang.Object (Mono.Android is not available here): the managed peer of a Java-side
// object of the JNI stand-in (Runtime/JNIEnv.cs), known there by its handle.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        static readonly Dictionary<IntPtr, Object> peers = new Dictionary<IntPtr, Object>();
        static IntPtr objectClass;

        IntPtr handle;

        /// <summary>
        /// An object made on the managed side is its own Java-side object; it gets its handle when first asked.
        /// </summary>
        public Object()
        {
        }

        /// <summary>
        /// Wraps the Java-side object that javaReference names.
        /// </summary>
        protected Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
            handle = javaReference;
            register(this);
        }

        public IntPtr Handle
        {
            get
            {
                lock (peers)
                    if (handle == IntPtr.Zero)
                    {
                        handle = JNIEnv.NewObjectReference(this);
                        register(this);
                    }
                return handle;
            }
        }

        protected virtual IntPtr ThresholdClass
        {
            get { return JNIEnv.FindClass("java/lang/Object", ref objectClass); }
        }

        protected virtual Type ThresholdType
        {
            get { return typeof(Object); }
        }

        static void register(Object peer)
        {
            lock (peers)
                peers[peer.handle] = peer;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        /// <summary>
        /// The peer already made for the handle, else a new one of T made by its (IntPtr, JniHandleOwnership)
        /// constructor.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (peers)
                if (peers.TryGetValue(handle, out Object peer) && peer is T known)
                    return known;
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { handle, transfer }, null);
        }
    }
}
