/*
 * A conditional that succeeds while a shared bool is true. It clears that bool when the tree
 * completes or the task is reset, so each value that is set gets used by one run.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Returns success as soon as the event specified by eventName has been received.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=123")]
    [TaskIcon("Assets/Icons/IsTrue.png")]
    [TaskCategory("Custom")]
    public class IsTrue : Conditional
    {
        public SharedBool BoolValue = false;
        public override void OnAwake()
        {
        }
        public override TaskStatus OnUpdate()
        {
            // Checked on every tick; no other state is involved.
            return BoolValue.Value ? TaskStatus.Success : TaskStatus.Failure;
        }
        public override void OnBehaviorComplete()
        {
            // Writing the shared variable clears it for every task that shares it.
            BoolValue.Value = false;
            
        }
        public override void OnReset()
        {
            BoolValue.Value = false;
        }
    }
}
