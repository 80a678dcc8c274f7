/*
 * Behavior tree action that turns off one scene trigger object through MapManager. The work is
 * done inside OnUpdate so the task can report failure.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using System;
using Debugger;
using SceneMap;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Action")]
    [TaskDescription("关闭场景动态对象")]
    [TaskIcon("Assets/Icons/DeactiveTriggeredObj.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class DeactiveTriggeredObj : Action
    {
        public int ObjIndex = -1;

        public override TaskStatus OnUpdate()
        {
            // 0 and the default -1 return Failure without touching the scene.
            if (ObjIndex <= 0)
            {
                return TaskStatus.Failure;
            }
            MapManager.Instance.SetTriggerObjActive(ObjIndex, false);
            return TaskStatus.Success;
        }
    }
}
