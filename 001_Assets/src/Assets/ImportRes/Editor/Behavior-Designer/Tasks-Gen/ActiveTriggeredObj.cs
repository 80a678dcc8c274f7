/*
 * Behavior tree action that turns on one scene trigger object through MapManager when the task
 * starts, then succeeds on its first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using System;
using Debugger;
using SceneMap;

namespace BehaviorDesigner.Runtime.Tasks {
	[TaskCategory("Action")]
	[TaskDescription("激活场景动态对象")]
	[TaskIcon("Assets/Icons/ActiveTriggeredObj.png")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
	public class ActiveTriggeredObj : Action
	{
		public int ObjIndex =-1;
		public override void OnStart()
		{
            // Index 0 and the default -1 are skipped, but the task still succeeds.
            if (ObjIndex > 0) 
            {
                MapManager.Instance.SetTriggerObjActive(ObjIndex,true);
            }
		}
		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}
	}
}
