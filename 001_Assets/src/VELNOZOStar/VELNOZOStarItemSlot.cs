using UnityEngine;

namespace VELNOZO
{
	public class VELNOZOStarItemSlot : BagGridItem
	{
        /// <summary>
        /// star label
        /// </summary>
		[LuaInterface.NoToLuaAttribute]
		[AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("components")]
        public GameObject starLabelObj;

        private IStarLabel _starlabel;

        public VELNOZOStarItemSlot() { }

        public IStarLabel starLabel
        {
            get
            {
                if (_starlabel == null)
                {
                    _starlabel = starLabelObj.GetComponent<IStarLabel>();
                }
                return _starlabel;
            }
        }

        //设置﻿总数和实心数
        public void SetStarlabel(int totalNum, int solidNum)
        {
            if (starLabel != null)
            {
                starLabel.SetStarActive(true);
                starLabel.SetStarLabel(totalNum, solidNum);

            }

        }
        public void InitStarItem(int totalNum, int solidNum,string icon)
        {
            if (starLabel != null)
            {
                starLabel.SetStarActive(true);
                starLabel.InitStar(totalNum, solidNum);
            }
            SetIcon(icon);
        }
    }
}
