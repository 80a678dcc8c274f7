using UnityEngine;

namespace UnityCommon
{
    // A MonoBehaviour that lives once in the whole application and is shared by every scene.
    // The first component of the type that wakes up becomes the instance (for example one added to
    // the manager root); when nobody added one, Instance creates its own GameObject, kept across scene loads.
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
