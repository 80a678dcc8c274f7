/*
 * Enums that describe configured skills: slot kinds, AI groups and AI categories, hit actions and
 * positions, targeting needs, action result codes, class, range, movement and range-center kinds,
 * and special buff conditions. Many members carry fixed numbers, and some enums share numbers with
 * each other or repeat a number inside one enum, so renumbering a member can change what a stored
 * or cast value means.
 */
using LuaInterface;
using GameState;
using Framework;
using Helper;
using Lua;

namespace GameState
{
    public enum SkillSlotType
    {
        /// <summary>
        /// eNone is 0 and slot kinds run from eAttack 1 to eAwakeEnter 5.
        /// </summary>
        eNone = 0,
        eAttack = 1,
        eSkill,
        eSpecial,
        eTeleport,
        eAwakeEnter,
    }

    public enum SkillAIGroup
    {
        eGroupHarm,
        eGroupTeleport,
        eGroupHeal,
        eGroupLifeSaving,
        eGroupPurge,
    }

    public enum SkillAIType
    {
        /// <summary>
        /// eEndHarm and eHeal are both 10, and eEndHeal and eDefenceBuff are both 12; each pair is
        /// one value at run time, ToString on it may give either name, and a switch cannot list
        /// both.
        /// </summary>
        eAtttack = 1,
        eControl = 2,
        eEndHarm = 10,
        eHeal = 10,
        eGreatHeal = 11,
        eEndHeal = 12,
        eDefenceBuff = 12,
        eAttackBuff = 13,
        ePurge = 14,
        eTeleport = 20,
        eCharge = 21,
        eDart = 22,
    }

    internal enum SkillHitAction
    {
        eNone,
        eFlash,
        ePunch,
    }

    internal enum SkillHitPos
    {
        eNone,
        eFloorWithDirection,
        eFloor,
    }

    public enum SkillInitFlag
    {
        eInital,
        eRefresh,
    }

    internal enum SkillTargeType
    {
        eNoTarget,
        ePreferTarget,
        eNeedTarget,
        /// <summary>
        /// An alias, so eSkillTarge_none equals eNoTarget, 0.
        /// </summary>
        eSkillTarge_none = eNoTarget,
    }

    public enum eSkillActionResultTypes
    {
        addbuff = 1,
        delbuff = 2,
        attack = 3,
        attackbuff = 4,
        useskill = 5,
        attackaddhp = 6,
        attacknotkill = 7,
        jumpattackbuff = 8,
        hpattack = 9,
        propertyattack = 10,
        attackskill = 11,
        attackkillskill = 12,
        attackcrialskill = 13,
        callobj = 14,
        calltrap = 15,
        runfront = 16,
        jumpfront = 17,
        catchtarget = 18,
        rapidmove = 19,
        /// <summary>
        /// Values are explicit, so listing order does not matter; jumptarget 27 sits among the 20s
        /// and rushtotarget jumps to 37.
        /// </summary>
        jumptarget = 27,
        delbufftype = 20,
        delbuffgroup = 21,
        addrandbuff = 22,
        taunt = 23,
        callmon = 24,
        cure = 25,
        channelskill = 26,
        changeProperty = 28,
        spepassive = 29,
        resetbufftime = 30,
        buffattack = 31,
        callskill = 32,
        linkpassive = 33,
        rushtotarget = 37,
    }

    public enum eSkillClassType
    {
        eNormal,
        eVocational,
        eMonster,
        eEquip,
        ePassive,
        eDisplacement,
        ePet,
        eRemarkable,
        ePetNormal,
        eTrigger,
        eMorph,
        eTeleport,
        eSpurt,
    }

    public enum eSkillConfigRangeType
    {
        RANGE_TYPE_TARGET_SINGLE,
        RANGE_TYPE_SELF_SINGLE,
        RANGE_TYPE_RECT,
        RANGE_TYPE_FAN,
        RANGE_TYPE_CIRCLE,
        RANGE_TYPE_RANG,
        RANGE_TYPE_MAP,
        RANGE_TYPE_TEAM,
        RANGE_TYPE_TARGET_POS,
    }

    public enum eSkillMoveOpp
    {
        eCastBeforeMove,
        eCastAfterMove,
    }

    public enum eSkillMovePass
    {
        ePassActorButTarget,
        ePassActor,
        ePassTerrain,
        ePassNone,
    }

    public enum eSkillMoveType
    {
        eNone,
        eTargetORPos,
        eTarget,
    }

    public enum eSkillRangeCenter
    {
        /// <summary>
        /// eNone is -1, so the default value 0 is eTarget.
        /// </summary>
        eNone = -1,
        eTarget = 0,
        eSelf,
        ePos,
        eTargetPos,
        eSelfPos,
    }

    public enum eSkillResultType
    {
        /// <summary>
        /// Implicit numbering from none 0 gives addbuff 1 through channelskill 26, the same numbers
        /// the same names carry in eSkillActionResultTypes; triggered takes callskill's 32.
        /// </summary>
        none,
        addbuff,
        delbuff,
        attack,
        attackbuff,
        useskill,
        attackaddhp,
        attacknotkill,
        jumpattackbuff,
        hpattack,
        propertyattack,
        attackskill,
        attackkillskill,
        attackcrialskill,
        callobj,
        calltrap,
        runfront,
        jumpfront,
        catchtarget,
        rapidmove,
        delbufftype,
        delbuffgroup,
        addrandbuff,
        taunt,
        callmon,
        cure,
        channelskill,
        triggered = eSkillActionResultTypes.callskill,
    }

    public enum eSpecialBuffCond
    {
        /// <summary>
        /// Powers of two, so conditions can be OR-ed: Dizzy | Silence is 3, and adding Fear gives
        /// 7.
        /// </summary>
        stSkillSpecialBuffNone = 0,
        stSkillSpecialBuffDizzy = 1,
        stSkillSpecialBuffSilence = 2,
        stSkillSpecialBuffFear = 4,
    }
}
