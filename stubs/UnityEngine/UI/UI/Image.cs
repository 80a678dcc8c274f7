// Stand-in for Unity's UnityEngine.UI.Image and RawImage (engine not available here): called members only.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private int m_FillOrigin;
        private Sprite m_OverrideSprite;

        protected Image()
        {
            useLegacyMeshGeneration = false;
        }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                {
                    return;
                }
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set
            {
                if (m_OverrideSprite == value)
                {
                    return;
                }
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value)
                {
                    return;
                }
                m_Type = value;
                SetVerticesDirty();
            }
        }


        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (m_FillAmount == clamped)
                {
                    return;
                }
                m_FillAmount = clamped;
                SetVerticesDirty();
            }
        }

        private int m_ShownTenths = -1;
        private Sprite m_ShownSprite;

        /// <summary>
        /// Unity's Image has no such reporting. This stub passes StandIn.Engine.Drawn the fill in
        /// tenths, only for a Filled image and only when the tenths change. For example, a
        /// fillAmount of 0.34 rounds to 3 and is reported as "30%". It also passes the name of a
        /// newly shown sprite.
        /// </summary>
        protected override void UpdateGeometry()
        {
            base.UpdateGeometry();
            int tenths = Mathf.RoundToInt(m_FillAmount * 10f);
            if (m_Type == Type.Filled && tenths != m_ShownTenths && StandIn.Engine.Drawn != null)
            {
                StandIn.Engine.Drawn(tenths * 10 + "%", this);
            }
            m_ShownTenths = tenths;
            Sprite shown = overrideSprite;
            if (shown != null && shown != m_ShownSprite && StandIn.Engine.Drawn != null)
            {
                StandIn.Engine.Drawn("icon " + shown.name, this);
            }
            m_ShownSprite = shown;
        }

        // The sprite's size in pixels becomes the rectangle's size (anchors collapse onto anchorMin, as in Unity).
        public override void SetNativeSize()
        {
            // Uses the sprite's pixel size as it is, while Unity divides by the sprite's
            // pixels-per-unit over the canvas's reference pixels-per-unit. For example, a 64-pixel
            // sprite at 200 on a canvas with a reference of 100 becomes 64 here but 32 in Unity.
            Sprite s = overrideSprite;
            if (s == null || rectTransform == null)
            {
                return;
            }
            Rect spriteRect = s.rect;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(spriteRect.width, spriteRect.height);
            SetAllDirty();
        }

        /// <summary>
        /// Always true here. Unity gives the same only while alphaHitTestMinimumThreshold is at its
        /// default of 0.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return true;
        }

        // A quad over the rectangle; a horizontal or vertical fill keeps only the filled part.
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (overrideSprite == null)
            {
                base.OnPopulateMesh(toFill);
                return;
            }
            Rect r = rectTransform.rect;
            float x0 = r.x;
            float y0 = r.y;
            float x1 = r.x + r.width;
            float y1 = r.y + r.height;
            float u0 = 0f;
            float v0 = 0f;
            float u1 = 1f;
            float v1 = 1f;
            toFill.Clear();
            if (m_Type == Type.Filled && m_FillAmount < 0.001f)
            {
                return;
            }
            if (m_Type == Type.Filled && m_FillMethod == FillMethod.Horizontal)
            {
                float w = (x1 - x0) * m_FillAmount;
                if (m_FillOrigin == 1)
                {
                    x0 = x1 - w;
                    u0 = 1f - m_FillAmount;
                }
                else
                {
                    x1 = x0 + w;
                    u1 = m_FillAmount;
                }
            }
            else if (m_Type == Type.Filled && m_FillMethod == FillMethod.Vertical)
            {
                float h = (y1 - y0) * m_FillAmount;
                if (m_FillOrigin == 1)
                {
                    y0 = y1 - h;
                    v0 = 1f - m_FillAmount;
                }
                else
                {
                    y1 = y0 + h;
                    v1 = m_FillAmount;
                }
            }
            Color32 color32 = color;
            toFill.AddVert(new Vector3(x0, y0, 0f), color32, new Vector2(u0, v0));
            toFill.AddVert(new Vector3(x0, y1, 0f), color32, new Vector2(u0, v1));
            toFill.AddVert(new Vector3(x1, y1, 0f), color32, new Vector2(u1, v1));
            toFill.AddVert(new Vector3(x1, y0, 0f), color32, new Vector2(u1, v0));
            toFill.AddTriangle(0, 1, 2);
            toFill.AddTriangle(2, 3, 0);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        protected RawImage()
        {
            useLegacyMeshGeneration = false;
        }

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                {
                    return;
                }
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set
            {
                if (m_UVRect == value)
                {
                    return;
                }
                m_UVRect = value;
                SetVerticesDirty();
            }
        }

        public override void SetNativeSize()
        {
            Texture tex = texture;
            if (tex == null || rectTransform == null)
            {
                return;
            }
            int w = (int)System.Math.Round(tex.width * uvRect.width);
            int h = (int)System.Math.Round(tex.height * uvRect.height);
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(w, h);
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Rect uv = m_UVRect;
            float x0 = r.x;
            float y0 = r.y;
            float x1 = r.x + r.width;
            float y1 = r.y + r.height;
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(x0, y0, 0f), color32, new Vector2(uv.x, uv.y));
            vh.AddVert(new Vector3(x0, y1, 0f), color32, new Vector2(uv.x, uv.y + uv.height));
            vh.AddVert(new Vector3(x1, y1, 0f), color32, new Vector2(uv.x + uv.width, uv.y + uv.height));
            vh.AddVert(new Vector3(x1, y0, 0f), color32, new Vector2(uv.x + uv.width, uv.y));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }
}
