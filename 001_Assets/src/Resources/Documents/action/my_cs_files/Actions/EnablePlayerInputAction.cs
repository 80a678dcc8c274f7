/*
 * Switches player input on or off through Framework.GameInterface.EnablePlayerInput, using the
 * enableInput flag read from action data. OnAwake clears hasExe, and OnStart sets it while
 * applying the setting. OnActionRunnerComplete applies the same setting only when OnStart never
 * ran, so the requested input state is still reached if the runner finishes before this action
 * starts.
 */
using UnityEngine;
using GameLogic;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class EnablePlayerInputAction : Action
    {
        /// <summary>
        /// False after OnAwake and true once OnStart has applied the setting; only
        /// OnActionRunnerComplete reads it.
        /// </summary>
        private bool hasExe = false;
        public bool enableInput = true;
        
        public override ActionType typeid
        {
            get
            {
                return ActionType.EnablePlayerInput;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            enableInput = data.ReadBool();
        }

        //-------------------------------------------------------------------
        public override void OnAwake()
        {
            base.OnAwake();
            hasExe = false;
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            hasExe = true;
            Framework.GameInterface.EnablePlayerInput(enableInput);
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
            if (!hasExe)
            {
                Framework.GameInterface.EnablePlayerInput(enableInput);
            }
        }
    }
};
