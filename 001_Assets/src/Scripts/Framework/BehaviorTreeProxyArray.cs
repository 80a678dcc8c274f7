/*
 * Holds several behavior-tree components on one GameObject and drives each one by its position in
 * a list. InitBehaviors must run first, because it creates the components and builds the list that
 * every other method indexes into. Each remaining method looks up one tree by index and forwards a
 * variable write, an event or a state query to that BehaviorTreeProxy. SetupBehavior is the one
 * step that does more: it stops the tree and hands it to the BehaviorActionConfig singleton to
 * load a behavior.
 */
using AdvancedInspector;
using BehaviorDesigner.Runtime.Tasks;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityCommon;
using LuaInterface;
using GameLogic;

namespace Framework
{
    [AdvancedInspector(false)]
    public class BehaviorTreeProxyArray : Common.Scheduler
    {
        /// <summary>
        /// NoToLua keeps the list itself out of the Lua binding. Other code reaches trees only
        /// through the index-based methods below.
        /// </summary>
        [Group("行为树")]
        [Inspect]
        [NoToLua]
        [Descriptor(Name = "行为树列表")]
        public List<BehaviorTreeProxy> Behaviors;

        /// <summary>
        /// Replaces the list with a new one and adds count fresh BehaviorTreeProxy components to
        /// this GameObject. With count 0 the list is empty and every indexed call then throws.
        /// </summary>
        public void InitBehaviors(int count)
        {
            Behaviors = new List<BehaviorTreeProxy>(count);
            for (int i = 0; i < count; ++i)
            {
                // Every tree shares this GameObject, so list indices are the only way to tell the
                // trees apart.
                Behaviors.Add(gameObject.AddComponent<BehaviorTreeProxy>());
            }
        }

        /// <summary>
        /// Acts only on a tree whose status is Running, so calling this on a stopped tree does
        /// nothing. pause is forwarded as-is to the tree's DisableBehavior.
        /// </summary>
        public void DisableBehavior(int index, bool pause)
        {
            var btp = Behaviors[index];
            if (btp.ExecutionStatus == TaskStatus.Running)
                btp.DisableBehavior(pause);
        }

        /// <summary>
        /// Stops the tree without pausing before the config loads the behavior selected by
        /// behaviorIndex. This method does not call EnableBehavior itself.
        /// </summary>
        public void SetupBehavior(int index, int behaviorIndex)
        {
            var btp = Behaviors[index];
            DisableBehavior(index, false);
            UnityCommon.Singleton<BehaviorActionConfig>.Instance().SetupBehavior(btp, behaviorIndex);
        }

        public void EnableBehavior(int index)
        {
            Behaviors[index].EnableBehavior();
        }

        /// <summary>
        /// Returns the TaskStatus enum as its underlying int value.
        /// </summary>
        public int GetBehaviorState(int index)
        {
            return (int)Behaviors[index].ExecutionStatus;
        }

        public void SetBehaviorValueInt(int index, string key, int value)
        {
            Behaviors[index].SetVariableValue(key, value);
        }

        public void SetBehaviorValueBool(int index, string key, bool value)
        {
            Behaviors[index].SetVariableValue(key, value);
        }

        public void SetBehaviorValueFloat(int index, string key, float value)
        {
            Behaviors[index].SetVariableValue(key, value);
        }

        public void SetBehaviorValueString(int index, string key, string value)
        {
            Behaviors[index].SetVariableValue(key, value);
        }

        public void SetBehaviorValueTransform(int index, string key, Transform value)
        {
            Behaviors[index].SetVariableValue(key, value);
        }
        public void SetBehaviorValueVector3(int index, string key, Vector3 value)
        {
            Behaviors[index].SetVariableValue(key, value);
        }
        /// <summary>
        /// Builds a ground-plane vector with y forced to 0. For example, (3, 7) is stored as (3, 0,
        /// 7).
        /// </summary>
        public void SetBehaviorValueXZ(int index, string key, float x, float z)
        {
            Behaviors[index].SetBehaviorValueVector3(key, new Vector3(x, 0, z));
        }
        public void SetBehaviorValueStringArray(int index, string key, string[] value)
        {
            Behaviors[index].SetVariableValue(key, value);
        }

        public void SendBehaviorEvent(int index, string eventname)
        {
            Behaviors[index].SendEvent(eventname);
        }

        public void SendBehaviorEventString(int index, string eventname, string value)
        {
            Behaviors[index].SendEvent(eventname, value);
        }

        public void SendBehaviorEventVector3(int index, string eventname, Vector3 value)
        {
            Behaviors[index].SendEvent(eventname, value);
        }

        public void SendBehaviorEventStringString(int index, string eventname, string value0, string value1)
        {
            Behaviors[index].SendEvent(eventname, value0, value1);
        }

        public void SendBehaviorEventStringVector3(int index, string eventname, string value0, Vector3 value1)
        {
            Behaviors[index].SendEvent(eventname, value0, value1);
        }

        public void SendBehaviorEventVector3Vector3(int index, string eventname, Vector3 value0, Vector3 value1)
        {
            Behaviors[index].SendEvent(eventname, value0, value1);
        }

        public void SendBehaviorEventStringArray(int index, string eventname, string[] value)
        {
            Behaviors[index].SendEvent(eventname, value);
        }

        /// <summary>
        /// Unlike most setters here, this one goes through the proxy's own wrapper rather than
        /// calling SetVariableValue directly.
        /// </summary>
        public void SetBehaviorValueGameObject(int index, string key, GameObject value)
        {
            Behaviors[index].SetBehaviorValueGameObject(key, value);
        }

        public void SetBehaviorValue(int index, string key, object value)
        {
            Behaviors[index].SetVariableValue(key, value);
        }
    }
}
