/*
 * Fires m_onTimeout every m_time_inteval seconds of scaled frame time, stopping after m_count_max
 * firings. StartTimeout resets the counters and arms the timer. With m_autostart set, Awake or
 * OnEnable arms it once per enable, and OnDisable clears that guard so re-enabling restarts it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

namespace VELNOZO
{
    public class VELNOZOTimeoutController : MonoBehaviour
    {
        [Serializable]
        public class OnTimeout : UnityEvent
        {
        }

        public bool m_autostart;
        protected float m_time_pass;
        public float m_time_inteval;
        public int m_count_max;
        protected int m_count;

        public OnTimeout m_onTimeout;

        /// <summary>
        /// Starts true so Update stays idle until StartTimeout runs.
        /// </summary>
        protected bool m_finished = true;

        protected bool m_hasautostart;    

        protected virtual void Awake()
        {
            if (m_autostart && !m_hasautostart)
            {
                m_hasautostart = true;
                StartTimeout();
            }
        }

        protected void OnEnable()
        {
            if (m_autostart && !m_hasautostart)
            {
                m_hasautostart = true;
                StartTimeout();
            }
        }

        protected void OnDisalbe()
        {
            m_hasautostart = false;
        }

        protected void OnDisable()
        {
            OnDisalbe();
        }

        protected void Update()
        {
            if (m_finished)
                return;

            m_time_pass += Time.deltaTime;
            if (m_time_pass >= m_time_inteval)
            {
                // Reset to zero rather than reduced by the interval, so time overshooting the
                // interval is dropped.
                m_time_pass = 0;

                // The exact-equality test means a max of zero or below never finishes and fires
                // forever, while a max of 3 fires three times. Finished is set before Invoke, so a
                // listener calling StartTimeout re-arms the timer.
                if (++m_count == m_count_max)
                    m_finished = true;
		
                m_onTimeout.Invoke();
            }
        }

        public void StartTimeout()
        {
            m_finished = false;
            m_time_pass = 0;
            m_count = 0;
        }
    }
}
