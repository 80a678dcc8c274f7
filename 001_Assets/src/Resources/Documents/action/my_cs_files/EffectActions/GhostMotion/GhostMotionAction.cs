/*
 * Turns on an EffectGhostMotion component on the creature and controls when it is switched off
 * again. ReadActionData loads the settings from serialized data. OnAwake finds or adds the
 * component and copies the settings into it. OnStart either schedules a timed shutdown or leaves
 * the effect running until OnActionRunnerComplete. OnUpdate always reports success, so the effect
 * outlives the action's own update.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using BehaviorDesigner.Runtime;
using GameState;
using GameEffects;
using UnityCommon;
using ActorSystem;

namespace ActionSystem
{
    public class GhostMotionAction : Action
    {
        /// <summary>
        /// When true, the effect stays on until OnActionRunnerComplete; when false, it is switched
        /// off after duration seconds.
        /// </summary>
        public bool utilActionComplete = false;
        public List<eBodyParts> includeParts = new List<eBodyParts>();
        public float duration = 0;
        public float ghostInterval = 0;
        public float ghostLifeCycle = 0;
        public Color ghostColor = Color.gray;

        private GameObject targetGo = null;
        private EffectGhostMotion ghostMotion = null;

        public override ActionType typeid
        {
            get
            {
                return ActionType.GhostMotion;
            }
        }


        /// <summary>
        /// Reads must follow the serialized order: flag, three floats, color, then a part count
        /// followed by that many Int32 enum values.
        /// </summary>
        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            utilActionComplete = data.ReadBool();
            duration = data.ReadFloat();
            ghostInterval = data.ReadFloat();
            ghostLifeCycle = data.ReadFloat();
            ghostColor = data.ReadColor();
            // A count of zero or less reads no parts and leaves includeParts unchanged.
            int partsCount = data.ReadInt32();
            for (int i = 0; i < partsCount; i++)
            {
                includeParts.Add((eBodyParts)data.ReadInt32());
            }
        }

        public override void OnAwake()
        {
            // Reuses a component already on the creature, so later settings overwrite earlier ones
            // on that shared component.
            ghostMotion = mCreature.gameObject.GetComponent<EffectGhostMotion>();
            if (ghostMotion == null)
            {
                ghostMotion = mCreature.gameObject.AddComponent<EffectGhostMotion>();
            }

            ghostMotion.ghostInterval = ghostInterval;
            ghostMotion.ghostLifeCycle = ghostLifeCycle;
            ghostMotion.ghostColor = ghostColor;
            ghostMotion.includeParts = includeParts;
            ghostMotion.enabled = true;
        }

        public override void OnStart()
        {
            if (!utilActionComplete)
            {
                // The coroutine runs on the creature rather than on the action, so the timer keeps
                // going after OnUpdate returns Success.
                mCreature.StartCoroutine(DoGhostMotionDisable(duration));
            }
        }

        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }

        //-------------------------------------------------------------------
        public override void OnEnd()
        {
        }



        //-------------------------------------------------------------------
        public override void OnActionRunnerComplete()
        {
            // Also disables the effect when mHasStarted is false, because OnAwake already enabled
            // it and no timed shutdown was scheduled.
            if (utilActionComplete || !mHasStarted)
            {
                ghostMotion.enabled = false;
            }
        }

        private IEnumerator DoGhostMotionDisable(float deley)
        {
            // For example, a duration of 1.5 switches the effect off 1.5 seconds of scaled game
            // time after OnStart.
            yield return new WaitForSeconds(deley);
            ghostMotion.enabled = false;
        }
    }
}
