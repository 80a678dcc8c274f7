/*
 * Succeeds once the current state on an animator layer has played to a chosen fraction of its
 * length. OnStart picks the target object and prefers an Actor's animator over a plain Animator
 * component. It also turns frameIndex and frameCount into a normalized-time threshold. Each
 * OnUpdate compares the layer's current normalizedTime with that threshold.
 */
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Basic/Animator")]
    [TaskDescription("当前动画到达某一帧或者播放完一遍时返回成功")]
    [TaskIcon("Assets/Icons/IsPlay.png")]
    public class IsAnimatorPlay : Conditional
    {
        [Tooltip("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("动画到指定的帧返回成功")]
        public SharedInt frameIndex = -1;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("动画总帧数")]
        public SharedInt frameCount = -1;
        // The layer's index
        [Tooltip("The layer's index")]
        public SharedInt index;
        private Animator animator;
        private float checkTime;
        public override void OnStart()
        {
            GameObject go = (targetGameObject != null && targetGameObject.Value != null) ? targetGameObject.Value : gameObject;
            ActorSystem.Actor actor = go.GetComponent<ActorSystem.Actor>();
            if(actor != null)
            {
                this.animator = actor.actorAnim.ThisAnimator;
            }
            else
            {
                animator = go.GetComponent<Animator>();
            }
            // A frameIndex of -1 means wait for one full play; otherwise, e.g., frame 15 of 30
            // gives a threshold of 0.5.
            if (frameIndex.Value == -1)
            {
                checkTime = 1f;
            }
            else
            {
                checkTime = (float)frameIndex.Value / frameCount.Value;
            }
        }
        public override TaskStatus OnUpdate()
        {
            if (this.animator == null)
            {
                Debug.LogWarning("Animator is null");
                return TaskStatus.Failure;
            }
            AnimatorStateInfo ai = this.animator.GetCurrentAnimatorStateInfo(this.index.Value);
            // normalizedTime keeps growing past 1 on looping states, so the check stays true once
            // the threshold is passed.
            bool ret = this.animator.GetCurrentAnimatorStateInfo(this.index.Value).normalizedTime >= checkTime;
            return ret? TaskStatus.Success : TaskStatus.Running;
        }
        public override void OnReset()
        {
            this.targetGameObject = null;
            this.index = 0;
        }
    }
}
