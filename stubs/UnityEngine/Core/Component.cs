// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour (engine not available here): called members only.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject == null ? null : m_GameObject.m_Transform; }
        }

        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set
            {
                if (m_GameObject == null)
                    base.name = value;
                else
                    m_GameObject.name = value;
            }
        }

        public string tag
        {
            // A component with no GameObject reads as "Untagged" in this stub, while in Unity
            // every component sits on a GameObject.
            get { return m_GameObject == null ? "Untagged" : m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override bool IsAlive
        {
            get { return !m_Destroyed && !ReferenceEquals(m_GameObject, null); }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            m_GameObject.GetComponents(results);
        }

        public Component[] GetComponents(Type type)
        {
            return m_GameObject.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return m_GameObject.GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            m_GameObject.GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            m_GameObject.GetComponentsInChildren(includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return m_GameObject.GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return m_GameObject.GetComponentInParent(type);
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            m_GameObject.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            m_GameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            m_GameObject.BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            m_GameObject.BroadcastMessage(methodName, parameter, options);
        }

    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null)
                    Lifecycle.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled
        {
            get
            {
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null)
                    return mb.m_EnableCalled;
                return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
            }
        }
    }
}
