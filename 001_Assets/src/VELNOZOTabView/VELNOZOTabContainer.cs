/*
 * Switches between tab pages: each index selects tabBtnList[index] and shows
 * tabBtnPageList[index], so both lists must share the same order and both must hold that index.
 * OnTabBtnClick first runs the callback registered through SetOnClickEvent, then swaps the sprites
 * and pages. Start selects tab 0 once, so one page is visible from the start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    /// <summary>
    /// Tab Button 切换逻辑实现 
    /// </summary>
    public class VELNOZOTabView : MonoBehaviour
    {
        /// <summary>
        /// 选中tab_btn图片
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("components")]
        public Sprite selecteSprite;

        /// <summary>
        /// 未选中
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("components")]
        public Sprite UnSelecteSprite;

        /// <summary>
        /// 每项Tab Btn
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("components")]
        public List<Button> tabBtnList;

        /// <summary>
        /// tabBtnPageList
        /// 与tabBtnList索引一一对应
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("components")]
        public List<GameObject> tabBtnPageList;

        /// <summary>
        /// 当前选中按钮
        /// </summary>
        private int _curSelectedIndex = -1;

        /// <summary>
        /// Holds a single callback: SetOnClickEvent replaces it rather than adding to it, and a
        /// null value means no callback runs.
        /// </summary>
        private OnTabBtnClickDelegate _onTabBtnClick;

        private void Start()
        {
            OnTabBtnClick(0);
        }

        public void OnTabBtnClick(int index)
        {
            if (_onTabBtnClick != null)
            {
                _onTabBtnClick(index);
            }

            SetOnSelected(index);
        }

        /// <summary>
        /// 设置监听事件
        /// </summary>
        public void SetOnClickEvent(OnTabBtnClickDelegate onTabBtnClick)
        {
            _onTabBtnClick = onTabBtnClick;
        }

        private void SetOnSelected(int curSelectedIndex)
        {
            // A value of -1 means nothing has been selected yet, so the first call has no previous
            // tab to reset.
            if (_curSelectedIndex != -1)
            {
                if (UnSelecteSprite != null)
                {
                    tabBtnList[_curSelectedIndex].GetComponent<Image>().overrideSprite = UnSelecteSprite;
                }
                // Reselecting the current tab hides its page here and shows it again below, so it
                // stays visible.
                tabBtnPageList[_curSelectedIndex].SetActive(false);
            }

            if (selecteSprite != null)
            {
                tabBtnList[curSelectedIndex].GetComponent<Image>().overrideSprite = selecteSprite;
            }
            tabBtnPageList[curSelectedIndex].SetActive(true);
            _curSelectedIndex = curSelectedIndex;
        }

        public delegate void OnTabBtnClickDelegate(int index);
    }
}
