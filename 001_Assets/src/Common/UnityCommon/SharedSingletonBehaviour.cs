/*
 * A generic base that gives each MonoBehaviour type T one shared instance. Instance returns the
 * registered component, or creates a GameObject that persists across scene loads and adds T to it.
 * Awake registers the first instance and warns about later ones, which stay alive but are never
 * returned. OnDestroy clears the registration, so the next access creates a fresh object.
 */
using UnityEngine;

namespace UnityCommon
{
    public class SharedSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    T component = go.AddComponent<T>();
                    // AddComponent runs Awake, which normally registers the component already;
                    // this check keeps that registration.
                    if (s_Instance == null)
                    {
                        s_Instance = component;
                    }
                }
                return s_Instance;
            }
        }

        protected virtual void Awake()
        {
            if (s_Instance == null)
            {
                s_Instance = this as T;
            }
            else if (s_Instance != this)
            {
                Debug.LogWarningFormat("SharedSingletonBehaviour<{0}>: a second instance on {1}, the first one stays in use", typeof(T).Name, name);
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }
}
