/*
 * Base widget for an item or skill slot. It holds the item id, series and index, and fills the
 * icon, count, quality and prefix images. It passes pointer down, up and click to delegates set
 * from outside, along with the click count, the item id and the slot itself. Icons load through
 * spriteLoader, which this class does not declare. ClearItem sets the slot back to empty, and
 * InstantiatePrefab replaces extra child objects placed next to the icon.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using AdvancedInspector;
using Assets.Scripts.Data;
using UnityEngine.EventSystems;
using LuaInterface;
namespace VELNOZO
{
    public class VELNOZOSlotItemBase : VELNOZOWidgetBase, IPointerUpHandler, IPointerDownHandler,IPointerClickHandler
    {	
		[DescriptorAttribute(Name="1=道具,2=技能，用于检索SlotPrefabCollection")]
		[LuaInterface.NoToLua]
        public int slottype;

        /// <summary>
        /// These runtime values are not saved with the prefab. -1 means empty, and ClearItem sets
        /// itemId and series back to it.
        /// </summary>
        [NonSerialized]
        public int itemId = -1;

        [NonSerialized]
        public long series = -1;

        [NonSerialized]
        public int index = -1;

        [NonSerialized]
        public int type = -1;

        [LuaInterface.NoToLua]
        [Inspect, Group("components")]
        public GameObject icon;

		[LuaInterface.NoToLua]
        [Inspect, Group("components")]
        public GameObject txtCount;

        [LuaInterface.NoToLua]
        [Inspect, Group("components")]
        public GameObject txtIndex;

        [LuaInterface.NoToLua]
        [Inspect, Group("components")]
        public GameObject qualityIcon;

		[LuaInterface.NoToLua]
        [Inspect, Group("components")]
        public GameObject prefixIcon;
      
        [LuaInterface.NoToLua]
        [Inspect, Group("components")]
        public ImageEx[] grayComponents;
        
		[LuaInterface.NoToLua]
        [Inspect, Group("components")]
        public GameObject selectedIcon;

        private bool isRegistedCallBack;

        /// <summary>
        /// Each event holds one delegate: setting one replaces the last, and null turns that event
        /// off.
        /// </summary>
        protected OnPointerEventDelegate ePointerDownDelegate;

        protected OnPointerEventDelegate ePointerUpDelegate;

        protected OnPointerEventDelegate ePointerClickDelegate;

        public void SetItemID(int id)
        {
            this.itemId = id;
        }

        public int GetItemID()
        {
            return this.itemId;
        }

        public void SetSeries(long series)
        {
            this.series = series;
        }

        /// <summary>
        /// Also writes the index into txtIndex, if that is assigned.
        /// </summary>
        public void SetIdex(int index)
        {
            this.index = index;
            SetIndexText(index.ToString());
        }

        public void SetIndexText(string text)
        {
            if (txtIndex != null)
            {
                var t = txtIndex.GetComponent<Text>();
                if (t != null)
                {
                    t.text = text;
                }
            }
        }

        public int GetIdex()
        {
            return this.index;
        }
                 
        public void SetIconActive(bool b)
        {
            this.icon.SetActive(b);
        }

		[LuaInterface.NoToLua]
		public void SetQualityIcon(string assetbundleName,string imageName){}
        
        public void SetIconNativeSize()
        {
            var image = icon.GetComponent<Image>();
            if (image != null)
            {
                image.SetNativeSize();
            }
        }

		/// <summary>
		/// A null or empty name hides the icon and clears overrideSprite, so an old sprite can't
		/// reappear when the icon is shown again.
		/// </summary>
		public void SetIcon(string iconName)
		{		
			if (iconName==null||iconName==string.Empty) 
			{
				SetIconActive(false);				
				icon.GetComponent<Image>().overrideSprite = null;		
				return;
			}

			icon.SetActive(true);
            this.spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName);
		}    

		[LuaInterface.NoToLua]
		public void SetIconNoQuality(string iconName)
		{}	

        /// <summary>
        /// Looks up the icon name from the item id. The icon is shown first and hidden again if no
        /// name is found. Unlike the string overload, this one does not check for an empty name.
        /// </summary>
        public void SetIcon(int id)
        {
            var iconName = GameState.ItemsModel.GetItemIconName(id);
			SetIconActive(true);
			
			if (iconName == null) 
			{
				SetIconActive(false);
				return;
			}
            this.spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName);
        }
				
        public void SetItemCountColor(Color c)
        {
            this.txtCount.GetComponent<Text>().color = c;
        }
       
        public void SetClickDownEvent(OnPointerEventDelegate e)
        {
            ePointerDownDelegate = e;
        }

        public void SetClickUpEvent(OnPointerEventDelegate e)
        {
            ePointerUpDelegate = e;
        }

        public void SetClickEvent(OnPointerEventDelegate e)
        {
            ePointerClickDelegate = e;
        }

        /// <summary>
        /// The casts pick the string overloads, where null hides the count text and the icon.
        /// Quality -1 and prefix -1 hide those images, and index is left as it is.
        /// </summary>
        public virtual void ClearItem()
        {
			
            SetSeries(-1);
            SetItemCount((string)null);
            SetItemID(-1);
            SetIcon((string)null);
            SetIconQuality(-1);
            SetIconPrefix(-1);
			
        }
		
		[LuaInterface.NoToLua]
		virtual public void OnPointerDown(PointerEventData eventData)
		{
			if (ePointerDownDelegate!=null)
			{
				// Passing clickCount lets the delegate tell a single click from a double click.
				ePointerDownDelegate(eventData.clickCount,this.itemId,this);
			}
		}
		
		[LuaInterface.NoToLua]
		virtual public void OnPointerUp(PointerEventData eventData)
		{
			if (ePointerUpDelegate!=null)
			{
				ePointerUpDelegate(eventData.clickCount,this.itemId,this);
			}
		}
				
		[LuaInterface.NoToLua]
		virtual public void OnPointerClick(PointerEventData eventData)
		{
			if (ePointerClickDelegate != null)
			{
				ePointerClickDelegate(eventData.clickCount, this.itemId, this);
			}
		}

		public void SetQualityIcon(int id)
		{}

        /// <summary>
        /// Counts of 1 or less hide the text: 1 shows nothing, 5 shows "5".
        /// </summary>
        public void SetItemCount(int count)
        {
            if (count > 1)
                this.SetItemCountString(count.ToString());
            else
                this.SetItemCountString(null);
        }
		
		[LuaInterface.NoToLua]
        public void SetItemCount(string str)
        {
			this.SetItemCountString(str);
        }

        public void SetItemCountString(string str)
        {
            // A non-null string, even an empty one, shows txtCount, which must then be assigned.
            // Null hides it only if it is present.
            if (str != null)
            {
                this.txtCount.gameObject.SetActive(true);
                this.txtCount.GetComponent<Text>().text = str;
            }
            else
            {
				if (this.txtCount != null)
				{
					this.txtCount.gameObject.SetActive(false);
				}				
            }
        }
		
        public void SetIconGray(bool b)
        {
            // A null array logs and returns, and an empty array changes nothing.
            if (grayComponents == null)
            {
				Debug.LogErrorFormat("unable ");
                return;
            }

            foreach (var c in grayComponents)
            {
                c.SetGray(b);
            }
        }
		
        public void SetIconQuality(int quality)
        {
            // A negative quality hides the image and clears it. If the sprite for a quality is
            // missing, the error is logged and the image keeps its previous state.
            if (quality<0)
            {
				qualityIcon.SetActive(false);		
				qualityIcon.GetComponent<Image>().overrideSprite = null;				
				return;
            }

            var sprite = SlotPrefabCollection.GetQualitySprite(quality);

            if (sprite == null)
            {
				Debug.LogErrorFormat("unable to find quality {0}", quality);
                return;
            }
			
			qualityIcon.SetActive(true);
			qualityIcon.GetComponent<Image>().overrideSprite = sprite;			
        }

        public void SetActiveIconPrefix(bool b)
        {
            if (prefixIcon!=null)
            {
                this.prefixIcon.SetActive(b);
            }
        }

        public void SetActiveSelectedIcon(bool b)
        {
            if (this.selectedIcon != null)
            {
                this.selectedIcon.SetActive(b);
            }
        }
		
        public void SetIconPrefix(int prefixid)
        {
            // Does nothing when prefixIcon is unassigned. Ids of 0 or less hide and clear it, and
            // positive ids leave it unchanged.
            if (prefixIcon==null)
            {
                return;
            }

            if (prefixid <=0)
            {
				prefixIcon.SetActive(false);				
				prefixIcon.GetComponent<Image>().overrideSprite = null;
				return;
            }
        }

		[LuaInterface.NoToLua]
        public void InstantiatePrefab(GameObject prefab, int componentIndex, int siblingIndex)
        {
			// componentIndex must be a valid index into ChildTransformArray. Whatever object is in
			// that slot gets destroyed, and a null prefab only removes it.
			Transform t = ChildTransformArray[componentIndex];
			
			if (t!=null)
			{
				// DestroyImmediate takes the old object out of the hierarchy at once, so the
				// icon's sibling index read below no longer counts it.
				GameObject.DestroyImmediate(t.gameObject);
			}
			
			if (prefab!=null)
			{
				var o = GameObject.Instantiate(prefab);
				o.transform.SetParent(icon.transform.parent, false);
				// Offset from the icon under the same parent: icon at index 2 with siblingIndex 1
				// puts the new object at 3, right after the icon.
				o.transform.SetSiblingIndex(icon.transform.GetSiblingIndex() + siblingIndex);
				ChildTransformArray[componentIndex] = o.transform;
			}
        }
    }
}
