/*
 * Behavior tree action that asks the UI to open or close a window. It dispatches a ShowMessageBox
 * event carrying the window name and parameters, either when the task starts or when the whole
 * behavior completes.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameLogic;
using Cameras;
using GameCore;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("逻辑")]
    [TaskDescription("打开或者关闭一个窗口")]
	[TaskIcon("Assets/Icons/SendGameMessage.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
	public class SendUIMessage : Action
	{
		public bool openUI = true;
		public bool operationMain;
		public string windowName;
		public SharedInt nParam;
		public Vector4 paramList;
		public bool OnCompleteOnly;
		public bool MustSend;
        public float second;
		/// <summary>
		/// Set only by a start-time send and cleared only by OnReset.
		/// </summary>
		private bool _mHasMessageSended = false;

		public override void OnStart()
		{
			if(!OnCompleteOnly)
			{
				_mHasMessageSended = true;
                SendMessage();
			}		
		}
		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}
		public override void OnReset()
		{
			_mHasMessageSended = false;
		}
		/// <summary>
		/// If nothing was sent at start and MustSend is set, this sends; otherwise it sends only in
		/// OnCompleteOnly mode. With OnCompleteOnly false and MustSend true, the start-time send
		/// prevents a second one here.
		/// </summary>
		public override void OnBehaviorComplete()
		{
			if(!_mHasMessageSended && MustSend)
			{
                SendMessage();
			}
			else
			{
				if(OnCompleteOnly)
				{
                    SendMessage();
                }
			}
		}
        private void SendMessage()
        {
            MsgDispatcher.SendMessage(GlobalEventType.ShowMessageBox,
                                        openUI, operationMain, windowName, nParam.Value, paramList,second);
        }
	}
}
