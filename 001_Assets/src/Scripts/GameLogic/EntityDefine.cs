/*
 * Enums for entity logic: stealth display kinds, one AI stop reason, one AI start type, abnormal
 * conditions, entity events and walk command results.
 */
namespace GameLogic
{
    public enum StealthShowType
    {
        eUnvisible,
        eTransparent,
        eOther,
    }

    public enum eAIStopReason
    {
        eInternal = 4,
    }

    public enum eAITypeStart
    {
        eKillEnemy = 1,
    }

    public enum eAbnormalConditions
    {
        eRestats,
        eForbidMove,
        eFear,
        eSlient,
        eDizzy,
        eTeleported,
        eKickable,
        eIsInteractable,
        eIsInteracting,
        eCutScene,
        eForbidJump,
        eSkillNoCD,
        eUnableSkill,
        eOnTrain,
        eStealth,
        eStory,
        eChanging,
        eFrozenMotion,
        eForbidTurnDir,
        eForbidAwake,
        eMountHidden,
        /// <summary>
        /// eMax is 21, the count of conditions; values are sequential, not bits, so OR-ing two
        /// conditions does not keep both.
        /// </summary>
        eMax,
    }

    public enum eEntityEvent
    {
        eAIStopEvent,
        eResetPosition,
        eObstacleChange,
        eRegionChange,
        eStopCollection,
        eTeleportDisable,
        eTouchMove,
        eJoystickMove,
        eChooseCantAtkTarget,
        eNoEnemyInAIHook,
    }

    public enum eWalkCommandResult
    {
        eArrived,
        eOK,
        eError,
        eBlockBySkill,
        /// <summary>
        /// Alias: eSuccess equals eOK, 1.
        /// </summary>
        eSuccess = eOK,
    }
}
