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

        // Like Behavior Designer's per-tick limit: a parent that keeps re-running instant children yields until the next tick.
        private const int MaxTaskExecutionsPerTick = 100;

        private sealed class TreeState
        {
            public Behavior behavior;
            public BehaviorSource source;
            public readonly List<Task> tasks = new List<Task>();
            public int executions;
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
                    parent.runningChildIndex = -1;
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
            if (source.RootTask != null)
            {
                StartTask(source.RootTask);
            }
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
            tree.executions = 0;
            // A tree with no task (an editor-made tree, not shipped) finishes in its first tick.
            TaskStatus status = tree.source.RootTask == null ? TaskStatus.Success : Run(tree, tree.source.RootTask);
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
                if (tree.source.RootTask != null)
                {
                    StartTask(tree.source.RootTask);
                }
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
                parent.runningChildIndex = -1;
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
            tree.executions++;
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

        private TaskStatus RunParent(TreeState tree, ParentTask parent)
        {
            List<Task> children = parent.Children;
            TaskStatus childStatus = parent.lastChildStatus;
            if (parent.runningChildIndex >= 0)
            {
                int index = parent.runningChildIndex;
                TaskStatus status = Run(tree, children[index]);
                if (status == TaskStatus.Running || tree.stopped)
                {
                    return TaskStatus.Running;
                }
                parent.runningChildIndex = -1;
                childStatus = ChildExecuted(parent, status);
            }
            while (parent.CanExecute())
            {
                int index = parent.CurrentChildIndex();
                if (children == null || index < 0 || index >= children.Count || children[index] == null)
                {
                    break;
                }
                if (tree.executions >= MaxTaskExecutionsPerTick)
                {
                    parent.lastChildStatus = childStatus;
                    return TaskStatus.Running;
                }
                Call(parent, t => ((ParentTask)t).OnChildStarted());
                TaskStatus status = Run(tree, children[index]);
                if (tree.stopped)
                {
                    return TaskStatus.Running;
                }
                if (status == TaskStatus.Running)
                {
                    parent.runningChildIndex = index;
                    parent.lastChildStatus = childStatus;
                    return TaskStatus.Running;
                }
                childStatus = ChildExecuted(parent, status);
            }
            parent.lastChildStatus = childStatus;
            return parent.OverrideStatus(childStatus);
        }

        private static TaskStatus ChildExecuted(ParentTask parent, TaskStatus status)
        {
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
            if (parent != null && parent.runningChildIndex >= 0 && parent.Children != null && parent.runningChildIndex < parent.Children.Count)
            {
                EndRunning(parent.Children[parent.runningChildIndex]);
                parent.runningChildIndex = -1;
            }
            task.isRunning = false;
            Call(task, t => t.OnEnd());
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
