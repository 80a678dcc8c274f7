/*
 * An item slot widget that stores an item id, series, index and type. It shows a quality frame, an
 * icon, a count and an index label, and it loads sprites through spriteLoader. Pointer down and up
 * events are passed to two kinds of callback: one gets the item id and the slot's world position,
 * the other gets the item id and the slot itself. Each callback field holds one delegate, and the
 * setters replace it.
 */
using System;
using AdvancedInspector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VELNOZO
{
    public class SlotItemBase : VELNOZOWidgetBase, IPointerUpHandler, IPointerDownHandler
    {
        /// <summary>
        /// These fields are not serialized, so each new instance starts from -1, which means unset.
        /// </summary>
        [NonSerialized]
        public int itemId = -1;

        [NonSerialized]
        public long series = -1;
        [NonSerialized]
        public int index = -1;
        [NonSerialized]
        public int type = -1;

        [Inspect, Group("components")]
        public GameObject qualityIcon;
        [Inspect, Group("components")]
        public GameObject icon;
        [Inspect, Group("components")]
        public GameObject txtCount;
        [Inspect, Group("components")]
        public GameObject txtIndex;
        [Inspect, Group("components")]
        public ImageEx quialityImageEx;
        [Inspect, Group("components")]
        public ImageEx iconImageEx;

        bool isRegistedCallBack = false;


        public void SetItemID(int id)
        {
            itemId = id;
        }

        public int GetItemID()
        {
            return itemId;
        }

        public void SetSeries(long series)
        {
            this.series = series;
        }

        public void SetIdex(int index)
        {
            this.index = index;

            // The index is shown only if txtIndex exists and has a Text component.
            if (txtIndex != null)
            {
                Text txt = txtIndex.GetComponent<Text>();
                if (txt != null)
                    txt.text = index.ToString();
            }
        }

        public int GetIdex()
        {
            return index;
        }

        public void SetIconActive(bool b)
        {
            // Only the quality frame is toggled here, not the icon object.
            qualityIcon.SetActive(b);
        }
        #region metodo
        public void SetQualityIcon(string assetbundleName, string imageName)
        {
            SetIconActive(true);
            // The frame is hidden only when both names are null; if just one is null, loading
            // still goes ahead.
            if ((assetbundleName == null) && (imageName == null))
            {
                SetIconActive(false);
                return;
            }
            spriteLoader.LoadSpriteAsset(qualityIcon.GetComponent<Image>(), assetbundleName, imageName, native: false);
        }

        public void SetQualityIcon(int quality)
        {
            var item = GameState.ItemsModel.qualityConfig.Get(quality,true);

            // An unknown quality gives null, and the frame is hidden.
            if( item == null )
            {
                SetIconActive(false);
                return;
            }

            var assetbundleName = item.assetbundleName;
            var imageName = item.imageName;

            if (assetbundleName == null && imageName == null)
            {
                SetIconActive(false);
                return;
            }

            SetIconActive(true);
            spriteLoader.LoadSpriteAsset(qualityIcon.GetComponent<Image>(), assetbundleName, imageName, native: false);
        }

        public void SetIcon(string iconName)
        {
            // The shown/hidden state goes to the quality frame through SetIconActive, while the
            // sprite is loaded into the icon's Image.
            SetIconActive(true);
            if (iconName == null)
            {
                SetIconActive(false);
                return;
            }

            spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName, native: false);
        }

        public void SetIconNoQuality(string iconName)
        {
            icon.SetActive(true);
            // A null name hides the icon object and loads nothing.
            if (iconName == null)
            {
                icon.SetActive(false);
                return;
            }

            spriteLoader.LoadIconAsset(qualityIcon.GetComponent<Image>(), iconName, native: false);
        }
        #endregion
        public void SetIcon(int id)
        {
            // The item id is turned into an icon name; a null name hides the quality frame and
            // loads nothing.
            var iconName = GameState.ItemsModel.GetItemIconName(id);
            SetIconActive(true);
            if (iconName == null)
            {
                SetIconActive(false);
                return;
            }

            spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName, native: false);
        }

        public void SetItemCount(string str)
        {
            // Hidden first and shown only for a non-null string; the text is assigned even when it
            // is null.
            txtCount.gameObject.SetActive(false);
            if (str != null)
                txtCount.gameObject.SetActive(true);
            txtCount.GetComponent<Text>().text = str;
        }

        public void SetItemCount(int count)
        {
            txtCount.gameObject.SetActive(false);
            // A count of 0 or less stays hidden, but its text is still set, e.g. "0".
            if( count > 0)
                txtCount.gameObject.SetActive(true);
            txtCount.GetComponent<Text>().text = count.ToString();
        }

        public void SetItemCountColor( Color c )
        {
            txtCount.GetComponent<Text>().color = c;
        }

        public void SetIconGray(bool b)
        {
            // Graying happens only when both ImageEx references are set; otherwise neither image
            // changes.
            if(quialityImageEx != null && iconImageEx != null) {
                quialityImageEx.SetGray(b);
                iconImageEx.SetGray(b);
            }
        }

        /// <summary>
        /// The position passed is the RectTransform's world position, not the pointer's.
        /// </summary>
        public delegate void OnPointerDownDelegate(int itemId, Vector3 pos);
        public OnPointerDownDelegate  ePointerDownDelegate;

        public delegate void OnPointerUpDelegate(int itemId, Vector3 pos);
        public OnPointerUpDelegate ePointerUpDelegate;

        public delegate void OnIPointerDownDelegate(int itemId, SlotItemBase item);
        public OnIPointerDownDelegate _ePointerDownDelegate;

        public delegate void OnIPointerUpDelegate(int itemId, SlotItemBase item);
        public OnIPointerUpDelegate _ePointerUpDelegate;

        /// <summary>
        /// Each setter replaces the stored delegate, and passing null clears it.
        /// </summary>
        public void SetClickDownEvent(OnPointerDownDelegate e)
        {
            ePointerDownDelegate= e;
        }

        public void SetClickUpEvent(OnPointerUpDelegate e)
        {
            ePointerUpDelegate = e;
        }

        public void SetIClickDownEvent(OnIPointerDownDelegate e)
        {
            _ePointerDownDelegate = e;
        }

        public void SetIClickUpEvent(OnIPointerUpDelegate e)
        {
            _ePointerUpDelegate = e;
        }

        /// <summary>
        /// The position-based callback runs first and then the slot-based one. An override must
        /// call the base method to keep both callbacks.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (ePointerDownDelegate != null)
            {
                ePointerDownDelegate(itemId, this.GetComponent<RectTransform>().position);
            }

            if (_ePointerDownDelegate != null)
            {
                _ePointerDownDelegate(itemId, this);
            }
        }

        /// <summary>
        /// Same order as in OnPointerDown: the position callback first, then the slot callback.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (ePointerUpDelegate != null)
            {
                ePointerUpDelegate(itemId, this.GetComponent<RectTransform>().position);
            }

            if (_ePointerUpDelegate != null)
            {
                _ePointerUpDelegate(itemId, this);
            }
            
        }
    }

}
