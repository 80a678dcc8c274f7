/*
 * When the task starts, stores the player avatar's GameObject in a shared variable, then succeeds
 * on the first update.
 */
using UnityEngine;
using GameState;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("获得主角")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"),TaskIcon("Assets/Icons/GetPlayerAvatar.png")]
    public class GetPlayerAvatar : Action
    {
        public SharedGameObject playerAvatar;
        public override void OnAwake()
        {
        }
        public override void OnStart()
        {
            // Read from PlayerAvatarControl on each start. HasPlayer is not checked here.
            playerAvatar.Value = GameState.PlayerAvatarControl.PlayerAvatar.gameObject;
        }
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
