/*
 * Fills a skill tooltip from the skill config found by id. It shows the name and the first
 * description entry, then adds one row per attribute entry of a level. Each row is a cloned prefab
 * placed 40 units lower than the one before, and the tooltip's own height grows by 40 for each.
 * SetWeaponId and SetSkillInfo should be called before SetSkillAttrList, since every row is given
 * _curWeaponId and _curSkillId. SetSkillActive hides the activation hint once the skill is active.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine.UI;
using GameState;
using ConfigData;
namespace VELNOZO
{
    public class skillTipsCMP : BaseTipsCMP
    {
        [Inspect]
        [Group("components")]
        public Text txtDesc;
        [Inspect]
        [Group("components")]
        public GameObject txtActive;
        [Inspect]
        [Group("components")]
        public Text txtActiveDesc;
        [Inspect]
        [Group("components")]
        public GameObject prefabs;
        [Inspect]
        [Group("components")]
        public RectTransform checkRtf;
        bool _isSkillActive = false;
        Vector3 pos;

        /// <summary>
        /// Both ids stay -1 until SetSkillInfo and SetWeaponId are called.
        /// </summary>
        int _curSkillId = -1;
        int _curWeaponId = -1;
        public int skillId
        {
            get { return _curSkillId; }
        }




        /// <summary>
        /// 设置武器id
        /// </summary>
        /// <param name="weaponId"></param>
        public void SetWeaponId(int weaponId)
        {
            _curWeaponId = weaponId;
        }
        /// <summary>
        /// 设置技能信息
        /// </summary>
        /// <param name="skillId"></param>
        public void SetSkillInfo(int skillId)
        {
            _curSkillId = skillId;
            skillconfig skillCfg = SkillModel.Instance().GetSkill(skillId);
            nameText.text = skillCfg.name;
            // Only the first description entry is shown.
            txtDesc.text = skillCfg.desc[0];
        }

        /// <summary>
        /// 设置技能属性显示列表
        /// </summary>
        /// <param name="skillId"></param>
        /// <param name="level"></param>
        public void SetSkillAttrList(int skillId, int level)
        {
            // The config comes from the skillId argument, while the rows below are given the
            // stored _curSkillId.
            ConfigData.skillconfig skillcfg = GameState.SkillModel.Instance().GetSkill(skillId);

            List<List<List<int>>> tipsAttr = skillcfg.tipsAttr;
            if (tipsAttr == null)
            {
                Debug.Log("can't find skillConfig.tipsAttr,skillid:" + skillId);
                return;
            }
            // level counts from 1: level 1 reads tipsAttr[0].
            List<List<int>> rows = tipsAttr[level - 1];
            for (int i = 0; i < rows.Count; i++)
            {
                // Each row needs at least four ints: icon, attribute, value and extra value, in
                // that order.
                List<int> row = rows[i];
                GameObject tmp = GameObject.Instantiate(prefabs);
                tmp.transform.SetParent(this.gameObject.transform, false);
                // Row i sits 40*i below checkRtf, so the third row (i = 2) is 80 units lower.
                Vector3 localPos = checkRtf.localPosition + new Vector3(0, -40 * i, 0);
                tmp.GetComponent<RectTransform>().localPosition = localPos;
                // Height is added to the current size, so a second call stacks more rows and more
                // height without removing the earlier ones.
                this.gameObject.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 40);
                skillTipsItem item = tmp.GetComponent<skillTipsItem>();
                item.SetWeaponId(_curWeaponId);
                item.SetSkillInfo(_curSkillId);
                item.SetIcon(row[0]);
                item.SetAttr(row[1]);
                item.SetAttrValue(row[2]);
                item.SetAttrExtValue(row[3]);
            }
        }
        public void SetSkillActive(bool b)
        {
            _isSkillActive = b;
            // The activation text and its description show only while the skill is not active.
            txtActive.SetActive(!b);
            txtActiveDesc.gameObject.SetActive(!b);
        }
        public void SetActiveInfo(string n, int level)
        {
            txtActiveDesc.text = string.Format("{0}进阶至{1}阶激活", n, level);
        }
    }
}
