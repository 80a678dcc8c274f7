// Stand-in for Unity's UnityEngine.Object (engine not available here): called members only.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        private static int s_NextInstanceID;
        private static ConditionalWeakTable<Object, object> s_Live = new ConditionalWeakTable<Object, object>();

        [NonSerialized] private int m_InstanceID;
        [NonSerialized] private string m_Name;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_DestroyQueued;
        private HideFlags m_HideFlags;

        public Object()
        {
            Register();
        }

        internal void Register()
        {
            s_Live.AddOrUpdate(this, null);
        }

        internal void Unregister()
        {
            s_Live.Remove(this);
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        internal void ResetIdentity()
        {
            m_InstanceID = 0;
            m_Destroyed = false;
            m_DestroyQueued = false;
            Register();
        }

        internal static IEnumerable<Object> LiveObjects()
        {
            var result = new List<Object>();
            foreach (KeyValuePair<Object, object> pair in (IEnumerable<KeyValuePair<Object, object>>)s_Live)
                result.Add(pair.Key);
            return result;
        }

        internal static void ResetRegistry()
        {
            s_Live = new ConditionalWeakTable<Object, object>();
        }

        public virtual string name
        {
            // A destroyed object still returns its stored name here, whereas Unity throws a
            // MissingReferenceException on access.
            get { return m_Name ?? string.Empty; }
            set { m_Name = value; }
        }

        public HideFlags hideFlags
        {
            get { return m_HideFlags; }
            set { m_HideFlags = value; }
        }

        /// <summary>
        /// The id is handed out on first call by counting up from 1, so it depends on call order,
        /// whereas Unity fixes an object's id when the object is created.
        /// </summary>
        public int GetInstanceID()
        {
            if (m_InstanceID == 0)
                m_InstanceID = ++s_NextInstanceID;
            return m_InstanceID;
        }

        internal virtual bool IsAlive
        {
            get { return !m_Destroyed; }
        }

        public override string ToString()
        {
            if (!IsAlive)
                return "null";
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && other != null)
                return false;
            return CompareObjects(this, o);
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        private static bool CompareObjects(Object lhs, Object rhs)
        {
            bool lhsNull = ReferenceEquals(lhs, null) || !lhs.IsAlive;
            bool rhsNull = ReferenceEquals(rhs, null) || !rhs.IsAlive;
            if (lhsNull && rhsNull)
                return true;
            if (lhsNull || rhsNull)
                return false;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !CompareObjects(exists, null);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, true, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Instantiate(original, parent, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
                return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Lifecycle.QueueDestroy(obj, t);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyObject(Object obj, float t)
        {
            Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored and every object is destroyed at once, whereas Unity
        /// refuses to destroy an asset unless the flag is true and logs an error.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
                return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Lifecycle.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null))
            {
                Component c = target as Component;
                if (!ReferenceEquals(c, null))
                    go = c.gameObject;
            }
            if (ReferenceEquals(go, null) || go.m_Destroyed || go.SceneHandle == 0)
                return;
            Transform root = go.transform.root;
            if (root != go.transform)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            root.gameObject.m_Scene = UnityEngine.SceneManagement.SceneManager.DontDestroyOnLoadHandle;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Lifecycle.FindObjects(type, false);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++)
                result[i] = (T)found[i];
            return result;
        }
    }
}
