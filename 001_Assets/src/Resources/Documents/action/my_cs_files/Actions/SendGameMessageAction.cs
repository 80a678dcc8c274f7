/*
 * Dispatches an integer game message with one integer parameter through MsgDispatcher, at a point
 * chosen by two flags. By default it sends on the first OnUpdate. OnCompleteOnly moves the send to
 * OnActionRunnerComplete, and MustSend adds a send at runner completion for a run whose update
 * never happened. The private SendMessage guard, reset in OnAwake, limits each run to at most one
 * dispatch.
 */
using UnityEngine;
using GameCore;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class SendGameMessageAction : Action
    {
        public int			Message			= 0;
        public int			nParam			= 0;
        public bool			OnCompleteOnly	= false;
        public bool			MustSend		= false;

        /// <summary>
        /// Set by the first SendMessage call and cleared in OnAwake, so the update path and the
        /// completion path cannot both send.
        /// </summary>
        private bool		_mHasMessageSended;
        
        //-------------------------------------------------------------------
        public override ActionType typeid
        {
            get
            {
                return ActionType.SendGameMessage;
            }
        }

        //-------------------------------------------------------------------
        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Read order must match the serialized data: message id, parameter, then the two
            // timing flags.
            Message         = data.ReadInt32();
            nParam          = data.ReadInt32();
            OnCompleteOnly  = data.ReadBool();
            MustSend        = data.ReadBool();
        }
        
        //-------------------------------------------------------------------
        public override void OnAwake()
        {
            base.OnAwake();

            _mHasMessageSended = false;
        }
        
        //-------------------------------------------------------------------
        public override void OnStart()
        {
        }
        
        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            if( !OnCompleteOnly)
            {
                SendMessage();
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
            // Example: with MustSend true and OnCompleteOnly false, a runner that already updated
            // this action reaches SendMessage here, but the call returns early because the guard
            // is set.
            if( MustSend || OnCompleteOnly)
            {
                SendMessage();
            }
        }
        
        //-------------------------------------------------------------------
        private void SendMessage()
        {
            if( _mHasMessageSended)
                return;

            _mHasMessageSended = true;

            MsgDispatcher.SendMessage(Message, nParam);
        }
        
    };
};
