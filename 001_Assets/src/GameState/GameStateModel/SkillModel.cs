/*
 * Holds skill state and lookups for the local player as a singleton: the skill config, action and
 * lookup tables, the usable skill slots, the normal-attack IDs and a combo counter. Static tag
 * arrays and predicates group SkillAIEnum categories for AI skill choice. Lookups read the
 * skillconfig table by ID and return icon names, descriptions, max levels and per-level training
 * conditions; most of them return 0, empty or null when a row is missing. The combo timeout comes
 * from Initialize, and expiry is applied only when IsComboxTimeExpired is called.
 */
using System;
using ConfigData;
using Framework;
using SceneEditor;
using System.Collections.Generic;
using tsf4g_tdr_csharp;
using UnityCommon;
using UnityEngine;

namespace GameState
{
    public class SkillModel : Singleton<SkillModel>
    {
        /// <summary>
        /// Bit flags meant to be OR-ed together; with both set the value is 1 | 2 = 3.
        /// </summary>
        public const int SkillMoveIgnoreMap = 1 << 0;
        public const int SkillMoveIgnoreEntity = 1 << 1;

        #region 连技配置
        public int ComboCount;          // 当前连击计数
        public float LastComboTime = Time.time; // 上次连击计数时间
        public float ComboInterval = 5f;    // 连击计数超时时间
        #endregion

        public List<SkillControl.SkillUsage> UsableSkillSlot = new List<SkillControl.SkillUsage>();
        public List<int> NormalAttackIDs = new List<int>();

        /// <summary>
        /// The skillconfig and skillaction tables are built from explicit paths, key limits,
        /// splitters and CRCs, while skilllookup uses its own factory.
        /// </summary>
        public SkillModel()
        {
            skillConfig = new RawDataIntDictionary<skillconfig>("config/rawdata/skillconfig", skillconfig.MAXKEY, skillconfig.SPLITTER, skillconfig.CRC);
            skillAction = new RawDataIntDictionary<skillaction>("config/rawdata/skillaction", skillaction.MAXKEY, skillaction.SPLITTER, skillaction.CRC);
            skillLookup = skilllookup.CreateRawDataIntDictionary();
        }

        #region AI

        /// <summary>
        /// These arrays are public and static, and the getters below hand out the same instances,
        /// so changing an element changes it for every caller.
        /// </summary>
        public static int[] s_AIHealTags = new int[]
        {
            (int)SkillAIEnum.SKILL_AI_CATEGORY_HEAL
        };

        public static int[] s_AILiveSavingTags = new int[]
        {
            (int)SkillAIEnum.SKILL_AI_CATEGORY_RETARD
            ,(int)SkillAIEnum.SKILL_AI_CATEGORY_RESTORATION_LIVE
        };

        public static int[] s_AITeleportTags = new int[]
        {
            (int)SkillAIEnum.SKILL_AI_CATEGORY_TELEPORT
        };

        /// <summary>
        /// SKILL_AI_CATEGORY_HOMOSEXUALITY_TOWARD_SELFSEX is in both this set and s_AIDartTags, so
        /// a skill of that category counts as harm and also as dart.
        /// </summary>
        public static int[] s_AIHarmTags = new int[]
        {
            (int)SkillAIEnum.SKILL_AI_CATEGORY_CONFLICT_ATTACK,
            (int)SkillAIEnum.SKILL_AI_CATEGORY_CONFLICT_SPECAIL,
            (int)SkillAIEnum.SKILL_AI_CATEGORY_HOMOSEXUALITY_TOWARD_SELFSEX
        };

        public static int[] s_AIPurgeTags = new int[]
        {
            (int)SkillAIEnum.SKILL_AI_CATEGORY_DE_BUFF
        };

        public static int[] s_AIDartTags = new int[]
        {
            (int)SkillAIEnum.SKILL_AI_CATEGORY_HOMOSEXUALITY_TOWARD_SELFSEX
        };

