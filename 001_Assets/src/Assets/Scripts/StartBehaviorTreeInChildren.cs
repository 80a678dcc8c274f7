/*
 * Starts a child behavior tree: among the Behavior components under behaviorGameObject (or the
 * task's own object), it picks the one whose Group equals group. It can copy the owner's variables
 * into that tree by name, then enables it. The task succeeds at once or, when waitForCompletion is
 * set, stays Running until the child tree raises OnBehaviorEnd. When isMustStart is set,
 * OnBehaviorComplete tries the start again, so the child tree is started even if this task never
 * ran.
 */
using UnityEngine;
using System;
using DG.Tweening;
using GameSkills.Data;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Start a new behavior tree and return success after it has been started.")]
    [TaskIcon("{SkinColor}StartBehaviorTreeInChildren.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class StartBehaviorTreeInChildren : Action
    {
        [Tooltip("The group of the behavior tree that should be started")]
        public SharedInt group = 100;
        [Tooltip("The GameObject of the behavior tree that should be started. If null use the current behavior")]
        public SharedGameObject behaviorGameObject;
        [Tooltip("Should this task wait for the behavior tree to complete?")]
        public SharedBool waitForCompletion = false;
        [Tooltip("Should the variables be synchronized?")]
        public SharedBool synchronizeVariables;

        public bool isMustStart = true;

        private bool hasStart = false;

        // The behavior to start
        private Behavior behavior;
        // Has the behavior completed its execution
        private bool behaviorComplete = false;

        public override void OnStart()
        {
            StartChildrenBehavior();
        }

        private void StartChildrenBehavior()
        {
            if (hasStart) return;

            // GetComponentsInChildren includes the root object, so the owner's own Behavior can be
            // a candidate.
            var result = GetDefaultGameObject(behaviorGameObject.Value).GetComponentsInChildren<Behavior>();
            // The search runs only when more than one Behavior is found; with zero or one,
            // behavior keeps its earlier value, which is null at first.
            if (result.Length > 1)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    // The first match in hierarchy order wins, even when several trees share the
                    // group.
                    if (result[i].Group == group.Value)
                    {
                        behavior = result[i];
                        break;
                    }
                }
            }

            if (behavior != null)
            {
                // Each owner variable is set on the child tree under its own Name.
                var allVars = Owner.GetAllVariables();
                if (allVars != null && synchronizeVariables.Value)
                {
                    for (int i = 0; i < allVars.Count; ++i)
                    {
                        behavior.SetVariable(allVars[i].Name, allVars[i]);
                    }
                }
                behavior.EnableBehavior();

                // The handler is added only when waiting, and OnEnd removes it under the same
                // condition, so waitForCompletion must not change while the task runs.
                if (waitForCompletion.Value)
                {
                    // Cleared before subscribing so that an end from an earlier run does not
                    // count.
                    behaviorComplete = false;
                    behavior.OnBehaviorEnd += BehaviorEnded;
                }
            }
        }


        public override TaskStatus OnUpdate()
        {
            // Failure means no tree with a matching group was found.
            if (behavior == null)
            {
                return TaskStatus.Failure;
            }

            // Can can be considered successful if it doesn't want to wait for completion or
            // it wants to wait for completion but the behavior has finished running.
            if (waitForCompletion.Value && !behaviorComplete)
            {
                return TaskStatus.Running;
            }

            return TaskStatus.Success;
        }

        // A behavior has finished executing
        private void BehaviorEnded(Behavior behavior)
        {
            // Only the flag is set; the parameter is not used.
            behaviorComplete = true;
        }

        public override void OnEnd()
        {
            // Stop listening for the behavior end.
            if (behavior != null)
            {
                if (waitForCompletion.Value)
                {
                    behavior.OnBehaviorEnd -= BehaviorEnded;
                }
            }
        }

        public override void OnReset()
        {
            behaviorGameObject = null;
            // Reset defaults differ from the field initializers: group becomes 0 here, not 100.
            group = 0;
            waitForCompletion = false;
            synchronizeVariables = false;
            hasStart = false;
        }

        public override void OnBehaviorComplete()
        {
            // Starts the child tree at completion time as well.
            if (isMustStart)
            {
                StartChildrenBehavior();
            }

            base.OnBehaviorComplete();
        }
    }
}
