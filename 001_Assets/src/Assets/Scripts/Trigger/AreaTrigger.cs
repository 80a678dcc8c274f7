/*
 * A spherical proximity trigger. Each frame its manager passes the player position to
 * CheckEventState, which moves the trigger through OutSide, Enter, Inside and Leave, and to Dead
 * once its allowed uses are spent. On Enter and Leave it does one of two things. It either
 * forwards the state, event ID and index to Lua through the manager, or it runs its own response:
 * it restarts behavior tree proxies of group 0 or 1 and starts the enter or exit action. The
 * manager sets _areaMgr and calls ResetTrigger before checks begin, and a dying trigger
 * unsubscribes itself from the manager.
 */
using UnityEngine;
using AdvancedInspector;

namespace AreaTriggers
{
	[SerializeField]
    public class AreaTrigger : MonoBehaviour,IAreaTrigger {
		[ReadOnly][Inspect][Descriptor(Name = "以触发次数")][Group("属性")]
		public int 				_curUseCount;
		[Inspect][Descriptor(Name = "是否发送事件到LUA")][Group("配置")]
		public bool				_needSendEventToLua;

		public SceneMap.DynamicObjBase  _dynamicObj;         //控制当前触发器的Prefab   触发时显示
		[ReadOnly]
		public AreaTriggerManager		_areaMgr;
		[ReadOnly]
		public	GameLogic.BehaviorTreeProxy[]	_behaviorTreeProxy;
		Transform 						this_transform;


		//表演ID
		[Inspect][Descriptor(Name = "进入时行为ID")][Group("配置")]
		public int 		_enterActionId;
		[Inspect][Descriptor(Name = "退出时行为ID")][Group("配置")]
		public int 		_exitActionId;
		/// <summary>
		/// The first ActionManager on the object runs the enter action and the second runs the exit
		/// action.
		/// </summary>
		protected ActionSystem.ActionManager 	_enterActionMgr;
		protected ActionSystem.ActionManager 	_exitActionMgr;

		[ReadOnly][Inspect][Descriptor(Name = "触发器状态")][Group("属性")]
		public TriggerState		_triggerState = TriggerState.Other;
		[ReadOnly][Inspect][Descriptor(Name = "索引")][Group("属性")]
		public int				_index = -1;
		[Inspect][Descriptor(Name = "可触发次数")][Group("配置")]
		public int				_totalUseCount = 1;
		[Inspect][Descriptor(Name = "事件ID")][Group("配置")]
		public int				_eventID = -1;
		[Inspect][Descriptor(Name = "触发范围")][Group("配置")]
		public float			_triggerSize = 1.0f;


		void Awake()
		{
			_curUseCount = 0;
			this_transform = gameObject.transform;
			_behaviorTreeProxy = gameObject.GetComponents<GameLogic.BehaviorTreeProxy>();
			// Order matters: with one existing manager it becomes the enter manager and a second
			// one is added for exit.
			var actionMgrs = gameObject.GetComponents<ActionSystem.ActionManager>();
			if( actionMgrs.Length > 0 )
				_enterActionMgr = actionMgrs[0];
			else
				_enterActionMgr = gameObject.AddComponent<ActionSystem.ActionManager>();

			if( actionMgrs.Length > 1 )
				_exitActionMgr = actionMgrs[1];
			else
				_exitActionMgr = gameObject.AddComponent<ActionSystem.ActionManager>();
		}

		void Start () 
		{

		}


		void OnDestroy()
		{
		}

