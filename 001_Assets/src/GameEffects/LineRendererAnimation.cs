/*
 * Keeps a LineRenderer's first and last points on a source and destination, and hides the line
 * while the two are too close. Awake fixes the point count. OnUpdate writes both ends, stores
 * their direction in m_dir, then calls the virtual SetPositions so subclasses can place the inner
 * points.
 */
using UnityEngine;

namespace GameEffects
{
    public class LineRendererAnimation : MonoBehaviour 
    {
        [SerializeField]
        public LineRenderer m_LineRenderer;
        public float m_minDistance = 1;

        protected Vector3[] m_LinePositions;
        protected Vector3 m_dir;

        protected bool m_isVisible = true;

        protected void Awake()
        {
            if (m_LineRenderer == null)
            {
                m_LineRenderer = GetComponent<LineRenderer>();
            }

            // The array length is the renderer's positionCount at Awake, so index 0 and Length - 1
            // are always the two ends.
            m_LinePositions = new Vector3[m_LineRenderer.positionCount];
            m_LineRenderer.GetPositions(m_LinePositions);
        }

        protected virtual void SetPositions()
        {
            m_LineRenderer.SetPositions(m_LinePositions);
        }

        /// <summary>
        /// Writes the renderer directly instead of calling the virtual SetPositions, so inner
        /// points keep their Awake values.
        /// </summary>
        public void OnStart(Vector3 src, Vector3 dst)
        {
            m_LinePositions[0] = src;
            m_LinePositions[m_LinePositions.Length - 1] = dst;
            m_LineRenderer.SetPositions(m_LinePositions);
        }

        public void OnUpdate(Vector3 src, Vector3 dst)
        {
            m_dir = dst - src;
            // With m_minDistance 1, ends 0.5 apart hide the line and return early; the enabled
            // flag is only written when visibility changes.
            if (m_dir.magnitude < m_minDistance)
            {
                if (m_isVisible)
                {
                    m_isVisible = false;
                    m_LineRenderer.enabled = false;
                }
                return;
            }

            if (!m_isVisible)
            {
                m_isVisible = true;
                m_LineRenderer.enabled = true;
            }

            m_LinePositions[0] = src;
            m_LinePositions[m_LinePositions.Length - 1] = dst;
            SetPositions();
        }

        public void Wakeup()
        {
            GetComponentInParent<EffectMoveLineRenderer>().OnLineRendererAnimationReady(this);
        }
    }
}
