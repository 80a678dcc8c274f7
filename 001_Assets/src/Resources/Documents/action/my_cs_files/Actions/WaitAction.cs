/*
 * Waits a number of seconds measured with Time.time, then succeeds. OnStart fixes the duration: it
 * is either the shared float in slot 0 or, when randomWait is set, a value drawn between
 * randomWaitMin and randomWaitMax from action data. OnUpdate returns Running until the start time
 * plus that duration has passed.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class WaitAction : Action
    {
        public bool randomWait = false;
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
        public float randomWaitMin = 0;
        public float randomWaitMax = 1;
        
        private float waitDuration;
        private float startTime;
        private float pauseTime;

        public override ActionType typeid
        {
            get
            {
                return ActionType.Wait;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            randomWait = data.ReadBool();
            randomWaitMin = data.ReadFloat();
            randomWaitMax = data.ReadFloat();
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            // Time.time is scaled game time, so changes to the time scale stretch or shrink the
            // wait.
            startTime = Time.time;
            if (randomWait)
            {
                waitDuration = Random.Range(randomWaitMin, randomWaitMax);
            }
            else
            {
                waitDuration = waitTime;
            }
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            // Strict comparison: with startTime 10 and waitDuration 2, the first update where
            // Time.time is above 12 succeeds; a zero duration succeeds on the first update after
            // time advances.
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
