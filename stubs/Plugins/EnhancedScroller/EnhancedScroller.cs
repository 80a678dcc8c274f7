// Stand-in for EnhancedScroller's EnhancedScroller, EnhancedScrollerCellView and IEnhancedScrollerDelegate (plug-in not available here): called members only.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        [System.NonSerialized]
        public int cellIndex;
        [System.NonSerialized]
        public int dataIndex;
        [System.NonSerialized]
        public bool active;

        public virtual void RefreshCellView()
        {
        }
    }

    // Lays its cells out one after the other and keeps views only for the cells inside its viewport, recycling the others.
    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum
        {
            Vertical,
            Horizontal
        }

        public ScrollDirectionEnum scrollDirection;
        public float spacing;

        private IEnhancedScrollerDelegate _delegate;
        private readonly List<float> cellSizes = new List<float>();
        private readonly List<float> cellOffsets = new List<float>();
        private readonly List<EnhancedScrollerCellView> activeCellViews = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> recycledCellViews = new List<EnhancedScrollerCellView>();
        private Transform container;
        private float scrollPosition;
        private float totalSize;

        public IEnhancedScrollerDelegate Delegate
        {
            get { return _delegate; }
            set { _delegate = value; }
        }

        public int NumberOfCells
        {
            get { return _delegate == null ? 0 : _delegate.GetNumberOfCells(this); }
        }

        private Transform Container
        {
            get
            {
                if (container == null)
                {
                    var go = new GameObject("Container");
                    container = go.transform;
                    container.SetParent(transform, false);
                }
                return container;
            }
        }

        private float ScrollRectSize
        {
            get
            {
                RectTransform rectTransform = transform as RectTransform;
                if (rectTransform == null)
                {
                    return 0f;
                }
                Rect rect = rectTransform.rect;
                return scrollDirection == ScrollDirectionEnum.Vertical ? rect.height : rect.width;
            }
        }

        public float ScrollSize
        {
            get { return Mathf.Max(0f, totalSize - ScrollRectSize); }
        }

        /// <summary>
        /// Only this setter, JumpToDataIndex and ReloadData move the view in this stub; the
        /// EnhancedScroller component works with a ScrollRect and also scrolls as the user drags
        /// it.
        /// </summary>
        public float ScrollPosition
        {
            get { return scrollPosition; }
            set
            {
                float clamped = Mathf.Clamp(value, 0f, ScrollSize);
                if (clamped != scrollPosition)
                {
                    scrollPosition = clamped;
                    RefreshVisibleCells();
                }
            }
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            RecycleAll();
            cellSizes.Clear();
            cellOffsets.Clear();
            totalSize = 0f;
            int count = NumberOfCells;
            for (int i = 0; i < count; i++)
            {
                float size = _delegate.GetCellViewSize(this, i);
                cellOffsets.Add(totalSize);
                cellSizes.Add(size);
                totalSize += size + (i < count - 1 ? spacing : 0f);
            }
            scrollPosition = Mathf.Clamp(scrollPositionFactor * ScrollSize, 0f, ScrollSize);
            RefreshVisibleCells();
        }

        public void RefreshActiveCellViews()
        {
            for (int i = 0; i < activeCellViews.Count; i++)
            {
                activeCellViews[i].RefreshCellView();
            }
        }

        /// <summary>
        /// The jump here is immediate, unlike EnhancedScroller's JumpToDataIndex, which can also
        /// tween there and can leave the spacing out.
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f)
        {
            if (dataIndex < 0 || dataIndex >= cellOffsets.Count)
            {
                return;
            }
            float position = cellOffsets[dataIndex] + cellSizes[dataIndex] * cellOffset - ScrollRectSize * scrollerOffset;
            ScrollPosition = position;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cellView = null;
            for (int i = 0; i < recycledCellViews.Count; i++)
            {
                if (recycledCellViews[i] != null && recycledCellViews[i].cellIdentifier == cellPrefab.cellIdentifier)
                {
                    cellView = recycledCellViews[i];
                    recycledCellViews.RemoveAt(i);
                    cellView.gameObject.SetActive(true);
                    break;
                }
            }
            if (cellView == null)
            {
                GameObject go = Instantiate(cellPrefab.gameObject);
                cellView = go.GetComponent<EnhancedScrollerCellView>();
                cellView.transform.SetParent(Container, false);
                cellView.transform.localPosition = Vector3.zero;
                cellView.transform.localRotation = Quaternion.identity;
            }
            return cellView;
        }

        public EnhancedScrollerCellView GetActiveCellView(int dataIndex)
        {
            for (int i = 0; i < activeCellViews.Count; i++)
            {
                if (activeCellViews[i].dataIndex == dataIndex)
                {
                    return activeCellViews[i];
                }
            }
            return null;
        }

        private void RefreshVisibleCells()
        {
            int first;
            int last;
            VisibleRange(out first, out last);
            for (int i = activeCellViews.Count - 1; i >= 0; i--)
            {
                EnhancedScrollerCellView cellView = activeCellViews[i];
                if (cellView == null || cellView.dataIndex < first || cellView.dataIndex > last)
                {
                    activeCellViews.RemoveAt(i);
                    Recycle(cellView);
                }
            }
            for (int dataIndex = first; dataIndex <= last; dataIndex++)
            {
                if (GetActiveCellView(dataIndex) != null)
                {
                    continue;
                }
                // The cell index passed here always equals the data index, because this stub has
                // no looping; EnhancedScroller's Loop setting can make the two differ.
                EnhancedScrollerCellView cellView = _delegate.GetCellView(this, dataIndex, dataIndex);
                if (cellView == null)
                {
                    continue;
                }
                cellView.cellIndex = dataIndex;
                cellView.dataIndex = dataIndex;
                cellView.active = true;
                if (cellView.transform.parent != Container)
                {
                    cellView.transform.SetParent(Container, false);
                }
                float offset = cellOffsets[dataIndex];
                // Each cell is placed through its local position under Container, while
                // EnhancedScroller lays its cells out with a layout group and padding elements.
                cellView.transform.localPosition = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector3(0f, -offset, 0f) : new Vector3(offset, 0f, 0f);
                int at = 0;
                while (at < activeCellViews.Count && activeCellViews[at].dataIndex < dataIndex)
                {
                    at++;
                }
                activeCellViews.Insert(at, cellView);
            }
        }

        // The cells that meet the viewport; without a laid-out viewport, all of them.
        private void VisibleRange(out int first, out int last)
        {
            int count = cellOffsets.Count;
            first = 0;
            last = count - 1;
            float viewport = ScrollRectSize;
            if (count == 0 || viewport <= 0f)
            {
                return;
            }
            float end = scrollPosition + viewport;
            while (first < count - 1 && cellOffsets[first] + cellSizes[first] < scrollPosition)
            {
                first++;
            }
            last = first;
            while (last < count - 1 && cellOffsets[last + 1] <= end)
            {
                last++;
            }
        }

        private void RecycleAll()
        {
            for (int i = 0; i < activeCellViews.Count; i++)
            {
                Recycle(activeCellViews[i]);
            }
            activeCellViews.Clear();
        }

        private void Recycle(EnhancedScrollerCellView cellView)
        {
            if (cellView == null)
            {
                return;
            }
            cellView.active = false;
            cellView.gameObject.SetActive(false);
            recycledCellViews.Add(cellView);
        }
    }
}
