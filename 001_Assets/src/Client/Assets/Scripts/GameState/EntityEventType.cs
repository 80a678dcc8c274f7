/*
 * Integer constants that alias eEntityEvent values. ePlayerTouchTerrain and ePlayerTouchActor both
 * map to eTouchMove, so they share one value.
 */
using GameLogic;

namespace Framework
{
    public static class EntityEventType
    {
        public const int eStopMove = (int)eEntityEvent.eResetPosition;
        public const int ePlayerEnterDisabledTeleport = (int)eEntityEvent.eTeleportDisable;
        public const int ePlayerTouchTerrain = (int)eEntityEvent.eTouchMove;
        public const int ePlayerTouchActor = (int)eEntityEvent.eTouchMove;
        public const int ePlayerJoystickMove = (int)eEntityEvent.eJoystickMove;
    }
}
