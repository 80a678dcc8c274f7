/*
 * Enables one Behavior Designer tree found among the creature's components, picking the first
 * whose Group equals the group value from action data. With waitForCompletion, the action
 * subscribes to the tree's OnBehaviorEnd event and reports Running until BehaviorEnded fires;
 * otherwise it succeeds on the first update. It fails when no tree matched. OnEnd and
 * OnActionRunnerComplete remove the handler, and isMustStart makes runner completion start the
 * tree if OnStart did not. The hasStart guard, reset in OnAwake, allows one start per run.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using GameLogic;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class StartBehaviorTreeInChildrenAction : Action
    {
        public int group = 0;
        public bool waitForCompletion = false;
        public bool isMustStart = false;
        private bool hasStart = false;
        private bool behaviorComplete = false;
        private Behavior behavior = null;
        /// <summary>
        /// True only while BehaviorEnded is subscribed; both removal paths check and clear it so
        /// the handler is taken off once.
        /// </summary>
        private bool needCleanup = false;

        public override ActionType typeid
        {
            get
            {
                return ActionType.StartBehaviorTreeInChildren;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            group = data.ReadInt32();
            waitForCompletion = data.ReadBool();
            isMustStart = data.ReadBool();
        }

        //-------------------------------------------------------------------
        public override void OnAwake()
        {
            hasStart = false;
            behaviorComplete = false;
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            StartChildrenBehavior(waitForCompletion);
        }

        //-------------------------------------------------------------------
        private void BehaviorEnded(Behavior behavior)
        {
            behaviorComplete = true;
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            // No tree matched the group, or the search has not run, so the action fails.
            if (behavior == null)
            {
                return ActionStatus.Failure;
            }

            if (waitForCompletion && !behaviorComplete)
            {
                return ActionStatus.Running;
            }

            return ActionStatus.Success;
        }

        //-------------------------------------------------------------------
        public override void OnEnd()
        {
            if (behavior != null && needCleanup)
            {
                needCleanup = false;
                behavior.OnBehaviorEnd -= new Behavior.BehaviorHandler(BehaviorEnded);
            }
        }

        //-------------------------------------------------------------------
        public override void OnActionRunnerComplete()
        {
            if (isMustStart)
            {
                // Starts without waiting because the runner is finishing; if OnStart already ran,
                // hasStart turns this into a no-op.
                StartChildrenBehavior(false);
            }
            else if (needCleanup)
            {
                behavior.OnBehaviorEnd -= new Behavior.BehaviorHandler(BehaviorEnded);
                needCleanup = false;
            }

            // Clearing the reference means a later run must find the tree again through
            // StartChildrenBehavior.
            behavior = null;
        }
        private void StartChildrenBehavior(bool needWaitForCompletion)
        {
            if (hasStart)
            {
                return;
            }
            hasStart = true;
            // GetComponentsInChildren also searches the creature's own GameObject and, with no
            // includeInactive argument, skips inactive objects; the loop keeps the first match in
            // array order.
            Behavior[] bechaviors = mCreature.GetComponentsInChildren<Behavior>();
            int iGroup = group;
            for (int i = 0; i < bechaviors.Length; i++)
            {
                if (bechaviors[i].Group == iGroup)
                {
                    behavior = bechaviors[i];
                    break;
                }
            }

            if (behavior != null)
            {
                behavior.EnableBehavior();
                if (needWaitForCompletion)
                {
                    needCleanup = true;
                    behavior.OnBehaviorEnd += new Behavior.BehaviorHandler(BehaviorEnded);
                }
            }
        }
    }
}
