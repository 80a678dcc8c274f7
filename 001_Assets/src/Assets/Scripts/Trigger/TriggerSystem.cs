/*
 * Owns the AreaTriggers under its object and drives them. Init or AddTrigger subscribes each
 * trigger's CheckEventState to one multicast event, stores the trigger under an integer index and
 * resets it. Update then feeds the player position to all subscribers once per frame. Triggers
 * report back through SendMessageToLua and unsubscribe via RemoveCheckEventState, and when none
 * remain the system switches itself off. The index-based methods let callers replay a trigger's
 * behaviors or actions.
 */
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;
using AreaTriggers;

namespace AreaTriggers
{
	public enum TriggerState
	{
		OutSide,		//区域外
		Enter,			//进入
		Inside,			//区域内
		Leave,			//离开
		Dead,			//死亡，即区域一直处于内或一直处于外
		Other,			//被动 请求数据或发送数据
	};
	///<summary>
	///分区触发
	///</summary>
	public class AreaTriggerManager : MonoBehaviour
	{
		/// <summary>
		/// Keys are trigger indices handed out by Init and AddTrigger; null until one of them
		/// creates it, and again after ClearTrigger.
		/// </summary>
		Dictionary<int,AreaTrigger> _areaTriggerMaps;
		[Inspect]
		bool 		_enableTriggerSys;

		public bool 		_showTriggers;

		public List<GameObject>			_addtionTriggerNode = new List<GameObject>();


		public delegate TriggerState CheckEventState(Vector3 mainPos);
		public event CheckEventState _onAreaCheck;

		void Start () 
		{
		}
		void Update () 
		{
			AreaCheck();
		}

		void OnDestroy()
		{
		}
		//Main Loop conrtoller
		public void AreaCheck()
		{
			// Checks wait until a player exists and the scene is fully ready, so triggers never
			// read a missing avatar position.
			if( !_enableTriggerSys || !GameState.PlayerAvatarControl.HasPlayer || !SceneMap.MapManager.Instance.IsSceneAllReady)
				return ;
			var mainPos = GameState.PlayerAvatarControl.PlayerAvatar.transform.position;
			// The handlers' return values are discarded; each trigger keeps its own state.
			_onAreaCheck(mainPos);
		}

		public void SendMessageToLua(TriggerState type,int eventID,int index)
		{
			Framework.PlayerInput.OnAreaEvent((int)type,eventID,index);
		}
		public void ClearTrigger()
		{
			// Checks are disabled before subscribers are dropped, and added nodes are destroyed
			// immediately so their triggers do not run again.
			_enableTriggerSys = false;
			_onAreaCheck = null;
			if( _areaTriggerMaps != null  )
			{
				_areaTriggerMaps.Clear();
				_areaTriggerMaps = null;
			}

			for(int i = 0; i < _addtionTriggerNode.Count; ++i)
			{
				DestroyImmediate(_addtionTriggerNode[i]);
			}
			_addtionTriggerNode.Clear();
		}
		//Init each trigger'state and set _enableTriggerSys
		public void Init()
		{
			var maps = gameObject.GetComponentsInChildren<AreaTrigger>();

			if( maps.Length > 0 )
			{
				_areaTriggerMaps = new Dictionary<int, AreaTrigger>();
				for(int i = 0; i < maps.Length; ++i)
				{
					var trigger = maps[i] as AreaTrigger;
					_onAreaCheck += new CheckEventState(trigger.CheckEventState);
					trigger._areaMgr = this;
					// Each trigger is keyed by its place in the child list, so three children get
					// 0, 1 and 2.
					_areaTriggerMaps[i] = trigger;
					trigger.ResetTrigger(i);
				}
				_enableTriggerSys = true;
			}
			else
				_enableTriggerSys = false;
			
		}
		public void AddTrigger(GameObject triggerRoot)
		{
			_addtionTriggerNode.Add(triggerRoot);
			// worldPositionStays is false, so the root keeps its local transform relative to the
			// manager.
			triggerRoot.transform.SetParent(transform,false);
			var maps = triggerRoot.GetComponentsInChildren<AreaTrigger>();
			if( _areaTriggerMaps == null )
				_areaTriggerMaps = new Dictionary<int, AreaTrigger>();
			// New triggers continue numbering after existing ones: with keys 0 to 2 in use, two
			// new triggers get 3 and 4.
			int startIndex = _areaTriggerMaps.Count;
			if( maps.Length > 0 )
			{
				_enableTriggerSys = true;
				for(int i = 0; i < maps.Length; ++i)
				{
					var trigger = maps[i] as AreaTrigger;
					_onAreaCheck += new CheckEventState(trigger.CheckEventState);
					trigger._areaMgr = this;
					_areaTriggerMaps[i + startIndex] = trigger;
					trigger.ResetTrigger( i + startIndex );
				}
			}
		}
		public void RemoveCheckEventState(CheckEventState checkEvent)
		{
			if( _onAreaCheck != null )
			{		
				_onAreaCheck -= checkEvent;

				// Removing the last handler leaves the event null, and the flag stops AreaCheck
				// from invoking it.
				if( _onAreaCheck == null )
					_enableTriggerSys = false;
			}
		}

		public void EnableBehavior(int triggerIndex,int behaviorID)
		{
			AreaTrigger trigger;
			// Unknown indices are ignored; the same holds for the other index lookups below.
			if(_areaTriggerMaps.TryGetValue(triggerIndex,out trigger))
				trigger.EnableBehavior(behaviorID);
		}
		public void DisableBehavior(int index)
		{
			AreaTrigger trigger;
			if(_areaTriggerMaps.TryGetValue(index,out trigger))
				trigger.DisableBehavior();
		}

		public void DoEnterAction(int index)
		{
			AreaTrigger trigger;
			if(_areaTriggerMaps.TryGetValue(index,out trigger))
				trigger.DoEnterAction();
		}

		public void DoExitAction(int index)
		{
			AreaTrigger trigger;
			if(_areaTriggerMaps.TryGetValue(index,out trigger))
				trigger.DoExitAction();
		}

		public void OnLeaveScene()
		{
			// Walks the current children rather than the map, so triggers under roots added with
			// AddTrigger are included because they were parented here.
			var maps = gameObject.GetComponentsInChildren<AreaTrigger>();
			
			if( maps.Length > 0 )
			{
				for(int i = 0; i < maps.Length; ++i)
				{
					var trigger = maps[i] as AreaTrigger;
					trigger.OnLeaveScene();
				}
			}
		}


	}

}
