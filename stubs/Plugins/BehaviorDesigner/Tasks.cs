// Stand-in for Behavior Designer's task base classes (plug-in not available here): called members only.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;

        [SerializeField]
        private string friendlyName = "";

        internal bool isRunning;

        public Behavior Owner { get; set; }

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnPause(bool paused)
        {
        }

        public virtual void OnBehaviorRestart()
        {
        }

        public virtual void OnBehaviorComplete()
        {
        }

        public virtual void OnReset()
        {
        }

        public virtual void OnDrawGizmos()
        {
        }

        protected T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        protected GameObject GetDefaultGameObject(GameObject go)
        {
            return go == null ? gameObject : go;
        }

        internal void Bind(Behavior owner)
        {
            Owner = owner;
            gameObject = owner.gameObject;
            transform = owner.transform;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(friendlyName) ? GetType().Name : friendlyName;
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    public abstract class ParentTask : Task
    {
        [SerializeField]
        protected List<Task> children;

        // The children that were running when the tree last ticked (more than one under a parallel parent).
        internal List<int> runningChildren = new List<int>();
        internal TaskStatus lastChildStatus;

        public List<Task> Children
        {
            get { return children; }
            private set { children = value; }
        }

        public virtual int MaxChildren()
        {
            return int.MaxValue;
        }

        public virtual int CurrentChildIndex()
        {
            return 0;
        }

        public virtual bool CanExecute()
        {
            return true;
        }

        public virtual TaskStatus Decorate(TaskStatus status)
        {
            return status;
        }

        public virtual bool CanRunParallelChildren()
        {
            return false;
        }

        public virtual void OnChildStarted()
        {
        }

        public virtual void OnChildStarted(int childIndex)
        {
        }

        public virtual void OnChildExecuted(TaskStatus childStatus)
        {
        }

        public virtual void OnChildExecuted(int childIndex, TaskStatus childStatus)
        {
        }

        public virtual TaskStatus OverrideStatus(TaskStatus status)
        {
            return status;
        }

        public void AddChild(Task child, int index)
        {
            if (children == null)
            {
                children = new List<Task>();
            }
            if (index < 0 || index > children.Count)
            {
                index = children.Count;
            }
            children.Insert(index, child);
        }
    }

    public abstract class Composite : ParentTask
    {
    }

    public abstract class Decorator : ParentTask
    {
        public override int MaxChildren()
        {
            return 1;
        }
    }
}
