using System;
using System.Collections.Generic;
using ConfigData;
using GameEffects;
using GameLogic;
using GameState.Command;
using UnityCommon;
using UnityEngine;

namespace GameState
{
    public class SkillControl : Singleton<SkillControl>, IGameStateListener
    {
        public enum SkillType
        {
            eNone = 0,
            eHarmful = 1,
            eHelpful = 2,
        }

        public class SkillUsage
        {
            public int ID;
            public byte Level;
            public bool enabled = true;
            public SkillType type;
            public SkillSlotType slotType;
            public int group;
            public int priority;
            public float CDTime;
            public float LastUseTime;
            public skillconfig config;

            public float CastRange
            {
                get { return config != null ? config.findEnemyRange : 0f; }
            }

            public List<int> AITags
            {
                get { return config != null && config.AITags != null ? config.AITags : s_NoTags; }
            }

            public bool IsInCoolDown(float now)
            {
                return LastUseTime > 0f && now - LastUseTime < CDTime;
            }

            public bool IsUsable()
            {
                return enabled && !IsInCoolDown(Time.unscaledTime);
            }
        }

        static readonly List<int> s_NoTags = new List<int>();
        static readonly HashSet<eEntityType> s_ShowDamageTypes = new HashSet<eEntityType>();
        static readonly HashSet<int> s_CachedSkillEffects = new HashSet<int>();

        // Where fly-hit requests go (the server's side); none: the request is dropped.
        public static Action<long, Creature, uint> FlyHitSender;

        public void StartupApplication()
        {
        }

        public void EnterGameState()
        {
        }

        public void LeaveGameState()
        {
            SkillModel model = Singleton<SkillModel>.Instance();
            model.UsableSkillSlot.Clear();
            model.ComboCount = 0;
        }

        public void QuitApplication()
        {
            s_CachedSkillEffects.Clear();
        }

        public static SkillUsage CreateSkillUsage(skillconfig config, SkillUsage from)
        {
            SkillUsage usage = new SkillUsage();
            usage.ID = config.id;
            usage.config = config;
            usage.type = config.IsHarmSkill ? SkillType.eHarmful : SkillType.eHelpful;
            usage.priority = config.AIPriority;
            if (from != null)
            {
                usage.Level = from.Level;
                usage.enabled = from.enabled;
                usage.slotType = from.slotType;
                usage.group = from.group;
                usage.CDTime = from.CDTime;
                usage.LastUseTime = from.LastUseTime;
            }
            return usage;
        }

        public static float GetSkillCD(int skillID)
        {
            skillconfig config = Singleton<SkillModel>.Instance().GetSkill(skillID, false);
            if (config == null || config.cooldownTime == null || config.cooldownTime.Count == 0)
            {
                return 0f;
            }
            return config.GetCDTimeWithLatency(0);
        }

        // Casts the skill now on the player's current target; false when it cannot be used.
        public static bool PlayerUseSkillSlot(SkillUsage usage, PlayerAvatar player)
        {
            if (usage == null || player == null || !player.IsSkillUsable(usage, true))
            {
                return false;
            }
            bool success = player.CommandSkill(usage.ID, usage.Level, false, player.CurrentTargetHandle);
            if (success)
            {
                player.OnSkillUse_START(usage.ID, Time.unscaledTime, true);
            }
            return success;
        }

        // Casts one of the player's normal attacks: the one at index in SkillModel.NormalAttackIDs, or the next of
        // its combo when index < 0. skillID and castRange tell which attack was tried; false when it cannot be used.
        public bool PlayerUseNormalAttackSlot(PlayerAvatar player, int index, out int skillID, out float castRange)
        {
            skillID = -1;
            castRange = 0f;
            if (player == null)
            {
                return false;
            }
            SkillUsage usage;
            List<int> attacks = Singleton<SkillModel>.Instance().NormalAttackIDs;
            if (index >= 0)
            {
                usage = index < attacks.Count ? player.FindUsableSkill(attacks[index]) : null;
            }
            else
            {
                usage = player.FindUsableAttack();
            }
            if (usage == null)
            {
                return false;
            }
            skillID = usage.ID;
            castRange = usage.CastRange;
            return PlayerUseSkillSlot(usage, player);
        }

        // Leaves the skill for the player's AI to cast as soon as it can.
        public static void ScheduleUseSkillSlot(SkillUsage usage, PlayerAvatar player)
        {
            if (player != null)
            {
                player.ScheduledSkill = usage;
            }
        }

        public static void StopCreatureSkill(Creature creature, int skillID)
        {
            if (creature == null)
            {
                return;
            }
            CastSkillBase skill = creature.RunningSkillCommand;
            if (skill != null && skill.SkillID == skillID)
            {
                creature.StopMainCommand();
            }
        }

        public static void PreLoadSkillEffects(int skillID)
        {
            s_CachedSkillEffects.Add(skillID);
        }

        public static void SetSkillEffectCache(int skillID, bool cache)
        {
            if (cache)
            {
                s_CachedSkillEffects.Add(skillID);
            }
            else
            {
                s_CachedSkillEffects.Remove(skillID);
            }
        }

        public static void AddShowDamegeType(eEntityType type)
        {
            s_ShowDamageTypes.Add(type);
        }

        public static void RemoveShowDamgeType(eEntityType type)
        {
            s_ShowDamageTypes.Remove(type);
        }

        public static void Req_FlyHit(long srcHandle, Creature target, uint skillID)
        {
            if (target == null || FlyHitSender == null)
            {
                return;
            }
            FlyHitSender(srcHandle, target, skillID);
        }

        // Shows the alarm region of a skill's action at basePos, turned to the caster's heading.
        public static EffectAlarmRegion CreateAlarmRegion(skillaction action, int alarmID, Vector3 basePos, float angleY, int color)
        {
            EffectAlarmRegion alarm = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayAlarm(alarmID);
            if (alarm != null)
            {
                alarm.transform.position = basePos;
                alarm.transform.eulerAngles = new Vector3(0f, angleY, 0f);
            }
            return alarm;
        }

        public static void CreateAlarmRegion(List<int> alarmIDs, Vector3 basePos, float angleY, int color)
        {
            if (alarmIDs == null)
            {
                return;
            }
            for (int i = 0; i < alarmIDs.Count; ++i)
            {
                CreateAlarmRegion(null, alarmIDs[i], basePos, angleY, color);
            }
        }
    }
}
