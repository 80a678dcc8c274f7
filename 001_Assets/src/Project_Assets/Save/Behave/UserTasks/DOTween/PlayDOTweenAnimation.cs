/*
 * Restarts a DOTweenAnimation on this GameObject and keeps the behavior-tree task Running until
 * that tween's complete callback fires. OnStart picks the component whose id matches TweenID, or
 * the first DOTweenAnimation when TweenID is empty. It restarts that component and hooks
 * SetComplete, and OnUpdate then reads IsComplete to report Success or Running.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Tween")]
    [TaskDescription("播放Tween动画")]
    public class PlayDOTweenAnimation: Action
    {
        public SharedString TweenID;
        public bool IsComplete = false;
        DOTweenAnimation Tween;
        public override void OnStart()
        {
            // Pauses tweens that target this transform before one of them is restarted.
            transform.DOPause();
            // Set to true first so that when no matching component is found, the task succeeds on
            // its first update instead of running forever.
            IsComplete = true;
            if (TweenID != null && !string.IsNullOrEmpty(TweenID.Value))
            {
                var components = gameObject.GetComponents<DOTweenAnimation>();
                for (int i = 0; i < components.Length; ++i)
                {
                    if (components[i].id == TweenID.Value)
                    {
                        Tween = components[i];
                        Tween.DORestartById(TweenID.Value);
                        IsComplete = false;
                        break;
                    }
                }
            }
            else
            {
                Tween = gameObject.GetComponent<DOTweenAnimation>();
                if (Tween != null)
                {
                    Tween.DORestart(true);
                    IsComplete = false;
                }
            }
            if (!IsComplete)
            {
                // Only reached when a tween was found and restarted, so Tween is non-null here.
                Tween.tween.OnComplete(SetComplete);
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
        public override void OnBehaviorComplete()
        {
            if (Tween != null)
            {
                Tween.tween.OnComplete(SetComplete);
            }
            base.OnBehaviorComplete();
        }

        private void SetComplete() 
        {
            IsComplete = true;
        }
    }

}
