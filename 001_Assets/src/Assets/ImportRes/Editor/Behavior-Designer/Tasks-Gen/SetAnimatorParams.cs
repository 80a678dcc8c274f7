/*
 * Behavior tree action that sets the playback speed of the Actor on the tree's own object when the
 * task starts, then succeeds immediately. Without an Actor, nothing changes.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using System;
using ActorSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("动作动画")]
    [TaskDescription("设置动画参数")]
    [TaskIcon("Assets/Icons/SetAnimator.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SetAnimatorParams : Action
    {
        public SharedFloat Speed = 1f;
        public override void OnStart()
        {
            var target = GetComponent<Actor>();
            // Unity's object truth test also skips a destroyed Actor.
            if (target)
            {
                target.actorAnim.SetSpeed(Speed.Value);
            }        
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
