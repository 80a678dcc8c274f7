/*
 * Extends the Behavior Designer tree component. It can swap in a named external tree taken from a
 * loader cache, and it has thin typed wrappers that set shared variables and send events.
 * Fixed-type methods like these are easier for callers that cannot use the base class's generic or
 * overloaded APIs. currentBehaviorName remembers the last tree assigned, so asking again for the
 * same name does no work.
 */
using AdvancedInspector;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace GameLogic
{
    [AdvancedInspector(true)]
    public class BehaviorTreeProxy : BehaviorTree
    {
        /// <summary>
        /// Exposes the component itself so the inspector can show the running tree.
        /// </summary>
        [Inspect]
        public BehaviorTree CurrentBehaviorTree { get { return this; } }

        /// <summary>
        /// Name of the external tree last assigned. It stays null until the first successful
        /// SetCurrentBehavior call.
        /// </summary>
        private string currentBehaviorName;

        /// <summary>
        /// Returns true if the tree is already current or was assigned now. If the name is missing
        /// from the cache, it logs an error and returns false, and the previous tree and name stay
        /// in place.
        /// </summary>
        public bool SetCurrentBehavior(string name)
        {
            // Repeat calls with the same name skip both the lookup and the reassignment.
            if (currentBehaviorName == name)
            {
                return true;
            }
            var cache = Loaders.ExternalBehaviorTreeManager.GetExternalBehaviorTree(name);
            if (cache == null)
            {
                Debug.LogErrorFormat("unable to find behavior tree {0}", name);
                return false;
            }
            // The name is recorded only after the lookup succeeds, so a failed lookup cannot mark
            // a missing tree as current.
            currentBehaviorName = name;
            ExternalBehavior = (ExternalBehavior)cache.ebt;
            return true;
        }

        public TaskStatus GetBehaviorState()
        {
            return ExecutionStatus;
        }

        public void SetBehaviorValueInt(string key, int value)
        {
            this.SetVariableValue(key, value);
        }

        public void SetBehaviorValueBool(string key, bool value)
        {
            this.SetVariableValue(key, value);
        }

        public void SetBehaviorValueFloat(string key, float value)
        {
            this.SetVariableValue(key, value);
        }

        public void SetBehaviorValueString(string key, string value)
        {
            this.SetVariableValue(key, value);
        }

        public void SetBehaviorValueTransform(string key, Transform value)
        {
            this.SetVariableValue(key, value);
        }
        public void SetBehaviorValueVector3(string key, Vector3 value)
        {
            this.SetVariableValue(key, value);
        }
        /// <summary>
        /// Writes a vector on the XZ ground plane with y = 0. For example, (1.5, -2) becomes (1.5,
        /// 0, -2).
        /// </summary>
        public void SetBehaviorValueXZ(string key, float x, float z)
        {
            this.SetBehaviorValueVector3(key, new Vector3(x, 0, z));
        }
        public void SetBehaviorValueStringArray(string key, string[] value)
        {
            this.SetVariableValue(key, value);
        }

        public void SendBehaviorEvent(string eventname)
        {
            this.SendEvent(eventname);
        }

        public void SendBehaviorEventString(string eventname, string value)
        {
            this.SendEvent(eventname, value);
        }

        public void SendBehaviorEventVector3(string eventname, Vector3 value)
        {
            this.SendEvent(eventname, value);
        }

        public void SendBehaviorEventStringString(string eventname, string value0, string value1)
        {
            this.SendEvent(eventname, value0, value1);
        }

        public void SendBehaviorEventStringVector3(string eventname, string value0, Vector3 value1)
        {
            this.SendEvent(eventname, value0, value1);
        }
        
        public void SendBehaviorEventVector3Vector3(string eventname, Vector3 value0, Vector3 value1)
        {
            this.SendEvent(eventname, value0, value1);
        }

        public void SendBehaviorEventStringArray(string eventname, string[] value)
        {
            this.SendEvent(eventname, value);
        }

        public void SetBehaviorValueGameObject(string key, GameObject value)
        {
            this.SetVariableValue(key, value);
        }

        public void SetBehaviorValue(string key, object value)
        {
            this.SetVariableValue(key, value);
        }

        /// <summary>
        /// Reads the shared variable whose name is passed in eventname. The unboxing cast throws if
        /// the stored value is not a Vector3, and an unknown name gives a null variable, so the
        /// call fails.
        /// </summary>
        public Vector3 GetBehaviorValueVector3(string eventname)
        {
            SharedVariable sp = this.GetVariable(eventname);
            return (Vector3)sp.GetValue();
        }
    }
}
