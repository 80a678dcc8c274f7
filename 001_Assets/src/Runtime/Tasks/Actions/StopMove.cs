/*
 * Tells a Creature to stop moving and succeeds at once. GetDefaultGameObject resolves the target
 * to InputGameObject, or to the task's own object when that is empty.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/StopMove.png")]
    [TaskCategory("位移")]
    [TaskDescription("停止移动")]
    public class StopMove : Action
    {
        public SharedGameObject InputGameObject;

        public bool StopTween = true;
        public bool RestoreIdle = false;
        protected Creature _mCreature;

        public override void OnStart()
        {
            _mCreature = GetDefaultGameObject(InputGameObject.Value).GetComponent<Creature>();
            // If the resolved object has no Creature, nothing is stopped but the task still
            // succeeds.
            if (_mCreature != null)
            {
                // RestoreIdle goes first and StopTween second; OnReset puts them back to false and
                // true.
                _mCreature.StopMove(RestoreIdle, StopTween);
            }
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
        public override void OnEnd()
        {
        }

        public override void OnReset()
        {
            RestoreIdle = false;
            StopTween = true;
        }
    }
}
