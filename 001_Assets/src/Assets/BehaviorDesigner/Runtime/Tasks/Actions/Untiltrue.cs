/*
 * Keeps the tree waiting until a shared boolean turns true, then succeeds. With IsTrigger set, the
 * flag is cleared on success, so the next wait needs a fresh set. The flag is also cleared on
 * behavior completion and on reset.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskIcon("Assets/Icons/IsTrue.png")]
    [TaskCategory("Custom")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=123")]
    [TaskDescription("Returns success as soon as the event specified by eventName has been received.")]
    public class UntilTrue : Conditional
    {
        public SharedBool BoolValue = false;
        public bool IsTrigger = true;                   // 是不是需要自动触发一次后不再触发

        public override void OnAwake()
        {
       }

    // Returns success as soon as the event specified by eventName has been received
        public override TaskStatus OnUpdate()
        {
            // While the flag is false the task stays Running, so the parent ticks it again next
            // frame.
            if (!BoolValue.Value)
            {
                return TaskStatus.Running;
            }

            // 如果自动触发的话，触发一次后恢复复位
            if(IsTrigger)
            {
                BoolValue.Value = false;
            }

            return TaskStatus.Success;

        }

        public override void OnBehaviorComplete()
        {
            BoolValue.Value = false;
        }

        public override void OnReset()
        {
            BoolValue.Value = false;
        }
    }
}
