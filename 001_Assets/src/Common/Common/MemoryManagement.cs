/*
 * A MonoBehaviour singleton that batches garbage-collection requests. MarkNeedGC only sets a
 * static flag, and Update runs GC.Collect at most once per minGCInterval seconds of real time.
 * ReleaseAll collects at once and waits for finalizers. Instance adds the component to the
 * ManagerRoot object on first use.
 */
using UnityEngine;

namespace Common
{
    public class MemoryManagement : MonoBehaviour
    {
        static MemoryManagement s_Instance;
        static bool s_NeedGC = false;

        public float minGCInterval = 5f;
        /// <summary>
        /// Starting far in the past lets the first request run without waiting out the interval.
        /// </summary>
        float m_LastGCTime = -1000f;

        public static MemoryManagement Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = ManagerRoot.GetRoot().gameObject.AddComponent<MemoryManagement>();
                }
                return s_Instance;
            }
        }

        public static void MarkNeedGC()
        {
            s_NeedGC = true;
        }

        public void ReleaseAll()
        {
            s_NeedGC = false;
            // Resetting the timestamp keeps Update from collecting again inside the interval.
            m_LastGCTime = Time.realtimeSinceStartup;
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        void Awake()
        {
            if (s_Instance == null)
            {
                s_Instance = this;
            }
        }

        void Update()
        {
            // Uses unscaled real time. Example: interval 5 and last collection at 12.0; a mark
            // made at 14.0 is served at the first frame at or after 17.0.
            if (s_NeedGC && Time.realtimeSinceStartup - m_LastGCTime >= minGCInterval)
            {
                s_NeedGC = false;
                m_LastGCTime = Time.realtimeSinceStartup;
                System.GC.Collect();
            }
        }

        void OnDestroy()
        {
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }
}
