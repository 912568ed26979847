// Stand-in of the JNI layer (there is no Java VM here). Java-side classes are registered under their class
// name with their methods by name and JNI signature; handles name classes and objects, and the Call*
// methods dispatch to the registered method: virtually from the object's class, or non-virtually from the
// class given.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    /// <summary>
    /// The body of a Java method: the object it runs on and its arguments (Java-side objects).
    /// </summary>
    public delegate object JavaMethod(JavaInstance self, object[] args);

    public class JavaClass
    {
        readonly Dictionary<string, JavaMethod> methods = new Dictionary<string, JavaMethod>();

        public JavaClass(string name, string superName)
        {
            Name = name;
            SuperName = superName;
        }

        public string Name { get; }
        public string SuperName { get; }

        public JavaClass AddMethod(string name, string signature, JavaMethod body)
        {
            methods[name + signature] = body;
            return this;
        }

        internal JavaMethod Find(string nameAndSignature)
        {
            for (JavaClass c = this; c != null; c = c.SuperName == null ? null : JNIEnv.Lookup(c.SuperName))
                if (c.methods.TryGetValue(nameAndSignature, out JavaMethod body))
                    return body;
            return null;
        }
    }

    /// <summary>
    /// An object made on the Java side (JNIEnv.AllocObject).
    /// </summary>
    public class JavaInstance
    {
        public JavaInstance(JavaClass javaClass)
        {
            Class = javaClass;
        }

        public JavaClass Class { get; }
    }

    public static class JNIEnv
    {
        static readonly object sync = new object();
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static readonly Dictionary<IntPtr, object> references = new Dictionary<IntPtr, object>();
        static readonly Dictionary<string, IntPtr> methodIds = new Dictionary<string, IntPtr>();
        static readonly Dictionary<IntPtr, string> methodsById = new Dictionary<IntPtr, string>();
        static long lastHandle = 0x1000;

        static JNIEnv()
        {
            RegisterClass(new JavaClass("java/lang/Object", null));
            RegisterClass(new JavaClass("android/view/MotionEvent", "java/lang/Object"));
            RegisterClass(SDLJoystickHandlerJava.Create());
        }

        public static void RegisterClass(JavaClass javaClass)
        {
            lock (sync)
                classes[javaClass.Name] = javaClass;
        }

        internal static JavaClass Lookup(string name)
        {
            lock (sync)
                if (classes.TryGetValue(name, out JavaClass javaClass))
                    return javaClass;
            // An unregistered class throws TypeLoadException here, where JNI FindClass returns
            // null with a pending NoClassDefFoundError.
            throw new TypeLoadException("NoClassDefFoundError: " + name);
        }

        /// <summary>
        /// Handles only grow, by 8 from 0x1000, and every target stays in the table: unlike JNI,
        /// there is no DeleteLocalRef or DeleteGlobalRef, so no reference is freed or reused.
        /// </summary>
        static IntPtr newReference(object target)
        {
            lock (sync)
            {
                lastHandle += 8;
                references[(IntPtr)lastHandle] = target;
                return (IntPtr)lastHandle;
            }
        }

        static object dereference(IntPtr handle)
        {
            lock (sync)
                return handle == IntPtr.Zero ? null : references[handle];
        }

        internal static IntPtr NewObjectReference(object target)
        {
            return newReference(target);
        }

        /// <summary>
        /// Like JNI, every lookup gives a new reference to the class.
        /// </summary>
        public static IntPtr FindClass(string classname)
        {
            return newReference(Lookup(classname));
        }

        /// <summary>
        /// Looks the class up only while cachedJniClassHandle is empty and keeps the reference there.
        /// </summary>
        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = FindClass(classname);
            return cachedJniClassHandle;
        }

        public static IntPtr AllocObject(IntPtr jclass)
        {
            return newReference(new JavaInstance((JavaClass)dereference(jclass)));
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            var javaClass = (JavaClass)dereference(kls);
            // A missing method throws MissingMethodException at once, where JNI GetMethodID
            // returns null with a pending NoSuchMethodError.
            if (javaClass.Find(name + signature) == null)
                throw new MissingMethodException("NoSuchMethodError: " + javaClass.Name + "." + name + signature);
            lock (sync)
            {
                // Ids are keyed by name and signature alone, so the same method gets the same id
                // whichever class is asked; in JNI an id is looked up for a class.
                if (!methodIds.TryGetValue(name + signature, out IntPtr id))
                {
                    lastHandle += 8;
                    id = (IntPtr)lastHandle;
                    methodIds[name + signature] = id;
                    methodsById[id] = name + signature;
                }
                return id;
            }
        }

        public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return (bool)call(jobject, IntPtr.Zero, jmethod, parms);
        }

        public static unsafe bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return (bool)call(jobject, jclass, jmethod, parms);
        }

        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod)
        {
            call(jobject, IntPtr.Zero, jmethod, null);
        }

        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod)
        {
            call(jobject, jclass, jmethod, null);
        }

        /// <summary>
        /// Runs the method found from the object's own class (virtual) or from jclass (non-virtual).
        /// </summary>
        static unsafe object call(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            var self = (JavaInstance)dereference(jobject);
            string method;
            lock (sync)
                method = methodsById[jmethod];
            JavaClass from = jclass == IntPtr.Zero ? self.Class : (JavaClass)dereference(jclass);
            // Each argument is read as an object handle, so only methods taking objects can be
            // called with arguments; JNI also passes primitives in a jvalue.
            var args = new object[countParameters(method)];
            for (int i = 0; i < args.Length; i++)
                args[i] = dereference(parms[i].l);
            return from.Find(method)(self, args);
        }

        static int countParameters(string nameAndSignature)
        {
            int count = 0;
            for (int i = nameAndSignature.IndexOf('(') + 1; nameAndSignature[i] != ')'; i++, count++)
            {
                while (nameAndSignature[i] == '[')
                    i++;
                if (nameAndSignature[i] == 'L')
                    i = nameAndSignature.IndexOf(';', i);
            }
            return count;
        }
    }
}
