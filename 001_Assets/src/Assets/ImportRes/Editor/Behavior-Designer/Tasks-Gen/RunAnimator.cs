/*
 * Behavior tree actions that start an animation on an Actor component. RunAnimator looks up the
 * Actor on the input object, or on the tree's own object, in OnStart and starts the clip there. In
 * OnUpdate it either succeeds at once or keeps running while the actor reports a current
 * animation. RunStoryAnimator reuses that update logic and only changes which method it calls on
 * the actor.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using System;
using ActorSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("动作动画")]
    [TaskDescription("播放动作\n可以设置打断当前动作\nActionID:动作id\nBreakCurrentAction:是否打断当前动作\nActionWaitUtilEnd:是否等待动作完成")]
    [TaskIcon("Assets/Icons/RunAnimator.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class RunAnimator : Action
    {
        [Tooltip("动画ID")]
        public SharedInt AnimationID;
        [Tooltip("动画速度")]
        public SharedFloat AnimationSpeed = 1f;

        public SharedGameObject InputGameObject;
        [Tooltip("是否等待动画播完，任务才结束")]
        public bool WaitAnimationUtilEnd;

        [Tooltip("动画播放完毕是否回到站立")]
        public bool LeaveToIdle;

        /// <summary>
        /// Set when AnimationID is negative; in that case no animation is requested.
        /// </summary>
        protected bool failed;
        protected Actor _mActor;

        public override void OnStart()
        {
            // The resolved object is expected to carry an Actor, since OnUpdate dereferences
            // _mActor on every tick.
            _mActor = GetDefaultGameObject(InputGameObject.Value).GetComponent<Actor>();
            int animID = AnimationID.Value;
            // 0 is accepted as a valid ID here, while OnUpdate treats a current ID of 0 as no
            // animation playing.
            if (animID >= 0)
            {
                _mActor.RunAnimator(AnimationID.Value, LeaveToIdle, AnimationSpeed.Value);
            }
            else
            {
                failed = true;
            }

        }

        public override TaskStatus OnUpdate()
        {
            // With waiting on, the task stays Running until the actor's CurrentAnimationID drops
            // to 0 or below. With waiting off, the clip keeps playing but the task succeeds at
            // once.
            if (WaitAnimationUtilEnd
                && _mActor.CurrentAnimationID > 0)
            {
                return TaskStatus.Running;
            }
            else
            {
                return TaskStatus.Success;
            }
        }
    }

    [TaskCategory("特效")]
    [TaskDescription("播放特效动作")]
    [TaskIcon("Assets/Icons/PlayEffectAnimator.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class RunEffectAnimator : Action
    {
        [Tooltip("当前特效")]
        public SharedInt EffectHandle;
        [Tooltip("动画ID")]
        public SharedInt AnimationID;
        [Tooltip("是否设置动画Trigger")]
        public bool isTrigger;
    }
}

public class RunStoryAnimator : RunAnimator
{
    public override void OnStart()
    {
        _mActor = GetDefaultGameObject(InputGameObject.Value).GetComponent<Actor>();
        int animID = AnimationID.Value;
        if (animID >= 0)
        {
            _mActor.RunStoryAnimator(AnimationID.Value, LeaveToIdle, AnimationSpeed.Value);
        }
        else
        {
            failed = true;
        }
    }
}
