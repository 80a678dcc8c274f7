/*
 * Passes the flag read from action data to the player avatar's OnAIManagerEvent when the action
 * starts, then completes on its first update.
 */
namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class OnAIManagerEventAction : Action
    {
        public bool flag = false;

        public override ActionType typeid
        {
            get
            {
                return ActionType.OnAIManagerEvent;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Read after the base data and passed unchanged to the avatar.
            flag = data.ReadBool();
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            // Without a player the call is skipped and no event is delivered, yet OnUpdate still
            // reports Success.
            if(GameState.PlayerAvatarControl.HasPlayer)
            {
                GameState.PlayerAvatarControl.PlayerAvatar.OnAIManagerEvent(flag);
            }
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
