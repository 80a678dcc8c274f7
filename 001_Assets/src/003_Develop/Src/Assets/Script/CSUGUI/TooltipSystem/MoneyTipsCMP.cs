/*
 * Fills a currency tooltip: the use text grows to fit its content, and the held amount is labelled
 * and passed to the slot item.
 */
using UnityEngine;
using UnityEngine.UI;
namespace VELNOZO
{
    public class MoneyTipsCMP : BaseTipsCMP
    {
        public Text UseText;
        

        private void SetUseText(string s)
        {
            RectTransform useTextRtf = UseText.GetComponent<RectTransform>();
            UseText.text = string.Format("用途:{0}", s);
            // Width stays as laid out; only height follows the wrapped text.
            useTextRtf.sizeDelta = new Vector2(useTextRtf.rect.width,UseText.preferredHeight);
        }
        private void SetCount(string s)
        {
            string tmp = string.Format("当前持有:{0}", s);
            this.slotItem.SetItemCount(tmp);
        }
    }
}
