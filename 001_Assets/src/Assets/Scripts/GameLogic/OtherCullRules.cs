/*
 * OtherCullRules is a singleton that decides, per creature, whether effects are disabled and which
 * outfit parts are hidden on players. CheckRules applies both rules to one creature.
 * ApplyEffectRule and ApplyOutfitRule store new settings on the singleton instance and then re-run
 * the matching rule over every entity in EntityManager. When the effect rule is off, every
 * creature gets effects. When it is on, listed entity types keep effects, listed monster types
 * depend on the monster type ID list, and every other type loses them.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityCommon;
using GameState;

namespace GameLogic
{
    public class OtherCullRules : Singleton<OtherCullRules>
    {
        bool m_enableEffectRule;

        /// <summary>
        /// This list defaults to MAIN_PLAYER and BOSS, and SetEnableEffectRuleEntityType replaces
        /// it wholesale.
        /// </summary>
        List<ConfigData.eEntityType> m_enableEffectRuleEntityType = new List<ConfigData.eEntityType>();
        public List<int> m_invisbleOutfit;
        public List<ConfigData.eEntityType> m_enableEffectRuleMonsterType = new List<ConfigData.eEntityType>();
        /// <summary>
        /// These are monster types, as reported by MonsterModel, whose effects are disabled while
        /// the rule is on.
        /// </summary>
        public List<int> m_disableEffectRuleMonsterTypeID = new List<int>();

        public OtherCullRules()
        {
            m_enableEffectRuleEntityType.Add(ConfigData.eEntityType.MAIN_PLAYER);
            m_enableEffectRuleEntityType.Add(ConfigData.eEntityType.BOSS);
        }

        public void CheckRules(Creature cc)
        {
            DOApplyEffectRule(cc);
            DOApplyOutfitRule(cc, false);
        }

        protected void DOApplyEffectRule(Creature cc)
        {
            if (m_enableEffectRule)
            {
                var et = cc.EntityType;
                // The entity-type list is checked first, so a type that appears in both lists
                // always keeps its effects.
                if (m_enableEffectRuleEntityType.Contains(et))
                {
                    cc.disableEffect = false;
                }
                else if (m_enableEffectRuleMonsterType.Contains(et))
                {
                    // An empty ID list lets every creature of a listed type keep its effects.
                    // Otherwise the monster ID in slot 0 of EntityAttr is looked up, and an
                    // unknown monster loses its effects. For example, with the list {5}, monster
                    // type 5 is disabled and type 7 is not.
                    if (m_disableEffectRuleMonsterTypeID.Count > 0)
                    {
                        int mid = cc.EntityAttr.GetIntGuard(0);
                        var mtype = GameState.MonsterModel.Instance().GetMonster(mid);
                        if(mtype !=null)
                            cc.disableEffect = m_disableEffectRuleMonsterTypeID.Contains(mtype.monsterType);
                        else
                            cc.disableEffect = true;
                    }
                    else
                    {
                        cc.disableEffect = false;
                    }
                }
                else
                {
                    cc.disableEffect = true;
                }
            }
            else
                cc.disableEffect = false;
        }

        public void SetEnableEffectRuleEntityType(int[] input)
        {
            List<ConfigData.eEntityType> tmp = new List<ConfigData.eEntityType>();
            for (int i = 0; i < input.Length; i++)
            {
                tmp.Add((ConfigData.eEntityType)input[i]);
            }
            this.m_enableEffectRuleEntityType = tmp;

        }

        public void SetEnableEffectRuleMonsterType(int[] input)
        {
            List<ConfigData.eEntityType> tmp = new List<ConfigData.eEntityType>();
            for (int i = 0; i < input.Length; i++)
            {
                tmp.Add((ConfigData.eEntityType)input[i]);
            }
            OtherCullRules.Instance().m_enableEffectRuleMonsterType = tmp;
        }

        public void SetDisableEffectRuleMonsterTypeID(int[] input)
        {
            // The array is copied into a new list, so later edits to input have no effect; a null
            // input throws.
            OtherCullRules.Instance().m_disableEffectRuleMonsterTypeID = new List<int>(input);
        }

        public void ApplyEffectRule(bool enable)
        {
            OtherCullRules.Instance().m_enableEffectRule = enable;

            var ents = GameLogic.EntityManager.Instance.Entities;
            foreach (var kv in ents)
            {
                OtherCullRules.Instance().DOApplyEffectRule(kv.Value);
            }
        }


        void DOApplyOutfitRule(Creature cc, bool refresh)
        {
            // Only the PLAYER type is affected, so MAIN_PLAYER and all other types return without
            // any change.
            if (cc.EntityType != ConfigData.eEntityType.PLAYER)
            { return; }

            cc.SetOutfitInVisible(m_invisbleOutfit, refresh);
        }

        public void ApplyOutfitRule(int[] parts, bool refresh)
        {
            // A null or empty array stores null, and that null is passed as-is to
            // SetOutfitInVisible for every player.
            if(parts == null || parts.Length == 0)
            {
                OtherCullRules.Instance().m_invisbleOutfit = null;
            }
            else
            {
                OtherCullRules.Instance().m_invisbleOutfit = new List<int>(parts);
            }
            var ents = GameLogic.EntityManager.Instance.Entities;
            foreach (var kv in ents)
            {
                OtherCullRules.Instance().DOApplyOutfitRule(kv.Value, refresh);
            }
        }
    }
}
