// Stand-in for Behavior Designer's BehaviorManager (plug-in not available here): ticks the enabled trees every frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [AddComponentMenu("")]
    public class BehaviorManager : MonoBehaviour
    {
        public static BehaviorManager instance;

        private sealed class TreeState
        {
            public Behavior behavior;
            public BehaviorSource source;
            public readonly List<Task> tasks = new List<Task>();
            public bool stopped;
        }

        private readonly List<TreeState> running = new List<TreeState>();
        private readonly Dictionary<Behavior, TreeState> paused = new Dictionary<Behavior, TreeState>();

        public static void CreateBehaviorManager()
        {
            if (instance != null)
            {
                return;
            }
            var go = new GameObject("Behavior Manager");
            instance = go.AddComponent<BehaviorManager>();
            DontDestroyOnLoad(go);
        }

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Update ticks every enabled tree on every frame, with no setting for this. The plug-in's
        /// manager can instead be set to tick at an interval in seconds, or only when Tick is
        /// called by hand.
        /// </summary>
        private void Update()
        {
            Tick();
        }

        public void Tick()
        {
            TreeState[] snapshot = running.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                TreeState tree = snapshot[i];
                if (!running.Contains(tree))
                {
                    continue;
                }
                if (tree.behavior == null)
                {
                    running.Remove(tree);
                    continue;
                }
                TickTree(tree);
            }
        }

        public void Tick(Behavior behavior)
        {
            TreeState tree = Find(behavior);
            if (tree != null)
            {
                TickTree(tree);
            }
        }

        public void EnableBehavior(Behavior behavior)
        {
            if (behavior == null || Find(behavior) != null)
            {
                return;
            }
            TreeState tree;
            if (paused.TryGetValue(behavior, out tree))
            {
                paused.Remove(behavior);
                behavior.isPaused = false;
                running.Add(tree);
                foreach (Task task in tree.tasks)
                {
                    Call(task, t => t.OnPause(false));
                }
                return;
            }
            BehaviorSource source = behavior.ActiveSource;
            if (source.RootTask == null)
            {
                // As the plug-in: a tree without a root task is not run, and so never ends.
                Debug.LogError(string.Format("The behavior \"{0}\" on GameObject \"{1}\" contains no root task. This behavior will be disabled.", source.behaviorName, behavior.gameObject.name));
                return;
            }
            tree = new TreeState { behavior = behavior, source = source };
            Collect(source.RootTask, tree.tasks);
            foreach (Task task in tree.tasks)
            {
                task.Bind(behavior);
                BindVariables(task, source);
                task.isRunning = false;
                var parent = task as ParentTask;
                if (parent != null)
                {
                    parent.runningChildren = new List<int>();
                    parent.lastChildStatus = TaskStatus.Inactive;
                }
            }
            running.Add(tree);
            behavior.ExecutionStatus = TaskStatus.Running;
            foreach (Task task in tree.tasks)
            {
                Call(task, t => t.OnAwake());
            }
            behavior.RaiseStart();
            StartTask(source.RootTask);
        }

        public void DisableBehavior(Behavior behavior)
        {
            DisableBehavior(behavior, false);
        }

        public void DisableBehavior(Behavior behavior, bool paused)
        {
            DisableBehavior(behavior, paused, TaskStatus.Success);
        }

        private void DisableBehavior(Behavior behavior, bool pause, TaskStatus status)
        {
            TreeState tree = Find(behavior);
            if (tree == null)
            {
                TreeState pausedTree;
                if (!pause && behavior != null && this.paused.TryGetValue(behavior, out pausedTree))
                {
                    this.paused.Remove(behavior);
                    behavior.isPaused = false;
                    End(pausedTree, status);
                }
                return;
            }
            running.Remove(tree);
            if (pause)
            {
                this.paused[behavior] = tree;
                behavior.isPaused = true;
                foreach (Task task in tree.tasks)
                {
                    Call(task, t => t.OnPause(true));
                }
                return;
            }
            End(tree, status);
        }

        private void End(TreeState tree, TaskStatus status)
        {
            tree.stopped = true;
            EndRunning(tree.source.RootTask);
            tree.behavior.ExecutionStatus = status;
            foreach (Task task in tree.tasks)
            {
                Call(task, t => t.OnBehaviorComplete());
            }
            tree.behavior.RaiseEnd();
        }

        private TreeState Find(Behavior behavior)
        {
            for (int i = 0; i < running.Count; i++)
            {
                if (ReferenceEquals(running[i].behavior, behavior))
                {
                    return running[i];
                }
            }
            return null;
        }

        private void TickTree(TreeState tree)
        {
            TaskStatus status = Run(tree, tree.source.RootTask);
            if (status == TaskStatus.Running || tree.stopped)
            {
                return;
            }
            Behavior behavior = tree.behavior;
            if (behavior.RestartWhenComplete)
            {
                foreach (Task task in tree.tasks)
                {
                    Call(task, t => t.OnBehaviorRestart());
                }
                behavior.RaiseRestart();
                StartTask(tree.source.RootTask);
                return;
            }
            running.Remove(tree);
            End(tree, status);
        }

        private static void StartTask(Task task)
        {
            task.isRunning = true;
            var parent = task as ParentTask;
            if (parent != null)
            {
                parent.runningChildren.Clear();
                parent.lastChildStatus = TaskStatus.Inactive;
            }
            Call(task, t => t.OnStart());
        }

        private TaskStatus Run(TreeState tree, Task task)
        {
            if (tree.stopped)
            {
                return TaskStatus.Inactive;
            }
            if (!task.isRunning)
            {
                StartTask(task);
            }
            TaskStatus status;
            var parent = task as ParentTask;
            if (parent != null)
            {
                status = RunParent(tree, parent);
            }
            else
            {
                status = TaskStatus.Failure;
                try
                {
                    status = task.OnUpdate();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (tree.stopped)
            {
                return status;
            }
            if (status != TaskStatus.Running && task.isRunning)
            {
                task.isRunning = false;
                Call(task, t => t.OnEnd());
            }
            return status;
        }

        // A parent runs its children as the plug-in's default does: the running ones go on first, then new
        // ones start while CanExecute allows, one at a time (all together under a parallel parent), and no
        // child runs twice in one pass (a repeated child runs again on the next tick).
        private TaskStatus RunParent(TreeState tree, ParentTask parent)
        {
            // Conditional aborts are not handled here: no conditional task is run again because of
            // a composite's abort type. In the plug-in, Self and LowerPriority aborts run those
            // conditionals again each tick and can interrupt the branch that is running.
            List<Task> children = parent.Children;
            bool parallel = parent.CanRunParallelChildren();
            TaskStatus childStatus = parent.lastChildStatus;
            foreach (int index in parent.runningChildren.ToArray())
            {
                TaskStatus status = Run(tree, children[index]);
                if (tree.stopped)
                {
                    return TaskStatus.Running;
                }
                if (status != TaskStatus.Running)
                {
                    parent.runningChildren.Remove(index);
                    childStatus = ChildExecuted(parent, index, status, parallel);
                }
            }
            int last = -1;
            while ((parallel || parent.runningChildren.Count == 0) && parent.CanExecute())
            {
                int index = parent.CurrentChildIndex();
                if (children == null || index < 0 || index >= children.Count || children[index] == null)
                {
                    break;
                }
                if (index == last)
                {
                    parent.lastChildStatus = childStatus;
                    return TaskStatus.Running;
                }
                last = index;
                if (parallel)
                {
                    Call(parent, t => ((ParentTask)t).OnChildStarted(index));
                }
                else
                {
                    Call(parent, t => ((ParentTask)t).OnChildStarted());
                }
                TaskStatus status = Run(tree, children[index]);
                if (tree.stopped)
                {
                    return TaskStatus.Running;
                }
                if (status == TaskStatus.Running)
                {
                    parent.runningChildren.Add(index);
                }
                else
                {
                    childStatus = ChildExecuted(parent, index, status, parallel);
                }
            }
            parent.lastChildStatus = childStatus;
            if (!parallel && parent.runningChildren.Count > 0)
            {
                return TaskStatus.Running;
            }
            TaskStatus result = parent.OverrideStatus(childStatus);
            if (result != TaskStatus.Running)
            {
                // A parallel parent that ends (a child failed) stops the children still running.
                EndRunningChildren(parent);
            }
            return result;
        }

        private static TaskStatus ChildExecuted(ParentTask parent, int index, TaskStatus status, bool parallel)
        {
            if (parallel)
            {
                Call(parent, t => ((ParentTask)t).OnChildExecuted(index, status));
                return status;
            }
            Call(parent, t => ((ParentTask)t).OnChildExecuted(status));
            return parent.Decorate(status);
        }

        private static void EndRunning(Task task)
        {
            if (task == null || !task.isRunning)
            {
                return;
            }
            var parent = task as ParentTask;
            if (parent != null)
            {
                EndRunningChildren(parent);
            }
            task.isRunning = false;
            Call(task, t => t.OnEnd());
        }

        private static void EndRunningChildren(ParentTask parent)
        {
            foreach (int index in parent.runningChildren)
            {
                EndRunning(parent.Children[index]);
            }
            parent.runningChildren.Clear();
        }

        private static void Collect(Task task, List<Task> tasks)
        {
            if (task == null || tasks.Contains(task))
            {
                return;
            }
            tasks.Add(task);
            var parent = task as ParentTask;
            if (parent != null && parent.Children != null)
            {
                foreach (Task child in parent.Children)
                {
                    Collect(child, tasks);
                }
            }
        }

        // Shared fields named after a tree variable use that variable; unset ones get a fresh instance, as the tree loader gives them.
        private static void BindVariables(Task task, BehaviorSource source)
        {
            foreach (FieldInfo field in TaskCopier.TaskFields(task.GetType()))
            {
                if (!typeof(SharedVariable).IsAssignableFrom(field.FieldType))
                {
                    continue;
                }
                var variable = field.GetValue(task) as SharedVariable;
                if (variable == null)
                {
                    if (!field.FieldType.IsAbstract && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    {
                        field.SetValue(task, Activator.CreateInstance(field.FieldType));
                    }
                    continue;
                }
                if (variable.IsShared && !string.IsNullOrEmpty(variable.Name))
                {
                    SharedVariable shared = source.GetVariable(variable.Name);
                    if (shared != null && field.FieldType.IsInstanceOfType(shared))
                    {
                        field.SetValue(task, shared);
                    }
                }
            }
        }

        private static void Call(Task task, Action<Task> callback)
        {
            try
            {
                callback(task);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
