/*
 * Fills a gem tooltip's level, type, use and money fields with raw values and no label prefixes,
 * on top of the base tip's name and socket panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class StoneTipsCMP : BaseTipsCMP
    {
        public Text levelText;
        public Text typeText;
        public Text fightValueText;
        public Text attackValueText;
        public Text useText;
        public Text moneyText;

        public void SetLevel(int level)
        {
            this.levelText.text = level.ToString();
        }
        public void SetType(string type)
        {
            this.typeText.text = type;
        }
        public void SetUseText(string s)
        {
            this.useText.text = s;
        }
        public void SetMoneyCount(int count)
        {
            moneyText.text = count.ToString();
        }
    }
}
