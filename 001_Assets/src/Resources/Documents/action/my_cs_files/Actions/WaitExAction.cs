/*
 * Waits for the shared float in slot 0, in seconds, shortened by the shared int in slot 1 taken as
 * milliseconds, then succeeds. OnStart fixes the reduced duration and clamps it at zero. OnUpdate
 * compares scaled Time.time against the start time plus that duration.
 */
using UnityEngine;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class WaitExAction : Action
    {
        public float waitTime {
			get
			{
				return GetSharedVariable<float> (0);
			}
			set
			{
				SetSharedVariable (0, value);
			}
		}
		public int waitOffSet {
			get
			{
				return GetSharedVariable<int> (1);
			}
			set
			{
				SetSharedVariable (1, value);
			}
		}
        
        private float waitDuration;
        private float startTime;
        private float pauseTime;

        public override ActionType typeid
        {
            get
            {
                return ActionType.WaitEx;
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
            // Example: waitTime 1.5 and waitOffSet 200 give 1.5 - 0.2 = 1.3 seconds; waitTime 0.1
            // with waitOffSet 500 gives -0.4, which the clamp below raises to 0.
            waitDuration = waitTime - (waitOffSet * 0.001f);
            if(waitDuration < 0)
            {
                waitDuration = 0;
            }
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            // Succeeds only once Time.time strictly exceeds the end time.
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
