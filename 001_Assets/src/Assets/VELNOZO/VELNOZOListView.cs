/*
 * A scrolling list built on VELNOZOListClipper that keeps item RectTransforms in the inherited
 * ItemList and lays them end to end inside Content. Content is sized to the items' total length.
 * Items are made from ItemPrefab and added through InsertItem; the Create helpers and RemoveItem
 * can then lay out again and set the scroll position. Scrolling only sets NeedUpdateClip. The
 * OnItemClipped and OnItemRefresh overrides pass items on to the optional callbacks, and the
 * IsDirty flag makes the refresh callback run once per mark.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using LuaInterface;

namespace VELNOZO
{
    /// <summary>
    /// 性能优化的ListView
    /// </summary>    
    public class VELNOZOListView : VELNOZOListClipper, IBeginDragHandler, IEndDragHandler
    {
        [SerializeField]
        public UnityEngine.GameObject[] ItemPrefab;
        public ScrollRect ScrollRect;
        [NoToLua]
        public Scrollbar VScrollbar;
        [NoToLua]
        public float LastScrollValue = -1;
        [NoToLua]
        public float Gap = 0;
        /// <summary>
        /// List position used by CreateItemPrepend as its insertion point.
        /// </summary>
        [NoToLua]
        public int Index = 0;

        [NoToLua]
        public float LowestItemY = float.MaxValue;
        public OnItemClippedDelegate OnItemClippedCallback;
        public OnItemRefreshDelegate OnItemRefreshCallback;

        protected bool IsDrag;
        protected Coroutine EndDragCoroutine;

        public VELNOZOListView():base()
        {
        }

        /// <summary>
        /// Appends, and the item's own Index is set to -1. By default it lays out all items again
        /// and scrolls to 1.0.
        /// </summary>
        public VELNOZOListItem CreateItemAppend(int prefabIndex, float scrollPostion = 1.0f, bool reposition = true)
        {
            GameObject go = GameObject.Instantiate(ItemPrefab[prefabIndex].gameObject);
            return InsertItem(go, -1, scrollPostion, reposition);
        }

        /// <summary>
        /// Inserts at the position held in the Index field rather than always at 0.
        /// </summary>
        public VELNOZOListItem CreateItemPrepend(int prefabIndex, float scrollPostion = 1.0f, bool reposition = true)
        {
            GameObject go = GameObject.Instantiate(ItemPrefab[prefabIndex].gameObject);
            return InsertItem(go, Index, scrollPostion, reposition);
        }

        /// <summary>
        /// Appends count items without laying out or scrolling after each one (-1 skips the
        /// scroll), then optionally lays out once. A negative scrollPostion keeps the current
        /// scroll.
        /// </summary>
        public void CreateItems(int prefabIndex, int count,float scrollPostion = -1.0f,bool reposition = false)
        {
            for( int i = 0;i<count;i++)
            {
                CreateItemAppend(prefabIndex,-1.0f, false);
            }

            if(reposition)
            {
                RepositionItems();
            }            

            if(scrollPostion >= 0)
            {
                ScrollRect.verticalNormalizedPosition = scrollPostion;
            }
        }

        /// <summary>
        /// Destroys each item immediately, empties the list, shrinks Content to zero size and
        /// scrolls to 0.
        /// </summary>
        public void ClearItems()
        {
            for(int i = 0;i<ItemList.Count;i++)
            {
                GameObject.DestroyImmediate(ItemList[i].gameObject);
            }
            ItemList.Clear();

            Content.sizeDelta = Vector2.zero;
            ScrollRect.verticalNormalizedPosition = 0;
        }

        /// <summary>
        /// go must carry a VELNOZOListItem and a RectTransform. The item is marked dirty only if a
        /// refresh callback is set, so its first visible clip reaches that callback. An index below
        /// 0 appends; otherwise List.Insert is used, which throws if index is greater than Count.
        /// </summary>
        public VELNOZOListItem InsertItem(GameObject go, int index, float scrollPostion = -1.0f, bool reposition = false)
        {
            VELNOZOListItem component = go.GetComponent<VELNOZOListItem>();
            if (OnItemRefreshCallback != null)
            {
                component.IsDirty = true;
            }
            component.Index = index;
            // false keeps the prefab's local position, rotation and scale instead of its world
            // placement.
            go.transform.SetParent(Content, false);

            if (index < 0)
            {
                ItemList.Add(go.GetComponent<RectTransform>());
            }
            else
            {
                ItemList.Insert(index, go.GetComponent<RectTransform>());
            }

            if (reposition)
            {
                RepositionItems();
            }

            if(scrollPostion >= 0)
            {
                ScrollRect.verticalNormalizedPosition = scrollPostion;
            }

            return component;
        }

        public void SetScrollRectPosition(float p)
        {
            ScrollRect.verticalNormalizedPosition = p;
        }

        /// <summary>
        /// The default scrollPostion of 0 scrolls to 0 after removal; a negative value keeps the
        /// current scroll.
        /// </summary>
        public void RemoveItem(int index, float scrollPostion = 0.0f)
        {
            RectTransform rect = this.ItemList[index];
            this.ItemList.RemoveAt(index);
            GameObject.DestroyImmediate(rect.gameObject);
            this.RepositionItems();
            if (scrollPostion >= 0)
            {
                ScrollRect.verticalNormalizedPosition = scrollPostion;
            }
        }

        public GameObject GetItem(int index)
        {
            return ItemList[index].gameObject;
        }

        /// <summary>
        /// Returns the item only while its GameObject is active. If inactive it returns null, and
        /// with markDirty and a refresh callback it is flagged so the next visible clip refreshes
        /// it.
        /// </summary>
        public VELNOZOListItem GetActiveItem(int index, bool markDirty)
        {
            if (index < 0 || index >= this.ItemList.Count)
            {
                return null;
            }
            RectTransform rect = this.ItemList[index];
            if (rect.gameObject.activeSelf)
            {
                VELNOZOListItem item = rect.GetComponent<VELNOZOListItem>();
                return item;
            }
            else
            {
                if (markDirty && this.OnItemRefreshCallback != null)
                {
                    VELNOZOListItem item = rect.GetComponent<VELNOZOListItem>();
                    item.IsDirty = true;
                }

                return null;
            }
        }

        /// <summary>
        /// An out-of-range index is ignored. Unlike GetActiveItem, it marks the item whether or not
        /// a refresh callback is set.
        /// </summary>
        public void MarkItemDirty(int index)
        {
            if (index < 0 || index >= this.ItemList.Count)
            {
                return;
            }
            RectTransform rect = this.ItemList[index];
            VELNOZOListItem item = rect.GetComponent<VELNOZOListItem>();
            item.IsDirty = true;
        }

        public int GetItemCount()
        {
            return ItemList.Count;
        }

        public void RepositionItems()
        {
            if(IsVertical)
            {
                RepositionVertical();
            }
            else
            {
                RepositionHorizontal();
            }        
        }

        /// <summary>
        /// Stacks items downward from y 0, each at minus the summed heights before it. With heights
        /// 50 and 30, y is 0 and -50 and Content height is 80. Only y changes.
        /// </summary>
        void RepositionVertical()
        {
            float val = 0;
            for (int index = 0; index < ItemList.Count; ++index)
            {
                RectTransform item = ItemList[index];
                Vector2 itemPosition = item.anchoredPosition;
                itemPosition.y = val;
                item.anchoredPosition = itemPosition;
                val -= item.sizeDelta.y;
            }

            Vector2 delta = Content.sizeDelta;
            delta.y = -val;
            Content.sizeDelta = delta;

            NeedUpdateClip = true;
        }

        /// <summary>
        /// Same running sum on x. Positions go negative, so each item sits left of the one before,
        /// and Content width is the total width.
        /// </summary>
        void RepositionHorizontal()
        {
            float val = 0;
            for (int index = 0; index < ItemList.Count; ++index)
            {
                RectTransform item = ItemList[index];
                Vector2 itemPosition = item.anchoredPosition;
                itemPosition.x = val;
                item.anchoredPosition = itemPosition;
                val -= item.sizeDelta.x;
            }

            Vector2 delta = Content.sizeDelta;
            delta.x = -val;
            Content.sizeDelta = delta;

            NeedUpdateClip = true;
        }

        /// <summary>
        /// Replaces any ScrollRect set in the inspector with the one on this GameObject, which must
        /// exist, and subscribes OnScroll.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            ScrollRect = GetComponent<ScrollRect>();
            ScrollRect.onValueChanged.AddListener(OnScroll);
          
        }
        [NoToLua]
        public override void OnItemClipped(RectTransform rect, int index, bool result)
        {
            VELNOZOListItem item = rect.GetComponent<VELNOZOListItem>();
            if (result && OnItemRefreshCallback != null)
            {
                _OnItemRefresh(item, index);
            }

            if (OnItemClippedCallback != null)
            {
                OnItemClippedCallback(item, index, result);
            }
            else
            {
                rect.gameObject.SetActive(result);
            }          
        }
        [NoToLua]
        public override void OnItemRefresh(RectTransform rect, int index)
        {
            if (OnItemRefreshCallback != null)
            {
                VELNOZOListItem item = rect.GetComponent<VELNOZOListItem>();
                _OnItemRefresh(item, index);
            }            
        }

        void _OnItemRefresh(VELNOZOListItem item, int index)
        {
            // IsDirty is cleared before the callback runs, so each mark gives one call. Callers
            // check first that the callback is set.
            if (item.IsDirty)
            {
                item.IsDirty = false;
                OnItemRefreshCallback(item, index);
            }
        }

        /// <summary>
        /// Sets the flag and then calls UpdateClip at once, so clipping does not wait for another
        /// UpdateClip call.
        /// </summary>
        public void ForceUpdateClip()
        {
            NeedUpdateClip = true;
            UpdateClip();
        }
        [NoToLua]
        public void OnScroll(Vector2 position)
        {
            NeedUpdateClip = true;
        }

        [NoToLua]
        public void OnBeginDrag(PointerEventData eventData)
        {
            IsDrag = true;
        }

        [NoToLua]
        public void OnEndDrag(PointerEventData eventData)
        {
        }

        public delegate void OnItemClippedDelegate(VELNOZOListItem item, int index, bool result);
        public delegate void OnItemRefreshDelegate(VELNOZOListItem item, int index);
    }

}
