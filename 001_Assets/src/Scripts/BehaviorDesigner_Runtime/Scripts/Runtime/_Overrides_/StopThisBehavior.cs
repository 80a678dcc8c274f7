/*
 * Behavior tree action that disables the tree running it as soon as the task starts.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("外部行为树")]
    [TaskDescription("停止当前行为树")]
    [TaskIcon("{SkinColor}StopBehaviorTreeIcon.png"), HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class StopThisBehavior : Action
    {
        public override void OnStart()
        {
            Owner.DisableBehavior();
        }

        public override TaskStatus OnUpdate()
        {
            // Success is reported after DisableBehavior has already been called in OnStart.
            return TaskStatus.Success;
        }
    }
}
