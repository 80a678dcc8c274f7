/*
 * Behavior tree action configured with a tree group, a behavior path, a wait-for-completion option
 * and named shared variables, with private fields for a creature, a Behavior reference and a
 * completion flag.
 */
using UnityEngine;
using System;
using Common;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.Events;
using LuaInterface;
using GameLogic;
using ConfigData;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("外部行为树")]
    [TaskDescription("Start a new behavior tree and return success after it has been started.")]
    [TaskIcon("{SkinColor}StartBehaviorTreeIcon.png"), HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class StartExternalBehavior : Action
    {
        [Tooltip("行为组")]
        public eBehaviorTreeType WhichTree;
        [Tooltip("行为路径")]
        public SharedString BehaviorName;
        [Tooltip("等待该行为完成")]
        public SharedBool waitForCompletion = false;

        private Creature mCreature;
        private bool behaviorComplete;
        private Behavior behavior;

        public SharedNamedVariable[] variables;
    }
}
