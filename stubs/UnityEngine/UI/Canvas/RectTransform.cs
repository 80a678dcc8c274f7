// Stand-in for Unity's UnityEngine.RectTransform (engine not available here): called members only.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // The rectangle follows Unity's rules: its size is the parent's size times (anchorMax - anchorMin) plus sizeDelta,
    // and the pivot sits at anchoredPosition from the anchors' reference point, which is kept in localPosition.
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public delegate void ReapplyDrivenProperties(RectTransform driven);

        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set
            {
                List<KeyValuePair<RectTransform, Vector2>> saved = SaveAnchoredPositions();
                m_AnchorMin = value;
                RestoreAnchoredPositions(saved);
            }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set
            {
                List<KeyValuePair<RectTransform, Vector2>> saved = SaveAnchoredPositions();
                m_AnchorMax = value;
                RestoreAnchoredPositions(saved);
            }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set
            {
                List<KeyValuePair<RectTransform, Vector2>> saved = SaveAnchoredPositions();
                m_Pivot = value;
                RestoreAnchoredPositions(saved);
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set
            {
                if (m_SizeDelta.x == value.x && m_SizeDelta.y == value.y)
                {
                    return;
                }
                List<KeyValuePair<RectTransform, Vector2>> saved = SaveAnchoredPositions();
                m_SizeDelta = value;
                RestoreAnchoredPositions(saved);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                Vector2 reference = AnchorReferencePoint();
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                Vector3 local = localPosition;
                Vector2 reference = AnchorReferencePoint();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, local.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 position = anchoredPosition;
                return new Vector3(position.x, position.y, localPosition.z);
            }
            set
            {
                Vector2 reference = AnchorReferencePoint();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, value.z);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 position = anchoredPosition;
                return new Vector2(position.x - m_SizeDelta.x * m_Pivot.x, position.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                Vector2 current = offsetMin;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                List<KeyValuePair<RectTransform, Vector2>> saved = SaveAnchoredPositions();
                Vector2 position = saved[0].Value;
                m_SizeDelta = new Vector2(m_SizeDelta.x - dx, m_SizeDelta.y - dy);
                saved[0] = new KeyValuePair<RectTransform, Vector2>(this, new Vector2(position.x + dx * (1f - m_Pivot.x), position.y + dy * (1f - m_Pivot.y)));
                RestoreAnchoredPositions(saved);
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 position = anchoredPosition;
                return new Vector2(position.x + m_SizeDelta.x * (1f - m_Pivot.x), position.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                Vector2 current = offsetMax;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                List<KeyValuePair<RectTransform, Vector2>> saved = SaveAnchoredPositions();
                Vector2 position = saved[0].Value;
                m_SizeDelta = new Vector2(m_SizeDelta.x + dx, m_SizeDelta.y + dy);
                saved[0] = new KeyValuePair<RectTransform, Vector2>(this, new Vector2(position.x + dx * m_Pivot.x, position.y + dy * m_Pivot.y));
                RestoreAnchoredPositions(saved);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }


        // Corners in the order bottom-left, top-left, top-right, bottom-right.
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            float x0 = r.x;
            float y0 = r.y;
            float x1 = r.x + r.width;
            float y1 = r.y + r.height;
            fourCornersArray[0] = new Vector3(x0, y0, 0f);
            fourCornersArray[1] = new Vector3(x0, y1, 0f);
            fourCornersArray[2] = new Vector3(x1, y1, 0f);
            fourCornersArray[3] = new Vector3(x1, y0, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
            }
        }

        private Vector2 ParentSize()
        {
            RectTransform parentRect = parent as RectTransform;
            if (parentRect == null)
            {
                return new Vector2(0f, 0f);
            }
            return parentRect.Size();
        }

        private Vector2 Size()
        {
            Vector2 parentSize = ParentSize();
            return new Vector2(
                parentSize.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                parentSize.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
        }

        // Where the pivot sits, in the parent's local space, when anchoredPosition is zero.
        private Vector2 AnchorReferencePoint()
        {
            RectTransform parentRect = parent as RectTransform;
            if (parentRect == null)
            {
                return new Vector2(0f, 0f);
            }
            Rect p = parentRect.rect;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
        }

        // Unity keeps anchoredPosition when a rectangle changes shape: the pivots of this rectangle and of the ones below move.
        private List<KeyValuePair<RectTransform, Vector2>> SaveAnchoredPositions()
        {
            List<KeyValuePair<RectTransform, Vector2>> saved = new List<KeyValuePair<RectTransform, Vector2>>();
            CollectAnchoredPositions(this, saved);
            return saved;
        }

        private static void CollectAnchoredPositions(RectTransform rt, List<KeyValuePair<RectTransform, Vector2>> saved)
        {
            saved.Add(new KeyValuePair<RectTransform, Vector2>(rt, rt.anchoredPosition));
            for (int i = 0; i < rt.childCount; i++)
            {
                RectTransform child = rt.GetChild(i) as RectTransform;
                if (child != null)
                {
                    CollectAnchoredPositions(child, saved);
                }
            }
        }

        private void RestoreAnchoredPositions(List<KeyValuePair<RectTransform, Vector2>> saved)
        {
            for (int i = 0; i < saved.Count; i++)
            {
                saved[i].Key.anchoredPosition = saved[i].Value;
            }
            SendDimensionsChange();
        }

        private void SendDimensionsChange()
        {
            GameObject go = gameObject;
            if (go == null)
            {
                return;
            }
            UIBehaviour[] behaviours = go.GetComponents<UIBehaviour>();
            for (int i = 0; i < behaviours.Length; i++)
            {
                behaviours[i].SendRectTransformDimensionsChange();
            }
            for (int i = 0; i < childCount; i++)
            {
                RectTransform child = GetChild(i) as RectTransform;
                if (child != null)
                {
                    child.SendDimensionsChange();
                }
            }
        }
    }
}
