using GameLogic;

namespace Framework
{
    // Events the player's input raises on the player avatar's script (SceneObject.OnEntityEvent): the same
    // numbers as eEntityEvent.
    public static class EntityEventType
    {
        public const int eStopMove = (int)eEntityEvent.eResetPosition;
        public const int ePlayerEnterDisabledTeleport = (int)eEntityEvent.eTeleportDisable;
        public const int ePlayerTouchTerrain = (int)eEntityEvent.eTouchMove;
        public const int ePlayerTouchActor = (int)eEntityEvent.eTouchMove;
        public const int ePlayerJoystickMove = (int)eEntityEvent.eJoystickMove;
    }
}