		/// <summary>
		/// Inactive objects report OutSide without touching the stored state, so they resume from
		/// that state when reactivated.
		/// </summary>
		public TriggerState CheckEventState(Vector3 mainPos)
		{
			if( !gameObject.activeInHierarchy )
			{
				return TriggerState.OutSide;
			}

			if( _triggerState != TriggerState.Dead )
			{
				// Strict less-than: a player exactly _triggerSize away counts as outside.
				if( Vector3.Distance(this_transform.position,mainPos) < _triggerSize )
				{
					// Only a step from OutSide counts as an entry; from Enter, Inside or Other the
					// state becomes Inside, so staying in the sphere fires nothing.
					if( _triggerState == TriggerState.OutSide )
					{
						//如果使用次数超了则进入Dead状态
						//判断当前使用次数
						if(_curUseCount < _totalUseCount)
						{
							_triggerState = TriggerState.Enter;
							if( _needSendEventToLua )
								_areaMgr.SendMessageToLua(_triggerState,_eventID,_index);
							else
							{
								EnableBehavior(0);
								DoEnterAction();
							}
							_curUseCount++;
						}
						else
						{
							// A fresh delegate still removes the subscription because delegate
							// equality compares target and method. Reached for example when
							// _totalUseCount is 0: the first entry kills the trigger without
							// firing Enter.
							_areaMgr.RemoveCheckEventState( new AreaTriggerManager.CheckEventState(CheckEventState)  );
							_triggerState = TriggerState.Dead;
						}

					}
					else
						_triggerState = TriggerState.Inside;
				}
				else
				{
					// Leave fires only from Inside; if the player exits on the check right after
					// Enter, the state drops straight to OutSide with no exit event.
					if( _triggerState == TriggerState.Inside)
					{
						_triggerState = TriggerState.Leave;
						if( _needSendEventToLua )
							_areaMgr.SendMessageToLua(_triggerState,_eventID,_index);
						else
						{
							EnableBehavior(1);
							DoExitAction();
						}
						// E.g. _totalUseCount 1: the first entry raises _curUseCount to 1, the
						// next check sets Inside, and leaving fires Leave and then kills the
						// trigger here.
						if( _curUseCount >= _totalUseCount )
						{
							_areaMgr.RemoveCheckEventState( new AreaTriggerManager.CheckEventState(CheckEventState) );
							_triggerState = TriggerState.Dead;
						}
					}
					else
						_triggerState = TriggerState.OutSide;
				}
			}


			return _triggerState;
		}
		/// <summary>
		/// Called by the manager with the trigger's key in its map; restarts use counting so the
		/// trigger can fire again.
		/// </summary>
		public void ResetTrigger(int index)
		{
			_curUseCount = 0;
			_triggerState = TriggerState.OutSide;
			_index = index;
		}

		/// <summary>
		/// Group 0 is used on entry and 1 on exit; matching proxies are disabled before enabling so
		/// a running tree restarts. The dynamic object is shown for either group.
		/// </summary>
		public void EnableBehavior(int id)
		{
			if( _dynamicObj != null )
				_dynamicObj.SetObjActive(true);

			for(int i = 0; i < _behaviorTreeProxy.Length; ++i)
			{
				var bhProxy = _behaviorTreeProxy[i];
				if(bhProxy.Group == id)
				{
					bhProxy.DisableBehavior();
					bhProxy.EnableBehavior();
				}
			}
		}

		public void DisableBehavior()
		{
			for(int i = 0; i < _behaviorTreeProxy.Length; ++i)
			{
				var bhProxy = _behaviorTreeProxy[i];
				bhProxy.DisableBehavior();
			}
		}

		public void DoEnterAction()
		{
			// Non-positive IDs mean no action; the manager is only enabled when SetupCommon
			// reports success.
			if( _enterActionId <= 0 ) return;

			var actConfig = UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance();
			if( actConfig.SetupCommon(_enterActionMgr,_enterActionId) )
				_enterActionMgr.EnableAction();
		}
		public void DoExitAction()
		{
			if( _exitActionId <= 0 ) return;
			
			var actConfig = UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance();
			if( actConfig.SetupCommon(_exitActionMgr,_exitActionId) )
				_exitActionMgr.EnableAction();
		}

		/// <summary>
		/// The far-off point fails the distance test for any trigger smaller than that distance, so
		/// an Inside trigger fires its Leave.
		/// </summary>
		public void OnLeaveScene()
		{
			//放到远处，触发一次回调
			CheckEventState(new Vector3(-10000,-10000,-10000));
		}

		/// <summary>
		/// Draws the trigger radius, in play mode only while the manager's _showTriggers is set and
		/// in the editor always.
		/// </summary>
		void OnDrawGizmos() 
		{
			if( Application.isPlaying )
			{
				if( _areaMgr != null && _areaMgr._showTriggers )
				{
					Gizmos.color = new Color( 1.0f, 0.5f, 0.5f, 0.5f ); 
					Gizmos.DrawSphere(transform.position, _triggerSize);
				}
			}
			else
			{
				Gizmos.color = new Color( 1.0f, 0.5f, 0.5f, 0.5f ); 
				Gizmos.DrawSphere(transform.position, _triggerSize);
			}
		}

    }

}
