/*
 * Behavior tree action that sends its flag to the player avatar's AI manager event at task start,
 * then succeeds on the first update.
 */
using GameLogic;
using GameState;
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("AI"), TaskDescription("AIManager事件")]
    [TaskIcon("{SkinColor}OnAIManagerEvent.png"), HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class OnAIManagerEvent : Action
    {
        [Tooltip("是否开启AI")]
        public bool flag;

        public override void OnStart()
        {
            // Without a player the call is skipped and the task still succeeds.
            if (PlayerAvatarControl.HasPlayer)
                PlayerAvatarControl.PlayerAvatar.OnAIManagerEvent(flag);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
