/*
 * Calls BossBornUIController.OnCreateWindow with the openUI and operationMain flags, the window
 * name, an integer from shared variable slot 0, a Vector4 parameter list and a float. Timing
 * follows the game-message action: the call happens on the first OnUpdate, unless OnCompleteOnly
 * moves it to OnActionRunnerComplete, and MustSend adds a send at completion. A guard reset in
 * OnAwake allows at most one OnCreateWindow call per run.
 */
using UnityEngine;
using ActorSystem;


namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class SendUIMessageAction : Action
    {
		public  bool 				operationMain	= false;
        public  bool 				openUI			= true;  
		public  string 				windowName		= "";
		/// <summary>
		/// Backed by shared variable slot 0 rather than action data, so its value is whatever that
		/// slot holds at the moment of the send.
		/// </summary>
		public int nParam
		{
			get
			{
				return GetSharedVariable<int> (0);
			}
			set
			{
				SetSharedVariable (0, value);
			}
		}
		public  bool 				OnCompleteOnly	= false;
		public  bool 				MustSend		= false;
		public	Vector4				paramList; 
		public  float 				second; 
  
		/// <summary>
		/// Cleared in OnAwake and set by the first SendMessage call; any later call in the same run
		/// returns early.
		/// </summary>
		private bool				_mHasMessageSended;


        //-------------------------------------------------------------------
        public override ActionType typeid
        {
            get
            {
                return ActionType.SendUIMessage;
            }
        }

        //-------------------------------------------------------------------
        public override void ReadActionData(ActionData data)
        { 
            base.ReadActionData(data);
			// Read order differs from the field declaration order: openUI comes before
			// operationMain, and paramList and second come last, after the two timing flags.
			openUI       	= data.ReadBool();  
			operationMain	= data.ReadBool(); 
			windowName		= data.ReadString();
            OnCompleteOnly  = data.ReadBool();
            MustSend        = data.ReadBool();
			paramList       = data.ReadVector4(); 
			second       	= data.ReadFloat();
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

			BossBornUIController.Instance.OnCreateWindow (openUI, operationMain, windowName, nParam, paramList, second);
        }
        
    };
};
