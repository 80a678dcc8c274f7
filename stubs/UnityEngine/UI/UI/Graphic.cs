// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (engine not available here): called members only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Nothing is drawn, but the mesh is built for real: OnPopulateMesh, then the mesh effects on the object,
    // when the canvases update (Canvas.ForceUpdateCanvases).
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        protected static Material s_DefaultUI = null;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private bool m_RaycastTarget = true;

        private RectTransform m_RectTransform;
        private readonly VertexHelper m_Mesh = new VertexHelper();
        private bool m_VertsDirty;
        private bool m_MaterialDirty;

        protected Graphic()
        {
            useLegacyMeshGeneration = true;
        }

        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    // Unity takes this from Canvas.GetDefaultCanvasMaterial(); this stub builds
                    // its own material from a shader lookup instead.
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                    s_DefaultUI.name = "Default UI Material";
                }
                return s_DefaultUI;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        protected bool useLegacyMeshGeneration { get; set; }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                {
                    m_RectTransform = transform as RectTransform;
                }
                return m_RectTransform;
            }
        }

        // The nearest enabled canvas at or above this object.
        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer renderer = GetComponent<CanvasRenderer>();
                if (renderer == null)
                {
                    renderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return renderer;
            }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                {
                    return;
                }
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Material materialForRendering
        {
            get { return material; }
        }

        // The graphic's place in its canvas's drawing order (the hierarchy order of the canvas's active graphics), or -1.
        public int depth
        {
            get
            {
                Canvas c = canvas;
                if (c == null || !isActiveAndEnabled)
                {
                    return -1;
                }
                int index = 0;
                return FindDepth(c.transform, c, ref index);
            }
        }

        private int FindDepth(Transform t, Canvas root, ref int index)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return -1;
            }
            if (t != root.transform && t.GetComponent<Canvas>() != null)
            {
                return -1;
            }
            Graphic g = t.GetComponent<Graphic>();
            if (g != null && g.isActiveAndEnabled)
            {
                if (g == this)
                {
                    return index;
                }
                index++;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                int found = FindDepth(t.GetChild(i), root, ref index);
                if (found >= 0)
                {
                    return found;
                }
            }
            return -1;
        }

        // Asks the raycast filters on this object and its parents (Image, CanvasGroup, Mask), as Unity does.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            Transform t = transform;
            bool ignoreParentGroups = false;
            bool continueTraversal = true;
            while (t != null)
            {
                Component[] components = t.GetComponents<Component>();
                for (int i = 0; i < components.Length; i++)
                {
                    Canvas c = components[i] as Canvas;
                    if (c != null && c.overrideSorting)
                    {
                        continueTraversal = false;
                    }
                    ICanvasRaycastFilter filter = components[i] as ICanvasRaycastFilter;
                    if (filter == null)
                    {
                        continue;
                    }
                    bool raycastValid = true;
                    CanvasGroup group = components[i] as CanvasGroup;
                    if (group != null)
                    {
                        if (!ignoreParentGroups && group.ignoreParentGroups)
                        {
                            ignoreParentGroups = true;
                            raycastValid = filter.IsRaycastLocationValid(sp, eventCamera);
                        }
                        else if (!ignoreParentGroups)
                        {
                            raycastValid = filter.IsRaycastLocationValid(sp, eventCamera);
                        }
                    }
                    else
                    {
                        raycastValid = filter.IsRaycastLocationValid(sp, eventCamera);
                    }
                    if (!raycastValid)
                    {
                        return false;
                    }
                }
                t = continueTraversal ? t.parent : null;
            }
            return true;
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// Does nothing in this stub. Unity marks the layout for rebuild here, so layout groups and
        /// content size fitters respond to the change; in this stub they are not told.
        /// </summary>
        public virtual void SetLayoutDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive())
            {
                return;
            }
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive())
            {
                return;
            }
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender)
            {
                return;
            }
            if (m_VertsDirty)
            {
                UpdateGeometry();
                m_VertsDirty = false;
            }
            if (m_MaterialDirty)
            {
                UpdateMaterial();
                m_MaterialDirty = false;
            }
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity hands the material and texture to the
        /// CanvasRenderer here.
        /// </summary>
        protected virtual void UpdateMaterial()
        {
        }

        /// <summary>
        /// useLegacyMeshGeneration is never read in this stub, while Unity chooses its mesh path by
        /// it. The result also stays in m_Mesh: Unity fills a mesh from it and sets that mesh on
        /// the CanvasRenderer. Effects are found as BaseMeshEffect components here, where Unity
        /// asks for IMeshModifier.
        /// </summary>
        protected virtual void UpdateGeometry()
        {
            m_Mesh.Clear();
            if (rectTransform == null)
            {
                return;
            }
            Rect r = rectTransform.rect;
            if (r.width < 0f || r.height < 0f)
            {
                return;
            }
            OnPopulateMesh(m_Mesh);
            Component[] components = GetComponents<Component>();
            for (int i = 0; i < components.Length; i++)
            {
                BaseMeshEffect effect = components[i] as BaseMeshEffect;
                if (effect != null)
                {
                    effect.ModifyMesh(m_Mesh);
                }
            }
        }

        // A quad over the rectangle, in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            // Uses the plain rect, where Unity uses GetPixelAdjustedRect, which snaps to pixels on
            // a pixel-perfect screen-space canvas.
            Rect r = rectTransform.rect;
            float x0 = r.x;
            float y0 = r.y;
            float x1 = r.x + r.width;
            float y1 = r.y + r.height;
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(x0, y0, 0f), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(x0, y1, 0f), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(x1, y1, 0f), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(x1, y0, 0f), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void SetNativeSize()
        {
        }

        // There is no tweening renderer: the canvas renderer takes the target at once.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
            SetAllDirty();
        }

        /// <summary>
        /// Unity also clears the CanvasRenderer and marks the layout dirty here; this stub does
        /// neither.
        /// </summary>
        protected override void OnDisable()
        {
            GraphicRegistry.UnregisterGraphicForCanvas(canvas, this);
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (gameObject.activeInHierarchy)
            {
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
