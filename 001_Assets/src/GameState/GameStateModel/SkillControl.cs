using System.Collections.Generic;
using ConfigData;
using GameEffects;
using GameLogic;
using GameState.Command;
using Protocols;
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

        // Nothing to register or set up: the skill packets go to Lua, but for the pets' (34/15, which PetInterface
        // registers); like MoveControl's and BufferControl's, these steps have nothing to do.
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

        // Loads the effects of the skill's actions into the effect pool and keeps them there (GameEffectMgr.Preload).
        public static void PreLoadSkillEffects(int skillID)
        {
            List<int> effects = GetSkillEffectIDs(skillID);
            for (int i = 0; i < effects.Count; ++i)
            {
                GameEffectMgr.Instance.Preload(effects[i]);
            }
        }

        // Keeps the effects of the skill's actions in the effect pool, or lets them go.
        public static void SetSkillEffectCache(int skillID, bool cache)
        {
            List<int> effects = GetSkillEffectIDs(skillID);
            for (int i = 0; i < effects.Count; ++i)
            {
                GameEffectMgr.Instance.SetCache(effects[i], cache);
            }
        }

        // The effects that SkillEffectCreator plays for the skill's actions (before, main and after).
        static List<int> GetSkillEffectIDs(int skillID)
        {
            List<int> effects = new List<int>();
            SkillModel model = Singleton<SkillModel>.Instance();
            skillconfig config = model.GetSkill(skillID, false);
            if (config == null)
            {
                return effects;
            }
            List<int> actions = new List<int>();
            actions.Add(config.preActionId);
            actions.Add(config.mActionId);
            if (config.eActionId != null)
            {
                actions.AddRange(config.eActionId);
            }
            for (int i = 0; i < actions.Count; ++i)
            {
                skillaction action = actions[i] > 0 ? model.GetSkillAction(actions[i], false) : null;
                if (action == null)
                {
                    continue;
                }
                if (action.effid != null && action.effid.Count > 0)
                {
                    effects.Add(action.effid[0]);
                }
                AddHitEffectIDs(action.hiteff, effects);
                AddHitEffectIDs(action.effid_arrive, effects);
            }
            return effects;
        }

        // As SkillEffectCreator reads a hit effect: one id, or a position type then the ids it picks from.
        static void AddHitEffectIDs(List<int> param, List<int> effects)
        {
            if (param == null || param.Count == 0)
            {
                return;
            }
            if (param.Count < 2)
            {
                effects.Add(param[0]);
                return;
            }
            int last = param.Count == 2 ? 1 : param.Count - 2;
            for (int i = 1; i <= last; ++i)
            {
                if (param[i] != 0)
                {
                    effects.Add(param[i]);
                }
            }
        }

        // No code of the project draws damage numbers by entity type (they were the Lua UI's), so the
        // UI's choice has nothing to reach.
        public static void AddShowDamegeType(eEntityType type)
        {
        }

        public static void RemoveShowDamgeType(eEntityType type)
        {
        }

        // A missile of a skill whose damage waits for its flight (skillaction.delayFly) reached its target.
        public static void Req_FlyHit(long srcHandle, Creature target, uint skillID)
        {
            if (target == null)
            {
                return;
            }
            Protocol_34.Protocol_16_send(srcHandle, target.Handle, skillID);
        }

        // Shows an alarm region of a skill at basePos, turned to angleY. Its art is the alarm alarmID in the given
        // colour: alarm ids carry the colour in their last digit, as GameEffectMgr.CreateAlarmFan/Rect/Circle make
        // them. The range of the action, when one is given, sizes it as those do.
        public static EffectAlarmRegion CreateAlarmRegion(skillaction action, int alarmID, Vector3 basePos, float angleY, int color)
        {
            EffectAlarmRegion alarm = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayAlarm(alarmID + color);
            if (alarm == null)
            {
                return null;
            }
            alarm.transform.position = new Vector3(basePos.x, basePos.y + GameEffectMgr.AlarmYOffset, basePos.z);
            alarm.transform.eulerAngles = new Vector3(0f, angleY, 0f);
            if (action != null && action.RangeParam != null && action.RangeParam.Count > 0)
            {
                float size = action.RangeParam[0] * 0.01f;
                switch ((eSkillConfigRangeType)action.rangeType)
                {
                    case eSkillConfigRangeType.RANGE_TYPE_RECT:
                        float length = action.RangeParam.Count > 1 ? action.RangeParam[1] * 0.01f : size;
                        alarm.transform.localScale = new Vector3(size, 1f, length / EffectAlarmRegion.RectPrefabLength);
                        break;
                    case eSkillConfigRangeType.RANGE_TYPE_FAN:
                    case eSkillConfigRangeType.RANGE_TYPE_CIRCLE:
                        alarm.transform.localScale = new Vector3(size, 1f, size);
                        break;
                }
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
