/*
 * Shows one selectable entry with a name, level text, icon, check mark and lock marker, and stores
 * the group index, group ID and map position that callers assign. Callers register a click
 * callback, and OnBtnClick passes it this item together with the stored group index and group ID.
 * An identity number is parsed lazily from the object's name and cached.
 */
using UnityEngine.UI;
using UnityEngine;

namespace VELNOZO.UIMapSystem
{
    public class SingleItem : VELNOZOWidgetBase
    {
        public delegate void OnBtnClickDelegate(SingleItem this_, int index, int groupID);

        [AdvancedInspector.InspectAttribute()]
        [AdvancedInspector.GroupAttribute("Text")]
        public Text nameTxt;

        [AdvancedInspector.InspectAttribute()]
        [AdvancedInspector.GroupAttribute("Image")]
        public ImageEx icon;

        [AdvancedInspector.InspectAttribute()]
        [AdvancedInspector.GroupAttribute("Text")]
        public Text LvTxt;

        [AdvancedInspector.InspectAttribute()]
        [AdvancedInspector.GroupAttribute("GameObject")]
        public GameObject checkObj;

        [AdvancedInspector.InspectAttribute()]
        [AdvancedInspector.GroupAttribute("GameObject")]
        public GameObject lockObj;

        public OnBtnClickDelegate _OnBtnClickDelegate = null;

        public int groupIndex = 0;
        public int groupID = 0;
        public int mapPosX = 0;
        public int mapPosY = 0;

        private bool isRegiste = false;

        private int setIconCallBackId;

        /// <summary>
        /// Zero means not parsed yet, so a name that fails to parse, or parses to 0, is parsed
        /// again on every call.
        /// </summary>
        private int identity = 0;

        public int GetIdentity()
        {
            if (identity == 0)
            {
                // The whole name must be an integer, e.g. "42" gives 42; any other name leaves
                // identity at 0.
                int.TryParse(this.transform.name, out identity);
            }
            return identity;
        }

        public int GetIdentitySplit()
        {
            if (identity == 0)
            {
                // Needs exactly one underscore, e.g. "item_17" gives 17. Both getters share the
                // cache, so whichever succeeds first fixes the value the other returns.
                string[] cs = this.transform.name.Split('_');
                if (cs != null && cs.Length == 2)
                {
                    int.TryParse(cs[1], out identity);
                }
            }
            return identity;
        }

        /// <summary>
        /// Turns the Image back on if it was disabled and shows the sprite through overrideSprite.
        /// A null sprite leaves the icon as it was.
        /// </summary>
        private void IconAssetCallback(object[] k, Sprite sprite)
        {
            if (sprite != null && icon != null)
            {
                Image w_image = icon.GetComponent<Image>();
                if (!w_image.enabled)
                {
                    w_image.enabled = true;
                }
                w_image.overrideSprite = sprite;
            }
        }

        public void SetIcon(string iconName)
        {
            if (iconName == null)
            {
                return;
            }
            // A null name is ignored, so the current sprite stays. Otherwise spriteLoader loads
            // the named icon into the icon's Image.
            spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName, false, true, true, true);
        }

        public void EnabelCheckObj(bool _enabel)
        {
            if (checkObj)
            {
                checkObj.SetActive(_enabel);
            }
        }

        public void EnabelLockObj(bool _enabel)
        {
            if (lockObj)
            {
                lockObj.SetActive(_enabel);
            }
        }

        public void SetName(string _name)
        {
            if (nameTxt)
            {
                nameTxt.text = _name;
            }
        }

        public void SetLv(string _lv)
        {
            if (LvTxt)
            {
                LvTxt.text = _lv;
            }
        }

        /// <summary>
        /// Replaces any earlier callback rather than adding to it, so passing null stops clicks
        /// from being reported.
        /// </summary>
        public void SetBtnClickEvent(OnBtnClickDelegate e)
        {
            _OnBtnClickDelegate = e;
        }

        /// <summary>
        /// With no callback set, a click does nothing. Subclasses may override this to change what
        /// a click does.
        /// </summary>
        public virtual void OnBtnClick()
        {
            if (_OnBtnClickDelegate != null)
            {
                _OnBtnClickDelegate(this, groupIndex, groupID);
            }
        }

        public void SetGroupIndex(int index)
        {
            groupIndex = index;
        }

        public void SetGroupID(int id)
        {
            groupID = id;
        }

        public void SetMapPos(int x, int y)
        {
            mapPosX = x;
            mapPosY = y;
        }

        public void SetIconGray(bool b)
        {
            if (icon)
            {
                icon.SetGray(b);
            }
        }
    }
}
