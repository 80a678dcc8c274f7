/*
 * A composite that runs just one child, chosen by the shared currentChildIndex, and finishes with
 * that child's status. CurrentChildIndex falls back to 0 for an index past the end. CanExecute
 * rejects out-of-range indexes and stops once the child has succeeded or failed.
 */
using System;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("选择调用")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=42")]
    [TaskIcon("Assets/Icons/Switcher.png")]
    [TaskCategory("条件判断")]
    public class Switcher : Composite
    {
        public SharedInt currentChildIndex;

        private TaskStatus executionStatus = TaskStatus.Inactive;

        public override int CurrentChildIndex()
        {
            if(currentChildIndex.Value < children.Count)
                return currentChildIndex.Value;
            return 0;
        }

        public override void OnChildExecuted(TaskStatus childStatus)
        {
            executionStatus = childStatus;
        }

        public override bool CanExecute()
        {
            int childIndex = currentChildIndex.Value;
            if (childIndex < 0 || childIndex >= children.Count) {
                return false;
            }
            // executionStatus holds the last child result, so a finished child ends the composite.
            return executionStatus != TaskStatus.Success && executionStatus != TaskStatus.Failure;
        }

        public override void OnEnd()
        {
            executionStatus = TaskStatus.Inactive;
            // Setting -1 makes CanExecute fail until something writes a new index before the next
            // run.
            currentChildIndex.Value = -1;
        }
    }
}
