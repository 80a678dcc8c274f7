/*
 * Moves the task's own transform to TargetPoint with a DOTween that runs at the shared speed.
 * IsComplete is cleared while the tween runs and set by the tween's completion callback or by
 * behavior completion, and OnUpdate maps it to Success or Running.
 */
using UnityEngine;
using System;
using GameLogic;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("位移")]
    [TaskDescription("移动Tween")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/MoveTween.png")]
    public class DoMoveTween : Action
    {
        public Ease EaseType = Ease.OutQuad;

        public SharedVector3 TargetPoint;

        public SharedFloat MoveSpeed;
        public bool IsComplete;

        public DoMoveTween()
        {
        }

        public override void OnStart()
        {
            float speedk = MoveSpeed.Value;

            // A speed of zero or less counts as done at once without moving, which also keeps the
            // division below from dividing by zero.
            if (speedk > 0)
            {
                Vector3 delta = TargetPoint.Value - transform.position;
                // Duration is distance over speed: 10 units at speed 5 take 2 seconds.
                float duration = delta.magnitude / speedk;
                // Kills earlier tweens on this transform without completing them, so their
                // OnComplete callbacks do not fire and the two moves do not compete.
                transform.DOKill(false);
                transform.DOMove(TargetPoint.Value, duration, false).SetEase(EaseType).OnComplete(OnTweenComplete);
                IsComplete = false;
            }
            else
            {
                IsComplete = true;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (IsComplete)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Running;
            }
        }

        public void OnTweenComplete()
        {
            IsComplete = true;
        }

        public override void OnBehaviorComplete()
        {
            // Only the flag is set here; the tween itself is not stopped.
            IsComplete = true;
        }
    }
}
