// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here): called members only.
using System;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = CreateUninitialised(type);
            if (so != null)
                Initialise(so);
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type type = SceneObjects.FindType(className, typeof(ScriptableObject));
            if (type != null)
                return CreateInstance(type);
            Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
            return null;
        }

        internal static ScriptableObject CreateUninitialised(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("Instance of " + (type == null ? "null" : type.Name) + " couldn't be created: it is not a concrete ScriptableObject.");
                return null;
            }
            try
            {
                return (ScriptableObject)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Initialise(ScriptableObject so)
        {
            MessageSet set = Lifecycle.Messages(so.GetType());
            Lifecycle.Call(so, set.Awake);
            if (!so.m_Destroyed)
                Lifecycle.Call(so, set.OnEnable);
        }
    }
}
