/*
 * Switches the creature to its born animator while its renderers stay disabled across the switch.
 * OnAwake turns rendering off, OnStart switches animators, and the first OnUpdate turns rendering
 * back on and succeeds. Only the first argument of SetRendererEnable differs between the two
 * calls.
 */
using GameLogic;

namespace ActionSystem
{

    //-------------------------------------------------------------------
    public class SwitchToBornAnimatorAction : Action
    {


        //-------------------------------------------------------------------
        public override void OnAwake()
        {
			mCreature.SetRendererEnable(false, true, true, true);
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            mCreature.SwitchToBornAnimator();
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
			mCreature.SetRendererEnable(true, true, true, true);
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
