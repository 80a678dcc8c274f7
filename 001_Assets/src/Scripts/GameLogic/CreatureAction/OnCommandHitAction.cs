/*
 * Sends Hit and/or Kick command events to the creature on its first update and succeeds right
 * away.
 */
using GameLogic;
using ConfigData;

namespace ActionSystem
{
    /// <summary>
    /// 触发攻击判定动作
    /// </summary>
    public class OnCommandHitAction : Action
    {
        protected bool KickEvent = false;
        protected bool HitEvent = true;
    

        public OnCommandHitAction()
        {
           
        }


        public override ActionType typeid
        {
            get { return ActionType.OnCommandHit; }
        }


        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // The serialized order is HitEvent first, then KickEvent, which differs from the order
            // of the field declarations.
            HitEvent = data.ReadBool();
            KickEvent = data.ReadBool();
        }



        public override void OnStart()
        {
            
        }

        public override ActionStatus OnUpdate()
        {
            // Both events can fire in the same tick, Hit before Kick, each with argument 0;
            // mCreature must already be set by DOAwake.
            if(HitEvent)
                mCreature.OnCommandEvent(eCommandEvent.Hit, 0);
            if (KickEvent)
                mCreature.OnCommandEvent(eCommandEvent.Kick, 0);
            return ActionStatus.Success;

        }



        public override void OnEnd()
        {
            
        }

        

        public override void OnActionRunnerComplete()
        {

        }
  
    }  
}
