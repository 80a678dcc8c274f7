// Stand-in for Unity's UnityEngine.GameObject (engine not available here): called members only.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal int m_Scene;
        [NonSerialized] private string m_Tag = "Untagged";
        [NonSerialized] private int m_Layer;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, SceneManager.ActiveHandle)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, SceneManager.ActiveHandle)
        {
            if (components != null)
            {
                foreach (Type type in components)
                    AddComponent(type);
            }
        }

        internal GameObject(string name, int scene)
        {
            this.name = name;
            m_Scene = scene;
            var t = new Transform();
            t.m_GameObject = this;
            m_Transform = t;
            m_Components.Add(t);
            Lifecycle.RegisterGameObject(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any non-empty string is kept as the tag in this stub; Unity rejects a tag that is
            // not defined in the Tag Manager with an error.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
            // error for any other value.
            set { m_Layer = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                    return false;
                Transform parent = m_Transform.m_Parent;
                if (parent != null)
                    return parent.m_GameObject.activeInHierarchy;
                return m_Scene != 0;
            }
        }

        public Scene scene
        {
            get
            {
                Transform root = m_Transform.root;
                return SceneManager.SceneFromHandle(root.m_GameObject.m_Scene);
            }
        }

        internal int SceneHandle
        {
            get { return m_Transform.root.m_GameObject.m_Scene; }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
                return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now)
                Lifecycle.Activate(this);
            else if (was && !now)
                Lifecycle.Deactivate(this);
        }

        /// <summary>
        /// Compares the strings only, so an undefined tag just gives false here, unlike Unity,
        /// which also logs an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    go.AddComponent<CapsuleCollider>();
                    break;
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                default:
                    go.AddComponent<MeshCollider>();
                    break;
            }
            return go;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Lifecycle.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            if (type == null)
                return null;
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                Type t = c.GetType();
                if (!c.m_Destroyed && (t.Name == type || t.FullName == type))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            CollectComponents(typeof(T), results);
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            CollectComponents(type, list);
            return list.ToArray();
        }

        internal void CollectComponents<T>(Type type, List<T> results)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    results.Add((T)(object)c);
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            Component own = GetComponent(type);
            if (own != null)
                return own;
            foreach (Transform child in m_Transform.m_Children)
            {
                Component found = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                    return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(typeof(T), includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            CollectComponents(type, results);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.m_GameObject.CollectInChildren(type, includeInactive, results);
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                    continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Lifecycle.SendMessageTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        private bool Broadcast(string methodName, object parameter)
        {
            if (!activeInHierarchy)
                return false;
            bool received = Lifecycle.SendMessageTo(this, methodName, parameter);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                received |= child.m_GameObject.Broadcast(methodName, parameter);
            return received;
        }

        public static GameObject Find(string name)
        {
            return Lifecycle.FindGameObject(name);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws; inactive
        /// objects are skipped, as in Unity.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Lifecycle.SceneGameObjects())
            {
                if (go.activeInHierarchy && go.m_Tag == tag)
                    return go;
            }
            return null;
        }

    }
}
