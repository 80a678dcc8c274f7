// Stand-in for Unity's UnityEngine.Canvas, CanvasGroup, CanvasRenderer and RenderMode (engine not available here): called members only.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        public static event WillRenderCanvases willRenderCanvases;

        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private Camera m_WorldCamera;
        private int m_SortingOrder;
        private string m_SortingLayerName = "Default";
        private bool m_OverrideSorting;
        private float m_ScaleFactor = 1f;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value ?? "Default"; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }

        // The top-most canvas among this one and its parents' (a canvas without a parent canvas is its own root).
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = ParentCanvas(transform); c != null; c = ParentCanvas(c.transform))
                {
                    root = c;
                }
                return root;
            }
        }

        public static void ForceUpdateCanvases()
        {
            if (willRenderCanvases != null)
            {
                willRenderCanvases();
            }
        }

        private static Canvas ParentCanvas(Transform from)
        {
            for (Transform t = from == null ? null : from.parent; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.enabled)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;
        private bool m_BlocksRaycasts = true;
        private bool m_IgnoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return blocksRaycasts;
        }
    }

    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = new Color(1f, 1f, 1f, 1f);
        /// <summary>
        /// Only stores the tint, which GetColor returns; unlike Unity's CanvasRenderer, nothing is
        /// drawn with it.
        /// </summary>
        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public Color GetColor()
        {
            return m_Color;
        }

        public void SetAlpha(float alpha)
        {
            m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, alpha);
        }

    }
}
