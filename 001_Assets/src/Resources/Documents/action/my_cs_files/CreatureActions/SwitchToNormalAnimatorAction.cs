/*
 * Switches the creature back to its normal animator in OnStart and succeeds on the first update.
 * Unlike the born-animator action, it leaves renderers alone.
 */
using GameLogic;

namespace ActionSystem
{

    //-------------------------------------------------------------------
    public class SwitchToNormalAnimatorAction : Action
    {


        //-------------------------------------------------------------------
        public override void OnStart()
        {
            mCreature.SwitchToNormalAnimator();
        }

        //-------------------------------------------------------------------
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
        }

    }

}
