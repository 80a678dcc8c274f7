// Stand-in for Behavior Designer's Behavior, BehaviorTree, ExternalBehavior and BehaviorSource (plug-in not available here): called members only.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    // A tree's root task and variables: read from a tree asset's text form (TreeText), or set from code.
    [Serializable]
    public class BehaviorSource
    {
        public string behaviorName = "Behavior";
        private Task mRootTask;
        private List<SharedVariable> mVariables = new List<SharedVariable>();

        public Task RootTask
        {
            get { return mRootTask; }
            set { mRootTask = value; }
        }

        public List<SharedVariable> Variables
        {
            get { return mVariables; }
            set { mVariables = value ?? new List<SharedVariable>(); }
        }

        public SharedVariable GetVariable(string name)
        {
            if (name == null)
            {
                return null;
            }
            for (int i = 0; i < mVariables.Count; i++)
            {
                if (mVariables[i] != null && mVariables[i].Name == name)
                {
                    return mVariables[i];
                }
            }
            return null;
        }

        public List<SharedVariable> GetAllVariables()
        {
            return mVariables;
        }

        public void SetVariable(string name, SharedVariable sharedVariable)
        {
            if (sharedVariable == null)
            {
                return;
            }
            SharedVariable previous = GetVariable(name);
            if (previous == null)
            {
                sharedVariable.Name = name;
                sharedVariable.IsShared = true;
                mVariables.Add(sharedVariable);
            }
            else if (!ReferenceEquals(previous, sharedVariable))
            {
                previous.SetValue(sharedVariable.GetValue());
            }
        }

        internal BehaviorSource Copy()
        {
            var copy = new BehaviorSource { behaviorName = behaviorName };
            var copiedVariables = new Dictionary<SharedVariable, SharedVariable>();
            foreach (SharedVariable variable in mVariables)
            {
                copy.mVariables.Add(TaskCopier.CopyVariable(variable, copiedVariables));
            }
            copy.mRootTask = TaskCopier.CopyTask(mRootTask, copiedVariables);
            return copy;
        }
    }

    // A tree asset: a bundle's listing gives it the bytes of its text form (see TreeText).
    public abstract class ExternalBehavior : ScriptableObject, UnityEngine.StandIn.ISerializedAsset
    {
        [SerializeField]
        private BehaviorSource mBehaviorSource = new BehaviorSource();

        public BehaviorSource GetBehaviorSource()
        {
            return mBehaviorSource;
        }

        void UnityEngine.StandIn.ISerializedAsset.Deserialize(byte[] bytes)
        {
            mBehaviorSource = TreeText.Read(name, bytes);
        }
    }

    public class ExternalBehaviorTree : ExternalBehavior
    {
    }

    public abstract class Behavior : MonoBehaviour
    {
        public delegate void BehaviorHandler(Behavior behavior);

        public event BehaviorHandler OnBehaviorStart;
        public event BehaviorHandler OnBehaviorRestart;
        public event BehaviorHandler OnBehaviorEnd;

        [SerializeField]
        private bool startWhenEnabled = true;
        [SerializeField]
        private bool pauseWhenDisabled;
        [SerializeField]
        private bool restartWhenComplete;
        [SerializeField]
        private int group;
        [SerializeField]
        private ExternalBehavior externalBehavior;
        [SerializeField]
        private BehaviorSource mBehaviorSource = new BehaviorSource();

        private BehaviorSource externalCopy;
        private readonly Dictionary<Type, Dictionary<string, Delegate>> eventTable = new Dictionary<Type, Dictionary<string, Delegate>>();
        private bool hasStarted;
        internal bool isPaused;
        internal TaskStatus executionStatus = TaskStatus.Inactive;

        public bool StartWhenEnabled
        {
            get { return startWhenEnabled; }
            set { startWhenEnabled = value; }
        }

        public bool RestartWhenComplete
        {
            get { return restartWhenComplete; }
            set { restartWhenComplete = value; }
        }

        public int Group
        {
            get { return group; }
            set { group = value; }
        }

        public string BehaviorName
        {
            get { return mBehaviorSource.behaviorName; }
            set { mBehaviorSource.behaviorName = value; }
        }

        public TaskStatus ExecutionStatus
        {
            get { return executionStatus; }
            internal set { executionStatus = value; }
        }

        public ExternalBehavior ExternalBehavior
        {
            get { return externalBehavior; }
            set
            {
                if (BehaviorManager.instance != null)
                {
                    BehaviorManager.instance.DisableBehavior(this, false);
                }
                externalBehavior = value;
                externalCopy = null;
                if (startWhenEnabled && hasStarted && isActiveAndEnabled)
                {
                    EnableBehavior();
                }
            }
        }

        public BehaviorSource GetBehaviorSource()
        {
            return mBehaviorSource;
        }

        // The source that runs: the external tree's own copy when one is set, else this behavior's.
        internal BehaviorSource ActiveSource
        {
            get
            {
                if (externalBehavior == null)
                {
                    return mBehaviorSource;
                }
                if (externalCopy == null)
                {
                    externalCopy = externalBehavior.GetBehaviorSource().Copy();
                    foreach (SharedVariable variable in mBehaviorSource.Variables)
                    {
                        externalCopy.SetVariable(variable.Name, variable);
                    }
                }
                return externalCopy;
            }
        }

        public void Start()
        {
            hasStarted = true;
            if (startWhenEnabled)
            {
                EnableBehavior();
            }
        }

        public void OnEnable()
        {
            if (BehaviorManager.instance != null && isPaused)
            {
                BehaviorManager.instance.EnableBehavior(this);
            }
            else if (startWhenEnabled && hasStarted)
            {
                EnableBehavior();
            }
        }

        public void OnDisable()
        {
            DisableBehavior(pauseWhenDisabled);
        }

        public void OnDestroy()
        {
            if (BehaviorManager.instance != null)
            {
                BehaviorManager.instance.DisableBehavior(this, false);
            }
        }

        public void EnableBehavior()
        {
            BehaviorManager.CreateBehaviorManager();
            BehaviorManager.instance.EnableBehavior(this);
        }

        public void DisableBehavior()
        {
            DisableBehavior(pauseWhenDisabled);
        }

        public void DisableBehavior(bool pause)
        {
            if (BehaviorManager.instance != null)
            {
                BehaviorManager.instance.DisableBehavior(this, pause);
            }
        }

        public SharedVariable GetVariable(string name)
        {
            return ActiveSource.GetVariable(name);
        }

        public void SetVariable(string name, SharedVariable item)
        {
            ActiveSource.SetVariable(name, item);
        }

        public void SetVariableValue(string name, object value)
        {
            SharedVariable variable = GetVariable(name);
            SharedVariable shared = value as SharedVariable;
            if (variable != null)
            {
                variable.SetValue(shared != null ? shared.GetValue() : value);
                variable.ValueChanged();
                return;
            }
            // A name the active source does not declare gets a new variable here, typed by the
            // value, with SharedValue for any type not listed. Behavior Designer instead logs an
            // error for a plain value and adds no variable.
            if (shared == null)
            {
                shared = NewVariableFor(value);
            }
            SetVariable(name, shared);
        }

        private static SharedVariable NewVariableFor(object value)
        {
            SharedVariable variable;
            if (value is int)
            {
                variable = new SharedInt();
            }
            else if (value is float)
            {
                variable = new SharedFloat();
            }
            else if (value is bool)
            {
                variable = new SharedBool();
            }
            else if (value is string)
            {
                variable = new SharedString();
            }
            else if (value is Vector3)
            {
                variable = new SharedVector3();
            }
            else if (value is GameObject)
            {
                variable = new SharedGameObject();
            }
            else
            {
                variable = new SharedValue();
            }
            variable.SetValue(value);
            return variable;
        }

        public List<SharedVariable> GetAllVariables()
        {
            return ActiveSource.GetAllVariables();
        }

        public void RegisterEvent(string name, System.Action handler)
        {
            AddEvent(name, handler);
        }

        public void RegisterEvent<T>(string name, Action<T> handler)
        {
            AddEvent(name, handler);
        }

        public void RegisterEvent<T, U>(string name, Action<T, U> handler)
        {
            AddEvent(name, handler);
        }

        public void RegisterEvent<T, U, V>(string name, Action<T, U, V> handler)
        {
            AddEvent(name, handler);
        }

        public void UnregisterEvent(string name, System.Action handler)
        {
            RemoveEvent(name, handler);
        }

        public void UnregisterEvent<T>(string name, Action<T> handler)
        {
            RemoveEvent(name, handler);
        }

        public void UnregisterEvent<T, U>(string name, Action<T, U> handler)
        {
            RemoveEvent(name, handler);
        }

        public void UnregisterEvent<T, U, V>(string name, Action<T, U, V> handler)
        {
            RemoveEvent(name, handler);
        }

        public void SendEvent(string name)
        {
            var handler = FindEvent(typeof(System.Action), name) as System.Action;
            if (handler != null)
            {
                handler();
            }
        }

        public void SendEvent<T>(string name, T arg1)
        {
            var handler = FindEvent(typeof(Action<T>), name) as Action<T>;
            if (handler != null)
            {
                handler(arg1);
            }
        }

        public void SendEvent<T, U>(string name, T arg1, U arg2)
        {
            var handler = FindEvent(typeof(Action<T, U>), name) as Action<T, U>;
            if (handler != null)
            {
                handler(arg1, arg2);
            }
        }

        public void SendEvent<T, U, V>(string name, T arg1, U arg2, V arg3)
        {
            var handler = FindEvent(typeof(Action<T, U, V>), name) as Action<T, U, V>;
            if (handler != null)
            {
                handler(arg1, arg2, arg3);
            }
        }

        private void AddEvent(string name, Delegate handler)
        {
            if (name == null || handler == null)
            {
                return;
            }
            Dictionary<string, Delegate> byName;
            if (!eventTable.TryGetValue(handler.GetType(), out byName))
            {
                byName = new Dictionary<string, Delegate>();
                eventTable.Add(handler.GetType(), byName);
            }
            Delegate existing;
            byName.TryGetValue(name, out existing);
            byName[name] = Delegate.Combine(existing, handler);
        }

        private void RemoveEvent(string name, Delegate handler)
        {
            Dictionary<string, Delegate> byName;
            Delegate existing;
            if (name == null || handler == null || !eventTable.TryGetValue(handler.GetType(), out byName) || !byName.TryGetValue(name, out existing))
            {
                return;
            }
            Delegate remaining = Delegate.Remove(existing, handler);
            if (remaining == null)
            {
                byName.Remove(name);
            }
            else
            {
                byName[name] = remaining;
            }
        }

        private Delegate FindEvent(Type type, string name)
        {
            Dictionary<string, Delegate> byName;
            Delegate handler;
            if (name != null && eventTable.TryGetValue(type, out byName) && byName.TryGetValue(name, out handler))
            {
                return handler;
            }
            return null;
        }

        internal void RaiseStart()
        {
            if (OnBehaviorStart != null)
            {
                OnBehaviorStart(this);
            }
        }

        internal void RaiseRestart()
        {
            if (OnBehaviorRestart != null)
            {
                OnBehaviorRestart(this);
            }
        }

        internal void RaiseEnd()
        {
            if (OnBehaviorEnd != null)
            {
                OnBehaviorEnd(this);
            }
        }
    }

    public class BehaviorTree : Behavior
    {
    }

    // Gives each behavior its own tasks and variables, as loading a tree asset does.
    internal static class TaskCopier
    {
        internal static SharedVariable CopyVariable(SharedVariable variable, Dictionary<SharedVariable, SharedVariable> copied)
        {
            if (variable == null)
            {
                return null;
            }
            SharedVariable copy;
            if (!copied.TryGetValue(variable, out copy))
            {
                copy = (SharedVariable)MemberwiseCopy(variable);
                copied.Add(variable, copy);
            }
            return copy;
        }

        internal static Task CopyTask(Task task, Dictionary<SharedVariable, SharedVariable> copiedVariables)
        {
            if (task == null)
            {
                return null;
            }
            var copy = (Task)MemberwiseCopy(task);
            foreach (FieldInfo field in TaskFields(copy.GetType()))
            {
                object value = field.GetValue(copy);
                var variable = value as SharedVariable;
                if (variable != null)
                {
                    field.SetValue(copy, CopyVariable(variable, copiedVariables));
                    continue;
                }
                var list = value as List<Task>;
                if (list != null)
                {
                    var children = new List<Task>(list.Count);
                    foreach (Task child in list)
                    {
                        children.Add(CopyTask(child, copiedVariables));
                    }
                    field.SetValue(copy, children);
                }
            }
            return copy;
        }

        internal static IEnumerable<FieldInfo> TaskFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object MemberwiseCopy(object o)
        {
            return memberwiseClone.Invoke(o, null);
        }
    }
}
