/*
 * Shows one skill attribute row: an effect icon, the attribute name looked up through SkillModel,
 * a base value and an optional bonus. The skill and weapon ids are stored but not read here.
 */
using UnityEngine;
using AdvancedInspector;
using UnityEngine.UI;
using GameState;

namespace VELNOZO
{
    public class skillTipsItem : VELNOZOWidgetBase
    {
        [Inspect]
        [Group("components")]
        public Image icon;
        [Inspect]
        [Group("components")]
        public Text attr;
        [Inspect]
        [Group("components")]
        public Text attrValue;
        [Inspect]
        [Group("components")]
        public Text attrExtValue;
        int _curSkillId = -1;
        int _curWeaponId = -1;
        public void SetSkillInfo(int skillId)
        {
            _curSkillId = skillId;
        }
        public void SetWeaponId(int weaponId)
        {
            _curWeaponId = weaponId;
        }
        public void SetAttr(int id)
        {
            attr.text = SkillModel.Instance().GetSkillAttrName(id);
        }

        public void SetAttrValue(int v)
        {
            attrValue.text = v.ToString();
        }


        public void SetAttrExtValue(int v)
        {
            // A zero bonus hides the field, though its text is still set to "+0" below.
            if (v == 0)
            {
                attrExtValue.gameObject.SetActive(false);
            }
            else
            {
                attrExtValue.gameObject.SetActive(true);
            }
            attrExtValue.text = string.Format("+{0}", v);

        }
        public void SetIcon(int id)
        {
            // The icon name comes from the effect id and is handed to spriteLoader, which loads it
            // into the icon Image.
            string iconName = GameState.SkillModel.GetSkillEffectIconName(id);
            spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName);
        }
    }
}
