/*
 * Fills an item tooltip's text fields. Level, type and use get a label prefix, while the money
 * count is shown as a bare number.
 */
using UnityEngine;
using UnityEngine.UI;
namespace VELNOZO
{
    public class ItemTipsCMP : BaseTipsCMP
    {
        public Text levelText;
        public Text typeText;
        public Text useText;
        public Text moneyText;

        public void SetLevel(int level)
        {
            this.levelText.text = string.Format("使用等级:{0}级", level);
        }
        public void SetType(string type)
        {
            this.typeText.text = string.Format("类型:{0}", type);
        }
        public void SetUseText(string s)
        {
            this.useText.text = string.Format("用途:{0}", s);
        }
        public void SetMoneyCount(int count)
        {
            moneyText.text = count.ToString();
        }

    }
}
