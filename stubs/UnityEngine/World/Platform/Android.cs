// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJavaRunnable) off Android (engine not available here): called members only.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        /// <summary>
        /// No Java code is reached here, so the generic calls and field reads give default(T), zero
        /// or null. On Android, Unity would call into the Java object.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) : this(new AndroidJavaClass(javaInterface))
        {
        }

        public AndroidJavaProxy(AndroidJavaClass javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        /// <summary>
        /// Returns null without looking for a C# method of that name, whereas Unity's default proxy
        /// dispatches the call to such a method by reflection.
        /// </summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            return null;
        }

        public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs)
        {
            return null;
        }
    }
}