        public static int[] GetAIHealTags()
        {
            return s_AIHealTags;
        }

        public static int[] GetAITeleportTags()
        {
            return s_AITeleportTags;
        }

        public static int[] GetAILiveSavingTags()
        {
            return s_AILiveSavingTags;
        }

        public static int[] GetAIHarmTags()
        {
            return s_AIHarmTags;
        }

        public static int[] GetAIPurgeTags()
        {
            return s_AIPurgeTags;
        }

        public static int[] GetAIDartTags()
        {
            return s_AIDartTags;
        }

        /// <summary>
        /// Matches the same two categories as s_AILiveSavingTags.
        /// </summary>
        public static bool IsLifeSavingSkill(int skillAIType)
        {
            SkillAIEnum skillAICategory = (SkillAIEnum)skillAIType;

            return SkillAIEnum.SKILL_AI_CATEGORY_RETARD == skillAICategory || SkillAIEnum.SKILL_AI_CATEGORY_RESTORATION_LIVE == skillAICategory;
        }

        public static bool IsPurgeSkill(int skillAIType)
        {
            return SkillAIEnum.SKILL_AI_CATEGORY_DE_BUFF == (SkillAIEnum)skillAIType;
        }

        public static bool IsHealer(int skillAIType)
        {
            return SkillAIEnum.SKILL_AI_CATEGORY_HEAL == (SkillAIEnum)skillAIType;
        }

        public static bool IsDart(int skillAIType)
        {
            return SkillAIEnum.SKILL_AI_CATEGORY_HOMOSEXUALITY_TOWARD_SELFSEX == (SkillAIEnum)skillAIType;
        }

        #endregion

        public bool IsInited = false;

        /// <summary>
        /// Runs only once. combo_time is read in milliseconds and scaled to seconds, so 3000 gives
        /// a 3 s window; before this call ComboInterval keeps its 5 s default.
        /// </summary>
        public void Initialize()
        {
            if (!IsInited)
            {
                ComboInterval = CommonConfigModel.GetConfig().combo_time * 0.001f;
                IsInited = true;
            }
        }

        public string GetSkillIconName(int id)
        {
            skillconfig config = GetSkill(id);
            return "icon_skill_" + config.icon;
        }

        public static string GetSkillEffectIconName(int id)
        {
            return "skillEffect_" + id;
        }

        public skillconfig GetSkill(int id, bool warning = true)
        {
            skillconfig config = skillConfig.Get(id, warning);
            return config;
        }

        public string GetSkillName(int id)
        {
            skillconfig skillConfig = this.skillConfig.Get(id);
            return skillConfig.name;
        }

        public skillaction GetSkillMainAction(int id)
        {
            skillconfig skillConfig = GetSkill(id);
            if (skillConfig != null)
            {
                int mainActionID = skillConfig.mActionId;

                return skillAction.Get(mainActionID);
            }
            return null;
        }

        /// <summary>
        /// The warning flag is passed straight to the table lookup, as in GetSkill.
        /// </summary>
        public skillaction GetSkillAction(int id, bool warning = true)
        {

            skillaction config = skillAction.Get(id, warning);
            return config;
        }

