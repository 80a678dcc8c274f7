using UnityEngine;

namespace GameState.RemoteCmd
{
    public static class MoveManager
    {
        // The ground direction the joystick is moving the local player in (zero while it is not).
        public static Vector3 GetCurrJoystickMoveDirection()
        {
            GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
            if (player == null || !PlayerAvatarControl.IsJoyMove)
            {
                return Vector3.zero;
            }
            Vector3 dir = player.ThisTransform.forward;
            dir.y = 0;
            return dir.normalized;
        }
    }
}
