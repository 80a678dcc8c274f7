// Stand-in for Behavior Designer's built-in composites and decorators (plug-in not available here): those the shipped trees use, with the plug-in's rules.
namespace BehaviorDesigner.Runtime.Tasks
{
    // Runs its children in order: Failure at the first child that fails, Success when all succeed.
    public class Sequence : Composite
    {
        private int currentChildIndex;
        private TaskStatus executionStatus = TaskStatus.Inactive;

        public override int CurrentChildIndex()
        {
            return currentChildIndex;
        }

        public override bool CanExecute()
        {
            return children != null && currentChildIndex < children.Count && executionStatus != TaskStatus.Failure;
        }

        public override void OnChildExecuted(TaskStatus childStatus)
        {
            currentChildIndex++;
            executionStatus = childStatus;
        }

        public override void OnEnd()
        {
            executionStatus = TaskStatus.Inactive;
            currentChildIndex = 0;
        }
    }

    // Runs its children in order: Success at the first child that succeeds, Failure when all fail.
    public class Selector : Composite
    {
        private int currentChildIndex;
        private TaskStatus executionStatus = TaskStatus.Inactive;

        public override int CurrentChildIndex()
        {
            return currentChildIndex;
        }

        public override bool CanExecute()
        {
            return children != null && currentChildIndex < children.Count && executionStatus != TaskStatus.Success;
        }

        public override void OnChildExecuted(TaskStatus childStatus)
        {
            currentChildIndex++;
            executionStatus = childStatus;
        }

        public override void OnEnd()
        {
            executionStatus = TaskStatus.Inactive;
            currentChildIndex = 0;
        }
    }

    // Runs all its children at once: Failure as soon as one fails (the others are stopped), Success when all succeed.
    public class Parallel : Composite
    {
        private int currentChildIndex;
        private TaskStatus[] executionStatus = new TaskStatus[0];

        public override void OnAwake()
        {
            executionStatus = new TaskStatus[children == null ? 0 : children.Count];
        }

        public override bool CanRunParallelChildren()
        {
            return true;
        }

        public override int CurrentChildIndex()
        {
            return currentChildIndex;
        }

        public override bool CanExecute()
        {
            return currentChildIndex < executionStatus.Length;
        }

        public override void OnChildStarted(int childIndex)
        {
            currentChildIndex++;
            executionStatus[childIndex] = TaskStatus.Running;
        }

        public override void OnChildExecuted(int childIndex, TaskStatus childStatus)
        {
            executionStatus[childIndex] = childStatus;
        }

        public override TaskStatus OverrideStatus(TaskStatus status)
        {
            bool childrenComplete = true;
            for (int i = 0; i < executionStatus.Length; i++)
            {
                if (executionStatus[i] == TaskStatus.Running)
                {
                    childrenComplete = false;
                }
                else if (executionStatus[i] == TaskStatus.Failure)
                {
                    return TaskStatus.Failure;
                }
            }
            return childrenComplete ? TaskStatus.Success : TaskStatus.Running;
        }

        public override void OnEnd()
        {
            for (int i = 0; i < executionStatus.Length; i++)
            {
                executionStatus[i] = TaskStatus.Inactive;
            }
            currentChildIndex = 0;
        }
    }

    // Runs its child once and turns Success into Failure and Failure into Success.
    public class Inverter : Decorator
    {
        private TaskStatus executionStatus = TaskStatus.Inactive;

        public override bool CanExecute()
        {
            return executionStatus == TaskStatus.Inactive || executionStatus == TaskStatus.Running;
        }

        public override void OnChildExecuted(TaskStatus childStatus)
        {
            executionStatus = childStatus;
        }

        public override TaskStatus Decorate(TaskStatus status)
        {
            if (status == TaskStatus.Success)
            {
                return TaskStatus.Failure;
            }
            if (status == TaskStatus.Failure)
            {
                return TaskStatus.Success;
            }
            return status;
        }

        public override void OnEnd()
        {
            executionStatus = TaskStatus.Inactive;
        }
    }

    // Runs its child `count` times (or for ever), stopping at a failure if endOnFailure; its status is the child's last.
    public class Repeater : Decorator
    {
        public SharedInt count = 1;
        public SharedBool repeatForever;
        public SharedBool endOnFailure;

        private int executionCount;
        private TaskStatus executionStatus = TaskStatus.Inactive;

        public override bool CanExecute()
        {
            return (repeatForever.Value || executionCount < count.Value) && (!endOnFailure.Value || executionStatus != TaskStatus.Failure);
        }

        public override void OnChildExecuted(TaskStatus childStatus)
        {
            executionCount++;
            executionStatus = childStatus;
        }

        public override void OnEnd()
        {
            executionCount = 0;
            executionStatus = TaskStatus.Inactive;
        }
    }
}
