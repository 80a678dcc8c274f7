/*
 * Decides whether a skill may target a given creature. CheckCondition looks up the skill and its
 * action through the SkillModel singleton, then tests the action's relation code, then its list of
 * condition codes. Both codes index static handler tables, and the sign of a condition code
 * selects negation. The target passes if any one condition holds, or if the list is null or empty.
 */
using UnityEngine;

using GameState;
using GameLogic;
using ConfigData;
using Common;

#region Skill Condition
public class SkillCondition
{
    public delegate bool HandlerCheckCondition(Creature tar);

    /// <summary>
    /// Indexed by skillaction.relation. Entry 0 accepts every target, including null; 1 and 2 ask
    /// the local player avatar whether the target is an enemy or friendly. Any other value fails in
    /// _CheckRelation.
    /// </summary>
    private static HandlerCheckCondition[] relationHandlers = new HandlerCheckCondition[]
        {
            IsRelationError,
            IsEnemy,
            IsFriendly,
        };

    /// <summary>
    /// Indexed by the absolute condition code. Codes 0 to 2 always fail, 3 to 13 map in order to
    /// the checks below, and 14 or more fail.
    /// </summary>
    private static HandlerCheckCondition[] condtionHandlers = new HandlerCheckCondition[]
        {
            IsConditionError,
            IsConditionError,
            IsConditionError,
            IsTeammate,
            IsPlayer,
            IsPet,
            IsMonster,
            IsCommonMonster,
            IsEliteMonster,
            IsBossMonster,
            IsBigBossMonster,
            IsWorldBossMonster,
            IsMaster,
            IsGuardNpc,
        };

    /// <summary>
    /// The conditions are ORed. With codes [-6, 5], a pet target passes at -6 because it is not a
    /// monster, and the second code is never tested.
    /// </summary>
    public static bool CheckCondition(Creature tar, int skillId)
    {
        SkillModel sm = UnityCommon.Singleton<SkillModel>.Instance();

        skillconfig sc = sm.GetSkill(skillId);
        skillaction sa = sm.GetSkillAction(sc.mActionId);
        // 检查技能对目标的关系(敌/我/友)
        if (!_CheckRelation(tar, sa.relation))
        {
            return false;
        }

        // 检查技能对目标的前置条件(怪物/玩家/队友)
        if (null == sa.fConds || 0 == sa.fConds.Count)
        {
            return true;
        }
        for (int i = 0; i < sa.fConds.Count; i++)
        {
            if (_CheckCondition(tar, sa.fConds[i]))
            {
                return true;
            }
        }
        return false;
    }

    public static bool _CheckRelation(Creature tar, int relation)
    {
        if (relation < 0 || relation >= relationHandlers.Length)
        {
            return false;
        }

        HandlerCheckCondition handler = relationHandlers[relation];
        return handler(tar);
    }

    public static bool _CheckCondition(Creature tar, int condition)
    {
        int absCondition = Mathf.Abs(condition);
        // A negative code reuses the same handler with the result inverted, so -4 means the target
        // is not a player. Out-of-range codes return false before any negation, whatever their
        // sign.
        if (absCondition < 0 || absCondition >= condtionHandlers.Length)
        {
            return false;
        }

        HandlerCheckCondition handler = condtionHandlers[absCondition];
        bool ret = condition < 0 ? !handler(tar) : handler(tar);
        return ret;
    }

    #region Relation Handler

    private static bool IsRelationError(Creature tar)
    {
        return true;
    }

    #endregion

    #region Condition Handler

    private static bool IsConditionError(Creature tar)
    {
        return false;
    }

    /// <summary>
    /// The relation is judged against PlayerAvatarControl.PlayerAvatar, not against a caster passed
    /// in.
    /// </summary>
    private static bool IsEnemy(Creature tar)
    {
        if (null == tar)
        {
            return false;
        }

        PlayerAvatar pa = PlayerAvatarControl.PlayerAvatar;
        return pa.IsEnemy(tar);
    }

    private static bool IsFriendly(Creature tar)
    {
        if (null == tar)
        {
            return false;
        }

        PlayerAvatar pa = PlayerAvatarControl.PlayerAvatar;
        return pa.IsFriendly(tar);
    }

    /// <summary>
    /// Only avatars can be teammates; other entity types fail before the team comparison.
    /// </summary>
    private static bool IsTeammate(Creature tar)
    {
        if (null == tar)
        {
            return false;
        }

        if (tar.EntityType != eEntityType.ENTITY_AVATAR)
        {
            return false;
        }

        PlayerAvatar pa = PlayerAvatarControl.PlayerAvatar;
        return EntityDefines.IsSameTeam(pa, tar as Avatar);
    }

    private static bool IsPlayer(Creature tar)
    {
        if (null == tar)
        {
            return false;
        }

        if (tar.EntityType != eEntityType.ENTITY_AVATAR)
        {
            return false;
        }
        
     	return true;
    }

    private static bool IsPet(Creature tar)
    {
        if (null == tar)
        {
            return false;
        }

        if (tar.EntityType != eEntityType.ENTITY_PET)
        {
            return false;
        }

     	return true;
    }

    private static bool IsMonster(Creature tar)
    {
        if (null == tar)
        {
            return false;
        }

        if (tar.EntityType != eEntityType.ENTITY_MONSTER)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each monster-kind check compares typeconfig.type with one fixed code. The cast is reached
    /// only for creatures whose EntityType is ENTITY_MONSTER.
    /// </summary>
    private static bool IsCommonMonster(Creature tar)
    {
        if (!IsMonster(tar)) return false;
        monstertype mt = (tar as Monster).typeconfig;

        if (mt.type != 1) return false;
        return true;
    }

    private static bool IsEliteMonster(Creature tar)
    {
        if (!IsMonster(tar)) return false;
        monstertype mt = (tar as Monster).typeconfig;

        if (mt.type != 2) return false;
        return true;
    }

    private static bool IsBossMonster(Creature tar)
    {
        if (!IsMonster(tar)) return false;
        monstertype mt = (tar as Monster).typeconfig;

        if (mt.type != 3) return false;
        return true;
    }

    private static bool IsBigBossMonster(Creature tar)
    {
        if (!IsMonster(tar)) return false;
        monstertype mt = (tar as Monster).typeconfig;

        if (mt.type != 4) return false;
        return true;
    }

    private static bool IsWorldBossMonster(Creature tar)
    {
        if (!IsMonster(tar)) return false;
        monstertype mt = (tar as Monster).typeconfig;

        if (mt.type != 5) return false;
        return true;
    }

    /// <summary>
    /// Returns false for every target, so code 12 never passes and -12 always passes.
    /// </summary>
    private static bool IsMaster(Creature tar)
    {
        return false;
    }

    private static bool IsGuardNpc(Creature tar)
    {
        if (!IsMonster(tar)) return false;
        monstertype mt = (tar as Monster).typeconfig;

        if (mt.type != 8) return false;
        return true;
    }

    #endregion
}
#endregion
