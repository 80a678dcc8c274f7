/*
 * Enums for the command system: charge stages and charge kinds, messages that interrupt, stop or
 * charge a cast, priorities, run states, tags and the list of command types.
 */
namespace GameState.Command
{
    public enum ChargeStage
    {
        eCharging,
        eChild,
        eReleasing,
    }

    public enum SpellChargeType
    {
        eCharge,
        ePowerup,
    }

    public enum eCommandMessage
    {
        eInterrupt,
        eStopCast,
        eChargeCast,
    }

    public enum eCommandPriority
    {
        /// <summary>
        /// Values rise with declaration order, from eNone 0 up to eCPtrigger 11, so any numeric
        /// comparison of priorities depends on this order.
        /// </summary>
        eNone,
        eWalk,
        eMove,
        eCastSkill,
        eAwake,
        eRunningSkill,
        eDisabled,
        eBorn,
        eDead,
        eAdd,
        ePassiveSkill,
        eCPtrigger,
    }

    public enum eCommandState
    {
        eNone,
        eFail,
        eRunning,
        eSuccess,
        eInterrupt,
    }

    public enum eCommandTag
    {
        eNone,
        eChargeSkill,
        eChannelSkill,
        eTurn,
        eHitFlow,
        eHitReact,
    }

    public enum eCommandType
    {
        /// <summary>
        /// eInvalid is -1 and eAnyCommand is 0; eMax ends at 24, the count of real command types.
        /// </summary>
        eInvalid = -1,
        eAnyCommand = 0,
        eAnyCommandEXT,
        eAnyCommandMove,
        eTeleportCommand,
        eMoveCommand,
        eWalkCommand,
        eWalkNetSyncCommand,
        eAStarCommand,
        eCastSkillCommand,
        eCastSkillWithTimeCommand,
        ePlayerSkillCommand,
        ePlayerSkillWithTimeCommand,
        ePlayerSkillChannel,
        eBornCommand,
        ePlayerSkillCharged,
        eDeadCommand,
        eJumpCommand,
        eWalkNavMeshCommand,
        eCastTriggeredSkill,
        eHitReactCommand,
        eAwakeCommand,
        eFlowReactCommand,
        eCollectCommand,
        eReliveCommand,
        eMax,
    }
}
