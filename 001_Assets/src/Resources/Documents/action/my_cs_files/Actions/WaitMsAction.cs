/*
 * Waits a whole number of milliseconds taken from shared int slot 0, then succeeds. OnStart
 * converts the value to seconds and clamps negatives to zero. OnUpdate returns Running until
 * scaled Time.time passes the start time plus that duration.
 */
using UnityEngine;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class WaitMsAction : Action
    {
        public int waitTime {
			get
			{
				return GetSharedVariable<int> (0);
			}
			set
			{
				SetSharedVariable (0, value);
			}
		}
        
        /// <summary>
        /// In seconds and derived once per start, so changes to the shared slot after OnStart do
        /// not affect a running wait.
        /// </summary>
        private float waitDuration;
        private float startTime;
        private float pauseTime;

        public override ActionType typeid
        {
            get
            {
                return ActionType.WaitMs;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            startTime = Time.time;
            // Example: 1500 ms becomes 1.5 s; -200 ms becomes -0.2 and is clamped to 0, so the
            // first update after time advances succeeds.
            waitDuration = waitTime * 0.001f;
            if(waitDuration < 0)
            {
                waitDuration = 0;
            }
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            if (startTime + waitDuration < Time.time)
            {
                return ActionStatus.Success;
            }
            return ActionStatus.Running;
        }

        //-------------------------------------------------------------------
        public override void OnEnd()
        {
        }

        //-------------------------------------------------------------------
        public override void OnActionRunnerComplete()
        {
        }
    }
}
