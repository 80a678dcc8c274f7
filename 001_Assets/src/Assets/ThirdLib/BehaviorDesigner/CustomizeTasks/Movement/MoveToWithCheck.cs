/*
 * A MoveTo variant that first reads the shared IsMoving flag. If the flag is false at start, the
 * task succeeds on its first update without moving or marking the Creature as moving. Otherwise it
 * behaves like MoveTo.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("位移")]
    [TaskDescription("指定时间内移动到目标点")]
    [TaskIcon("Assets/Icons/MoveTo.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]

    //移动到指定位置，并且检查可移动状态
    public class MoveToWithCheck : MoveTo
    {
        public SharedBool IsMoving = true;
        public override void OnStart()
        {
            if (!IsMoving.Value )
            {
                // Setting Success here is what makes OnUpdate return before DoMove is called.
                executionStatus = TaskStatus.Success;
            }
            else
            {
                base.OnStart();
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (executionStatus == TaskStatus.Success)
            {
                return TaskStatus.Success;
            }

            if(executionStatus == TaskStatus.Failure)
            {
                return TaskStatus.Failure;
            }

            return DoMove();
        }
    }
}