        /// <summary>
        /// Slot IDs at or past the end of UsableSkillSlot return null instead of indexing the list.
        /// </summary>
        public SkillControl.SkillUsage GetPlayerSkillStructFromSkillSlot(int slotID)
        {
            if (slotID < UsableSkillSlot.Count)
            {
                return UsableSkillSlot[slotID];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Each call counts one more hit and stamps the time that IsComboxTimeExpired measures
        /// from; nothing here resets the count.
        /// </summary>
        public int GetComboxCount()
        {
            LastComboTime = Time.time;
            ComboCount++;

            return ComboCount;
        }

        /// <summary>
        /// Elapsed time is compared with ComboInterval, and the count is zeroed when the window has
        /// passed. For example, with the last hit at 10 s and an interval of 3 s, a check at 13 s
        /// returns true and the next GetComboxCount returns 1.
        /// </summary>
        public bool IsComboxTimeExpired()
        {
            float timeInterval = Time.time - LastComboTime;

            if (timeInterval >= ComboInterval)
            {
                ComboCount = 0;
                return true;
            }

            return false;
        }

        public string GetSkillConditionName(int id)
        {
            return Language.Get("skillConditionName_" + id);
        }

        public string GetSkillAttrName(int id)
        {
            return Language.Get("tips_skillAttrName_" + id);
        }

        public List<int> RefreshNormalAttackIDs()
        {
            return null;
        }

        public bool IsSkillAttack(int id)
        {
            return NormalAttackIDs.Contains(id);
        }

        /// <summary>
        /// Returns 0 when the id has no config row.
        /// </summary>
        public int GetSkillMaxLevel(int id)
        {
            skillconfig data = skillConfig.Get(id);
            if (data == null)
                return 0;
            return data.maxLv;
        }

        /// <summary>
        /// Level is 1-based. Above maxLv a fixed max-level message is returned, and above the
        /// number of desc entries the first entry is reused. For example, with maxLv 5 and three
        /// entries, level 6 gives the message, level 4 gives desc[0] and level 2 gives desc[1].
        /// </summary>
        public string GetSkillDes(int id, int level)
        {
            skillconfig data = skillConfig.Get(id);
            if (data == null)
            {
                return string.Empty;
            }
            if (level > data.maxLv)
            {
                return "已经满级";
            }
            if (level > data.desc.Count)
            {
                return data.desc[0];
            }
            return data.desc[level - 1];
        }

        /// <summary>
        /// Collects special-class skills of the current player's job in the table's enumeration
        /// order and stops at five IDs.
        /// </summary>
        public List<int> GetVocationSkillIdList()
        {
            List<int> temp = new List<int>();
            foreach (var id in skillConfig.GetData())
            {
                skillconfig data = id.Value;
                int vocation = (int)PlayerAvatarControl.PlayerAvatar.attribute.job;
                if (data.skillClass == (int)SkillClassEnum.SKILL_CLASS_SPECIAL && data.vocation == vocation)
                {
                    temp.Add(data.id);
                    if (temp.Count == 5)
                        break;
                }
            }
            return temp;
        }

        /// <summary>
        /// trainConds[lv - 1] holds the conditions for training to level lv as [type, value] pairs,
        /// and the value of the first MONEY pair is the cost. For example, [[LV, 10], [MONEY, 500]]
        /// gives 500; a missing MONEY pair or a missing row gives 0.
        /// </summary>
        public int GetSkillTrainCost(int skillId, int lv)
        {
            skillconfig config = skillConfig.Get(skillId);
            if (config == null)
                return 0;
            List<List<Int32>> conds = config.trainConds[lv - 1];
            for (int i = 0; i < conds.Count; i++)
            {
                if (conds[i][0] == (int)SkillLvModifyType.MONEY)
                    return conds[i][1];
            }
            return 0;
        }

        /// <summary>
        /// Same scan as GetSkillTrainCost, but it returns the value of the first LV pair, which is
        /// the required level.
        /// </summary>
        public int GetSkillTrainLv(int skillId, int lv)
        {
            skillconfig config = skillConfig.Get(skillId);
            if (config == null)
                return 0;
            List<List<Int32>> conds = config.trainConds[lv - 1];
            for (int i = 0; i < conds.Count; i++)
            {
                if (conds[i][0] == (int)SkillLvModifyType.LV)
                    return conds[i][1];
            }
            return 0;
        }

        public RawDataIntDictionary<skillconfig> skillConfig;
        public RawDataIntDictionary<skillaction> skillAction;
        public RawDataIntDictionary<skilllookup> skillLookup;

        public int tianfuRemainPoint = 0;
    }
}
