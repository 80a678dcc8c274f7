/*
 * Reference counting with an optional deferred release. Retain counts up. Release counts down and
 * calls DeleteSelf when the count reaches zero; a Release at zero is only logged. AutoRelease
 * queues one Release in AutoReleasePool, which creates its persistent GameObject on first use and
 * drains the queue every LateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class RefObject : IRef
    {
        /// <summary>
        /// A new object starts at zero, so a Release before any Retain only logs a warning.
        /// </summary>
        protected int m_ReferencedCount = 0;

        public int ReferencedCount
        {
            get { return m_ReferencedCount; }
        }

        public void Retain()
        {
            ++m_ReferencedCount;
        }

        public void Release()
        {
            if (m_ReferencedCount <= 0)
            {
                Debug.LogWarningFormat("{0} released more often than retained", GetType().Name);
                return;
            }
            --m_ReferencedCount;
            if (m_ReferencedCount == 0)
            {
                DeleteSelf();
            }
        }

        /// <summary>
        /// Each call queues one Release, so calling it twice releases twice at the next drain.
        /// </summary>
        public void AutoRelease()
        {
            AutoReleasePool.Add(this);
        }

        /// <summary>
        /// Hook for subclasses, run each time the count falls from 1 to 0.
        /// </summary>
        protected virtual void DeleteSelf()
        {
        }
    }

    public class AutoReleasePool : MonoBehaviour
    {
        static AutoReleasePool s_Instance;
        static readonly List<RefObject> s_Pending = new List<RefObject>();

        public static void Add(RefObject obj)
        {
            s_Pending.Add(obj);
            if (s_Instance == null)
            {
                GameObject go = new GameObject("AutoReleasePool");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<AutoReleasePool>();
            }
        }

        public static void Drain()
        {
            // The loop repeats because releasing can queue further objects; those are drained in
            // the same call. Working on a snapshot keeps the list unchanged while it is being
            // walked.
            while (s_Pending.Count > 0)
            {
                RefObject[] pending = s_Pending.ToArray();
                s_Pending.Clear();
                for (int i = 0; i < pending.Length; ++i)
                {
                    pending[i].Release();
                }
            }
        }

        void LateUpdate()
        {
            Drain();
        }

        void OnDestroy()
        {
            if (s_Instance == this)
            {
                s_Instance = null;
                // Objects still pending when the pool is destroyed are dropped without being
                // released.
                s_Pending.Clear();
            }
        }
    }
}
