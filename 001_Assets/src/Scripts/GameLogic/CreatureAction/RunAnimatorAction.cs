/*
 * Controls creature animation from action data. PauseAnimatorAction passes its IsPause flag to the
 * creature when it starts. RunAnimatorAction plays the animation id from shared slot 0 at the
 * speed in slot 1. It can keep reporting Running until the creature's current animation id drops
 * to zero.
 */
using UnityEngine;
using GameLogic;
using ConfigData;

namespace ActionSystem
{
    public class PauseAnimatorAction : Action
    {
        public bool IsPause = false;

        public PauseAnimatorAction()
        {
        }


        public override ActionType typeid
        {
            get { return ActionType.PauseAnimator; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            IsPause = data.ReadBool();
        }

        public override void OnActionRunnerComplete()
        {
            
        }

        public override void OnEnd()
        {
            
        }

        public override void OnStart()
        {
            // A missing creature makes this a no-op rather than an error.
            if (mCreature != null)
            {
                mCreature.PauseAnimator(IsPause);
            }
           
        }

        public override ActionStatus OnUpdate()
        {
            
            return ActionStatus.Success;
        }
    }


    public class RunAnimatorAction : Action
    {
        public RunAnimatorAction()
        {
        }
        public int AnimationID
        {
            get { return GetSharedVariable<int>(0); }
            set { SetSharedVariable(0, value); }
        }

        /// <summary>
        /// Slot 1 reads as 0 when no value is set, and that speed is passed to RunAnimator
        /// unchanged.
        /// </summary>
        protected float AnimationSpeed
        {   
            get { return GetSharedVariable<float>(1); }
            set { SetSharedVariable(1, value); }
        }

        public bool WaitAnimationUtilEnd = false;
        public bool LeaveToIdle = false;
        



        private bool failed = false;

        public override ActionType typeid
        {
            get { return ActionType.RunAnimator; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            WaitAnimationUtilEnd = data.ReadBool();
            LeaveToIdle = data.ReadBool();
        }

        public override void OnAwake()
        {
            
        }

        public override void OnStart()
        {
            int id = AnimationID;

            // A negative id means no animation: nothing is played and failed is set.
            if (id >= 0)
            {
                mCreature.RunAnimator(AnimationID, LeaveToIdle, AnimationSpeed);
            }
            else
            {
                failed = true;
            }
            
        }

        public override ActionStatus OnUpdate()
        {
            // With WaitAnimationUtilEnd set, the action reports Running on each tick while
            // CurrentAnimationID is above 0, the value of ActionDefine.AnimatorIDLE. Otherwise it
            // succeeds on the first tick.
            if (WaitAnimationUtilEnd && mCreature.CurrentAnimationID > 0)
            {
                return ActionStatus.Running;
            }
            
            return ActionStatus.Success;
        }


        public override void OnEnd()
        {
            
        }

        public override void OnActionRunnerComplete()
        {
            
        }

        public override void OnRecycle()
        {
            base.OnRecycle();
        }
    }
}
