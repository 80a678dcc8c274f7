/*
 * Wraps a Behavior Designer BehaviorTree on the same GameObject. Start ensures a tree exists, and
 * SetCurrentBehavior swaps the external behavior it runs, looked up by name. EnableBehavior and
 * DisableBehavior start and stop it, the setters write blackboard variables, and the Send methods
 * raise tree events. Tree start, end and restart notifications are turned into the strings
 * bt_start, bt_end and bt_restart and passed to one stored callback. Every wrapper returns
 * quietly, or returns a failure value, while no tree is present.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner;
using UnityEngine;
using Loaders;

namespace ActorSystem
{
    public class ActorBehavior : MonoBehaviour
    {

        /// <summary>
        /// Name of the external behavior last applied; null until SetCurrentBehavior succeeds, and
        /// used to skip reapplying the same one.
        /// </summary>
        private string currentBehaviorName;
        private const string const_behaviorTreesStart = "bt_start";
        private const string const_behaviorTreesEnd = "bt_end";
        private const string const_behaviorTreesRestart = "bt_restart";

        /// <summary>
        /// Can be assigned through CurrentBehaviorTree before Start runs, in which case Start keeps
        /// that tree and adds no component.
        /// </summary>
        internal BehaviorTree _currentBehaviorTree;

        public string CurrentBehaviorName
        {
            get { return currentBehaviorName; }
        }

        // Use this for initialization
        void Start()
        {
            // A created tree does not run on enable, so it stays idle until EnableBehavior is
            // called, normally after SetCurrentBehavior has given it a behavior.
            if (_currentBehaviorTree == null)
            {
                _currentBehaviorTree = gameObject.AddComponent<BehaviorTree>();
                _currentBehaviorTree.BehaviorName = "ActionRunner";
                _currentBehaviorTree.StartWhenEnabled = false;
            }

        }

        // Update is called once per frame
        void Update()
        {

        }

        public bool HasBehaviorTree()
        {
            return _currentBehaviorTree != null;
        }

        /// <summary>
        /// The returned int is passed back by OnBehaviorEvent, which yields 1 instead when no
        /// callback is set or the callback throws.
        /// </summary>
        public delegate int OnBehaviorTreeEvent(string eventname);
        private OnBehaviorTreeEvent behaviorTreeEventCallback;

        public BehaviorTree CurrentBehaviorTree
        {
            get { return _currentBehaviorTree; }
            set { _currentBehaviorTree = value; }
        }

        public void SetBehaviorEvent(OnBehaviorTreeEvent eventcallback, bool handleStart, bool handleEnd, bool handleRestart)
        {
            // Tree events are subscribed only while no callback is stored yet and a tree exists.
            // Later calls only replace the callback, and the handlers already subscribed then
            // route to it, so the three flags matter only on that first call. The call therefore
            // needs the tree to exist already, after Start or after CurrentBehaviorTree was
            // assigned.
            if (behaviorTreeEventCallback == null && _currentBehaviorTree != null)
            {
                if (handleStart)
                    _currentBehaviorTree.OnBehaviorStart += OnBehaviorStart;
                if (handleEnd)
                    _currentBehaviorTree.OnBehaviorEnd += OnBehaviorEnd;
                if (handleRestart)
                    _currentBehaviorTree.OnBehaviorRestart += OnBehaviorRestart;
            }
            behaviorTreeEventCallback = eventcallback;
        }

        public void OnBehaviorEnd(Behavior behavior)
        {
            // Unity cannot start a coroutine on an inactive object, so while the object is
            // inactive the end notification is dropped and never reaches the callback.
            if(gameObject.activeSelf) StartCoroutine(OnBehaviorEndDelay());
        }

        IEnumerator OnBehaviorEndDelay()
        {
            // The bt_end callback waits two end-of-frame points, so it runs in a later frame than
            // the one in which the tree reported its end, unlike start and restart, which are
            // reported at once.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            OnBehaviorEvent(const_behaviorTreesEnd);
        }

        public void OnBehaviorStart(Behavior behavior)
        {
            OnBehaviorEvent(const_behaviorTreesStart);
        }

        public void OnBehaviorRestart(Behavior behavior)
        {
            OnBehaviorEvent(const_behaviorTreesRestart);
        }

        public int OnBehaviorEvent(string eventname)
        {
            if (behaviorTreeEventCallback != null)
            {
                // An exception from the callback is logged and swallowed, and control falls
                // through to the default return of 1.
                try
                {
                    return behaviorTreeEventCallback(eventname);
                }
                catch (System.Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            return 1;
        }

        public bool SetCurrentBehavior(string name)
        {
            if (_currentBehaviorTree == null)
            {
                return false;
            }

            // A repeated name returns true without touching the tree, so the running behavior is
            // not reset. Note that a null name before any behavior was set also matches the
            // initial null and returns true.
            if (currentBehaviorName == name)
            {
                return true;
            }

            // An unknown name returns false and leaves both the recorded name and the tree's
            // behavior as they were.
            ExternalBehaviorTreeInfo ebtInfo = ExternalBehaviorTreeManager.GetExternalBehaviorTree(name);
            if (ebtInfo == null)
            {
                return false;
            }

            currentBehaviorName = name;
            // The stored ebt object must be an ExternalBehavior, or this cast throws after the
            // name has already been recorded.
            _currentBehaviorTree.ExternalBehavior = (ExternalBehavior)ebtInfo.ebt;

            return true;
        }

        //重新开始 行为树
        public bool EnableBehavior()
        {
            if (_currentBehaviorTree == null)
            {
                return false;
            }

            _currentBehaviorTree.EnableBehavior();
            return true;
        }

        //终止 行为树
        public bool DisableBehavior(bool pause)
        {
            if (_currentBehaviorTree == null)
            {
                return false;
            }
            _currentBehaviorTree.DisableBehavior(pause);
            return true;
        }

        public int GetBehaviorState()
        {
            if (_currentBehaviorTree == null)
            {
                return -1;
            }

            // Gives -1 without a tree, otherwise the numeric value of the tree's ExecutionStatus
            // enum.
            return (int)_currentBehaviorTree.ExecutionStatus;
        }

        //设置 int 黑板数据
        public void SetBehaviorValueInt(string key, int value)
        {
            // Each blackboard setter below follows this pattern: do nothing without a tree,
            // otherwise write the value under the given variable key.
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SetVariableValue(key, value);
        }

        //设置 bool 黑板数据

        public void SetBehaviorValueBool(string key, bool value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SetVariableValue(key, value);

        }

        //设置 float 黑板数据
        public void SetBehaviorValueFloat(string key, float value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }
            _currentBehaviorTree.SetVariableValue(key, value);
        }

        //设置 string 黑板数据
        public void SetBehaviorValueString(string key, string value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SetVariableValue(key, value);
        }

        //设置 Transform 黑板数据
        public void SetBehaviorValueTransform(string key, Transform value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }
            _currentBehaviorTree.SetVariableValue(key, value);
        }

        //设置 Vector3 黑板数据
        public void SetBehaviorValueVector3(string key, Vector3 value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }
            _currentBehaviorTree.SetVariableValue(key, value);
        }

        //设置黑板 string[]数据
        public void SetBehaviorValueStringArray(string key, string[] value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }
            _currentBehaviorTree.SetVariableValue(key, value);
        }

        //向 行为树派发 事件
        public void SendBehaviorEvent(string eventname)
        {
            // Each event sender below follows this pattern: do nothing without a tree, otherwise
            // forward the event name and up to two typed arguments to the tree.
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SendEvent(eventname);
        }

        //向 行为树派发 事件 string
        public void SendBehaviorEventString(string eventname, string value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }
            _currentBehaviorTree.SendEvent<string>(eventname, value);
        }

        //向 行为树派发 事件  Vect3
        public void SendBehaviorEventVector3(string eventname, Vector3 value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SendEvent<Vector3>(eventname, value);
        }

        //向 行为树派发 事件 string:string
        public void SendBehaviorEventStringString(string eventname, string value0, string value1)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SendEvent<string, string>(eventname, value0, value1);
        }

        public void SendBehaviorEventStringVector3(string eventname, string value0, Vector3 value1)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SendEvent<string, Vector3>(eventname, value0, value1);
        }

        //向 行为树派发 事件 Vect3:Vect3
        public void SendBehaviorEventVector3Vector3(string eventname, Vector3 value0, Vector3 value1)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SendEvent<Vector3, Vector3>(eventname, value0, value1);
        }

        //向 行为树派发 事件 string[]
        public void SendBehaviorEventStringArray(string eventname, string[] value)
        {
            if (_currentBehaviorTree == null)
            {
                return;
            }

            _currentBehaviorTree.SendEvent<string[]>(eventname, value);
        }

        //从行为树黑板读取数据
        public Vector3 GetBehaviorValueVector3(string eventname)
        {
            if (_currentBehaviorTree == null)
            {
                // Without a tree, the zero vector is returned, which cannot be told apart from a
                // stored zero.
                return Vector3.zero;
            }

            // The argument is used as the blackboard variable key, not as an event.
            SharedVariable sv = _currentBehaviorTree.GetVariable(eventname);

            // The stored value is unboxed to Vector3, so the variable must hold a Vector3 or the
            // cast throws InvalidCastException.
            return (Vector3)sv.GetValue();
        }

        void OnDrawGizmosSelected()
        {

        }
    }
}
