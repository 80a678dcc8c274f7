// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine not available here): called members only.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // The normalized positions come from the content's rectangle against the viewport's, as in Unity:
    // 0 shows the content's bottom/left edge, 1 its top/right edge.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        /// <summary>
        /// Only stored: nothing in this stub moves the content by it or slows it down, whereas
        /// Unity applies and decays it each frame while inertia is on.
        /// </summary>
        private Vector2 m_Velocity;

        protected ScrollRect()
        {
        }

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public void StopMovement()
        {
            m_Velocity = new Vector2(0f, 0f);
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        private float GetNormalizedPosition(int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
            {
                return 0f;
            }
            if (contentSize <= viewSize || Mathf.Abs(contentSize - viewSize) < 1e-5f)
            {
                return viewMin > contentMin ? 1f : 0f;
            }
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
            {
                return;
            }
            float hiddenLength = contentSize - viewSize;
            float contentBoundsMinPosition = viewMin - value * hiddenLength;
            Vector3 local = m_Content.localPosition;
            float current = axis == 0 ? local.x : local.y;
            float newLocalPosition = current + contentBoundsMinPosition - contentMin;
            if (Mathf.Abs(current - newLocalPosition) > 0.01f)
            {
                if (axis == 0)
                {
                    local.x = newLocalPosition;
                    m_Velocity.x = 0f;
                }
                else
                {
                    local.y = newLocalPosition;
                    m_Velocity.y = 0f;
                }
                m_Content.localPosition = local;
                // Fires at once from inside the setter, whereas Unity raises onValueChanged later,
                // in LateUpdate, once the content has moved; setting normalizedPosition here can
                // therefore fire it twice, once per changed axis.
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        // The view's rectangle in its own space, and the content's rectangle brought into that space
        // (grown around its pivot to at least the view's size, as Unity does).
        private bool GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            viewMin = viewSize = contentMin = contentSize = 0f;
            RectTransform view = viewRect;
            if (m_Content == null || view == null)
            {
                return false;
            }
            Rect viewBounds = view.rect;
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            float min = float.MaxValue;
            float max = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = view.InverseTransformPoint(corners[i]);
                float v = axis == 0 ? p.x : p.y;
                min = Mathf.Min(min, v);
                max = Mathf.Max(max, v);
            }
            viewMin = axis == 0 ? viewBounds.x : viewBounds.y;
            viewSize = axis == 0 ? viewBounds.width : viewBounds.height;
            contentMin = min;
            contentSize = max - min;
            if (contentSize < viewSize)
            {
                float pivot = axis == 0 ? m_Content.pivot.x : m_Content.pivot.y;
                contentMin -= (viewSize - contentSize) * pivot;
                contentSize = viewSize;
            }
            return true;
        }
    }
}
