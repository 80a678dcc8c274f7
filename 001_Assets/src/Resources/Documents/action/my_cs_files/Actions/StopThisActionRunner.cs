/*
 * A step whose OnUpdate returns Running on every call, so it never reports Success or Failure on
 * its own. It reads only the base action data and does nothing at start, end or runner completion.
 */
namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class StopThisActionRunner : Action
    {
        public override ActionType typeid
        {
            get
            {
                return ActionType.StopThisActionRunner;
            }
        }

        //-------------------------------------------------------------------
        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            // Never returns Success or Failure; any way past this action has to come from outside
            // it.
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
