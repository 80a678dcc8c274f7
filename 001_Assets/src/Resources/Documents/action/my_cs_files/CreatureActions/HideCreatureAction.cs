/*
 * Hides the creature in a single step: the first OnUpdate calls SetVisible with visibility false
 * and reports Success. Nothing is restored at runner completion.
 */
using GameLogic;

namespace ActionSystem
{

    //-------------------------------------------------------------------
    public class HideCreatureAction : Action
    {

        public override ActionType typeid
        {
            get
            {
                return ActionType.HideCreature;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
        }


        //-------------------------------------------------------------------
        public override void OnAwake()
        {
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
			// The arguments follow the order that SetCreatureVisibleAction fills from IsVisible,
			// withShadow, withHUD and withSelect, so here shadow is off while the HUD and select
			// flags are passed as true.
			mCreature.SetVisible(false, false, true, true);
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
