/*
 * Runs its child only while a shared bool is true, and only until the child has reported once.
 * OnChildExecuted stores the child's status, or Success when UseChildTaskResult is off. From then
 * on CanExecute returns false. OnEnd and OnAwake clear the stored status.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("条件判断")]
    [TaskDescription("移动到目标点")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/IfConditionBool.png")]
    public class IfConditionBool : Decorator
    {
        public SharedBool ConditionBool;
        TaskStatus executionStatus = TaskStatus.Inactive;
        public bool UseChildTaskResult = true;
        public override void OnAwake()
        {
            executionStatus = TaskStatus.Inactive;
        }
        public override void OnEnd()
        {
            executionStatus = TaskStatus.Inactive;
        }
        public override bool CanExecute()
        {
            if (executionStatus == TaskStatus.Success || executionStatus == TaskStatus.Failure)
            {
                return false;
            }
            return ConditionBool.Value;
        }

        public override void OnChildExecuted(TaskStatus childStatus)
        {
            if (UseChildTaskResult)
            {
                executionStatus = childStatus;
            }
            else
            {
                executionStatus = TaskStatus.Success;
            }
        }
        /// <summary>
        /// Clearing the flag on completion and on reset means something must set it true again
        /// before the child can run.
        /// </summary>
        public override void OnBehaviorComplete()
        {
            ConditionBool.Value = false;
        }
        public override void OnReset()
        {
            ConditionBool.Value = false;
        }
    }
}
