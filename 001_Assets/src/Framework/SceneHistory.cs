using System.Collections.Generic;
using GameLogic;
using UnityCommon;
using UnityEngine;

namespace Framework
{
    public class SceneHistory : SharedSingletonBehaviour<SceneHistory>
    {
        // by caster handle, then by (skill id, action id)
        readonly Dictionary<long, Dictionary<long, List<long>>> mSkillUses = new Dictionary<long, Dictionary<long, List<long>>>();

        static long SkillActionKey(int skillID, int actionID)
        {
            return ((long)skillID << 32) | (uint)actionID;
        }

        public void RecordSkillUse(long srcHandle, int skillID, int actionID, List<long> targets)
        {
            if (targets == null)
            {
                return;
            }
            Dictionary<long, List<long>> uses;
            if (!mSkillUses.TryGetValue(srcHandle, out uses))
            {
                uses = new Dictionary<long, List<long>>();
                mSkillUses[srcHandle] = uses;
            }
            long key = SkillActionKey(skillID, actionID);
            List<long> recorded;
            if (!uses.TryGetValue(key, out recorded))
            {
                recorded = new List<long>();
                uses[key] = recorded;
            }
            recorded.Clear();
            recorded.AddRange(targets);
            Debug.LogFormat("SceneHistory: {0}'s skill {1} action {2} hit {3}", srcHandle, skillID, actionID, string.Join(", ", recorded));
        }

        // The creature died or left the map: the history of its skills goes.
        public void RecordEntity(Creature creature)
        {
            if (creature != null)
            {
                mSkillUses.Remove(creature.Handle);
            }
        }

        // A creature that comes into the map starts with no history.
        public void OnEntityCreated(Creature creature)
        {
            if (creature != null)
            {
                mSkillUses.Remove(creature.Handle);
            }
        }

        // The targets that the creature's skill action was last reported to hit; null when none was.
        public List<long> GetSkillUseHistoryTargets(long srcHandle, int skillID, int actionID)
        {
            Dictionary<long, List<long>> uses;
            List<long> targets;
            if (mSkillUses.TryGetValue(srcHandle, out uses) && uses.TryGetValue(SkillActionKey(skillID, actionID), out targets))
            {
                Debug.LogFormat("SceneHistory: {0}'s skill {1} action {2} hits {3} again", srcHandle, skillID, actionID, string.Join(", ", targets));
                return targets;
            }
            return null;
        }

        public void CleanupHistory()
        {
            mSkillUses.Clear();
        }
    }
}
