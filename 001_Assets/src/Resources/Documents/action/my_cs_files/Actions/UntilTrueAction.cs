/*
 * Waits until the bool in shared variable slot 0 becomes true, returning Running on each update
 * while it is false. In trigger mode, which is on by default and read from action data, the action
 * writes false back to the slot when it succeeds, so the flag must be set again before another
 * wait can pass.
 */
namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class UntilTrueAction : Action
    {
        public bool BoolValue {
			get
			{
				return GetSharedVariable<bool> (0);
			}
			set
			{
				SetSharedVariable (0, value);
			}
		}
        /// <summary>
        /// triggle mode will set BoolValue to flase
        /// </summary>
        public bool IsTrigger = true;

        public override ActionType typeid
        {
            get
            {
                return ActionType.UntilTrue;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            IsTrigger = data.ReadBool();
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            if (!BoolValue)
            {
                return ActionStatus.Running;
            }

            // Example: with IsTrigger true, one external write of true lets exactly one pass
            // through OnUpdate succeed; the next wait on the same slot sees false and keeps
            // running.
            if (IsTrigger)
            {
                BoolValue = false;
            }

            return ActionStatus.Success;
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
