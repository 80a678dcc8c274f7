/*
 * Sets the creature's visibility, with shadow, HUD and select flags, when the action starts,
 * unless the creature is in stealth. When RestoreVisiblityIfNotStarted is set and the inherited
 * mHasStarted flag is false at runner completion, it makes the creature visible again unless it is
 * stealthed, using the same three flags.
 */
using UnityEngine;
using GameLogic;
using BehaviorDesigner.Runtime;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class SetCreatureVisibleAction : Action
    {
        public bool IsVisible;
        public bool RestoreVisiblityIfNotStarted;
        public bool withShadow;
        public bool withHUD;
		public bool withSelect;

        protected bool mLastVisible;

        public override ActionType typeid
        {
            get
            {
                return ActionType.SetCreatureVisible;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Read order: IsVisible, the restore flag, then the shadow, HUD and select flags.
            IsVisible = data.ReadBool();
            RestoreVisiblityIfNotStarted = data.ReadBool();
            withShadow = data.ReadBool();
			withHUD = data.ReadBool();
			withSelect = data.ReadBool();
        }


        //-------------------------------------------------------------------
        public override void OnAwake()
        {
            mLastVisible = mCreature.IsVisible;
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
			bool stealth = mCreature.IsStealth;
			// A stealthed creature keeps its current visibility, and OnUpdate still succeeds.
			if(!stealth)
           		mCreature.SetVisible(IsVisible, withShadow, withHUD, withSelect);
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
            if ( RestoreVisiblityIfNotStarted && !mHasStarted)
            {
				bool stealth = mCreature.IsStealth;
				// Visibility is set to the opposite of IsStealth, not to IsVisible; for example, a
				// creature not in stealth becomes visible even when IsVisible was false.
				mCreature.SetVisible(!stealth, withShadow, withHUD, withSelect);
            }

        }

    }

}
