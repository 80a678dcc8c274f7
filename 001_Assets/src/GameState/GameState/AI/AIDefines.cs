/*
 * Shared names and codes for the AI layer: string constants naming AI states, one integer option,
 * and enums for AI events, manager kinds, state and task results, evade styles, skill-use steps,
 * message kinds, modes and pet tags. States are compared as plain strings, so changing a
 * constant's value breaks any text that still holds the old spelling.
 */
namespace GameState.AI
{
    public static class AIDefines
    {
        /// <summary>
        /// Each value is the constant's name without the state_ prefix, e.g. state_escape_follow
        /// holds "escape_follow".
        /// </summary>
        public const string state_idle = "idle";
        public const string state_chase = "chase";
        public const string state_follow = "follow";
        public const string state_escape_follow = "escape_follow";
        public const string state_useskill = "useskill";
        public const string state_harm = "harm";
        public const string state_away = "away";
        public const string state_heal_follow = "heal_follow";
        public const string state_heal = "heal";
        public const string state_evade = "evade";
        public const string state_lost_target = "lost_target";
        public const string state_panic = "panic";
        public const string state_purge_follow = "purge_follow";
        public const string state_purge = "purge";
        public const string state_reposition = "reposition";
        public const string state_seek_and_chase = "seek_and_chase";
        public const string state_approach_capture = "approach_capture";
        public const string state_start = "start";
        public const string state_end = "end";
        public const string state_restart = "restart";
        public const string state_pickup = "pickup";
        public const string state_error = "error";
        public const string state_dart = "dart";

        public const int option_aggressive = 0;
    }

    public enum AIEvent
    {
        eChangeSkill,
    }

    /// <summary>
    /// eNone sits at -1, so eUseSkill is 0 and a default-initialized field of this type reads as
    /// eUseSkill, not eNone.
    /// </summary>
    public enum AIManagerType
    {
        eNone = -1,
        eUseSkill = 0,
        eAttack,
        eAuto,
    }

    /// <summary>
    /// Same members in the same order as AITaskResult, so eRunning 0, eOK 1 and eFailed 2 line up
    /// and a cast between the two keeps the member name.
    /// </summary>
    public enum AIStateResult
    {
        eRunning,
        eOK,
        eFailed,
    }

    public enum AITaskResult
    {
        eRunning,
        eOK,
        eFailed,
    }

    public enum EvadeType
    {
        eTeleport,
        eWalkaway,
        eExit,
    }

    public enum UseSkillStep
    {
        eStart,
        eRunning,
        eError,
    }

    public enum eAIMessageType
    {
        eAwareEnemy,
        eRequestPurge,
        eRequestLowHP,
        eAlarmArea,
        eAlarmDodgeOK,
        eAlarmDodgeFailed,
    }

    public enum eAIMode
    {
        eIdle,
        eBattle,
    }

    public enum eAIPetTag
    {
        eProcessMessage,
        eHealThinking,
        eResponseAlarm,
        eResponsePurge,
        eResponseLifeSaving,
        eAwayOfEnemyThinking,
        eReposition,
        /// <summary>
        /// eMax is 7, the number of tags before it.
        /// </summary>
        eMax,
    }
}
