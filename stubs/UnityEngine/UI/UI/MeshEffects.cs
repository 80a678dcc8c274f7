// Stand-in for Unity's UnityEngine.UI.BaseMeshEffect, Shadow and Outline (engine not available here): called members only.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Effects modify the graphic's vertex list when the graphic rebuilds its mesh.
    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected BaseMeshEffect()
        {
        }

        protected Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }

        protected override void OnDisable()
        {
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
            base.OnDisable();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        private const float kMaxEffectDistance = 600f;

        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        protected Shadow()
        {
        }

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null)
                {
                    graphic.SetVerticesDirty();
                }
            }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                m_EffectDistance = new Vector2(
                    Mathf.Clamp(value.x, -kMaxEffectDistance, kMaxEffectDistance),
                    Mathf.Clamp(value.y, -kMaxEffectDistance, kMaxEffectDistance));
                if (graphic != null)
                {
                    graphic.SetVerticesDirty();
                }
            }
        }

        // Copies the vertices in [start, end) to the end of the list, offset and tinted; the originals stay on top.
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);
                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                Color32 newColor = color;
                if (m_UseGraphicAlpha)
                {
                    newColor.a = (byte)(newColor.a * verts[i].color.a / 255);
                }
                vt.color = newColor;
                verts[i] = vt;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            List<UIVertex> output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            ApplyShadow(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }
    }

    public class Outline : Shadow
    {
        protected Outline()
        {
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            int count = verts.Count;
            int start = 0;
            int end = count;
            ApplyShadow(verts, effectColor, start, end, effectDistance.x, effectDistance.y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, end, effectDistance.x, -effectDistance.y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, end, -effectDistance.x, effectDistance.y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, end, -effectDistance.x, -effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
