/*
 * Plays a progress bar from m_start to m_end over m_duration and re-raises the bar's finish event
 * through its own OnAnimateFinish. With m_autostart it starts once in Awake and again on each
 * later enable; m_hasautostart stops the Awake and OnEnable that run on the first activation from
 * starting it twice, and OnDisable clears it so the next enable starts the bar again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOProgressbarController : MonoBehaviour
    {
        public int m_start;
        public int m_end;
        public float m_duration;
        public VELNOZOProgressbarBase.VELNOZOProgressbarEndEvent OnAnimateFinish;
        public VELNOZOProgressbarBase m_target;
        public bool m_autostart;
        private bool m_hasautostart;

        protected virtual void Awake()
        {
            // m_target must be assigned in the inspector; finish events are forwarded only after
            // this registration.
            m_target.OnAnimateFinish.AddListener(DOAnimateFinish);

            if (m_autostart && !m_hasautostart)
            {
                m_hasautostart = true;
                StartProgress();
            }
        }

        protected void OnEnable()
        {
            if (m_autostart && !m_hasautostart)
            {
                m_hasautostart = true;
                StartProgress();
            }
        }

        protected void OnDisable()
        {
            m_hasautostart = false;
        }

        public void StartProgress()
        {
            // Delegates the animation to the target bar; calling it again restarts with the same
            // values.
            m_target.AnimateDuation(m_start, m_end, m_duration);
        }

        protected virtual void DOAnimateFinish()
        {
            // A null check, since the inspector may leave the event unassigned.
            if (OnAnimateFinish != null)
                OnAnimateFinish.Invoke();
        }
    }
}
