/*
 * A block rule culls each remaining candidate that matches its condition and removes it from the
 * candidate list, so rules checked later do not see it. In this class Check always returns false.
 * m_condition must be set before Check or OnRuleAddTo runs.
 */
using System;
using ActorSystem;
using UnityEngine;

namespace GameLogic
{
    public class EntityBlockRule
    {
        public int m_sortOrder;

        public EntityAttrConditionEval m_condition = null;

        public bool enabled = true;

        /// <summary>
        /// Sorts ascending: sort orders 2 and 5 give -3, so a comes first.
        /// </summary>
        public static int SortFunc(EntityBlockRule a, EntityBlockRule b)
        {
            return a.m_sortOrder - b.m_sortOrder;
        }

        public virtual bool Check(EntityCullRuleBook rulebook)
        {
            var candidate = rulebook.mCandidate;
            if (!enabled)
                return false;

            // Walking backward lets RemoveAt run without skipping the next candidate.
            for (int i = candidate.Count - 1; i >= 0; --i)
            {
                Creature ent = candidate[i];

                if (m_condition.Eval(ent))
                {
                    rulebook.ToCull(ent);
                    candidate.RemoveAt(i);
                }
            }

            return false;
        }

        public virtual void OnRuleAddTo(EntityCullRuleBook rulebook)
        {
            // Adds the type only once, however often the rule is added again.
            if (!rulebook.mTypeFilter.Contains((int)m_condition.m_entityType))
                rulebook.mTypeFilter.Add((int)m_condition.m_entityType);
        }
    };

}
