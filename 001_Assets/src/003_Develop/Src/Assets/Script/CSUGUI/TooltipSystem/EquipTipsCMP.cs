/*
 * Fills an equipment tooltip on top of the base tip. It sets the type label, star icons, fight
 * value, a progress bar scaled from a current/max pair, and two gem rows written into the
 * attribute lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace VELNOZO
{
    public class EquipTipsCMP : BaseTipsCMP
    {
        public List<Image> starlist = new List<Image>();
        public Text typeText;
        public Text starText;
        public Text fightValueText;

        public List<Text> baseAttrKeylist = new List<Text>();
        public List<Text> baseAttrValuelist = new List<Text>();

        public List<Text> addAttrlist = new List<Text>();

        public VELNOZOProgressbar lhBar;

        public GameObject stone1;
        public GameObject stone2;

        private void SetType(string type)
        {
            typeText.text = string.Format("类型:{0}", type);
        }
        private void SetStarCount(int count)
        {
            // Stars are only turned on, never off, and count must not exceed starlist.Count.
            for (int i = 0; i < count; i++)
            {
                Image star = starlist[i];
                star.gameObject.SetActive(true);
            }
        }

        private void SetStrongProgress(int min, int max)
        {
            // The ratio is scaled to the bar and truncated: min 3, max 4 with lhBar.Max 100 gives
            // 75. max must not be zero.
            float a = min * 1.0f / max;
            int val = (int)(a * lhBar.Max);
            lhBar.Value = val;

        }
        private void SetFightValue(int value)
        {
            fightValueText.text = value.ToString();
        }

        /// <summary>
        /// This writes slot 6 and slot 7 of both attribute lists, so each list needs at least eight
        /// entries.
        /// </summary>
        private void SetStoneValue()
        {
            stone1.SetActive(true);
            baseAttrKeylist[6].text = string.Format("{0}级攻击宝石", 1);
            baseAttrValuelist[6].text = string.Format("攻击{0}", 999);

            stone2.SetActive(true);
            baseAttrKeylist[7].text = string.Format("{0}级防御宝石", 1);
            baseAttrValuelist[7].text = string.Format("防御{0}", 999);
        }
    }
}
