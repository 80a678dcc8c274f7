/*
 * Uses DOTween to move the local position of this GameObject's RectTransform to TargetPoint,
 * waiting Delay seconds and then taking Duration seconds with EaseType. The task stays Running
 * until the tween's completion callback sets IsComplete, and then it succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using DG.Tweening;


namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Tween")]
    [TaskDescription("移动Tween")]
    [TaskIcon("Assets/Icons/MoveTween.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class MoveTween : Action
    {
        public Ease EaseType = Ease.OutQuad;
        //位置
        public SharedVector3 TargetPoint;
        //时间
        public SharedFloat Duration;
        //延迟
        public SharedFloat Delay;

        public bool IsComplete = false;

        public override void OnStart()
        {
            RectTransform rt = gameObject.GetComponent<RectTransform>();
            // Any tween already on this RectTransform is killed first, so a restarted task
            // replaces the previous move instead of running alongside it.
            rt.DOKill();
            rt.DOLocalMove(TargetPoint.Value, Duration.Value).SetDelay(Delay.Value).SetEase(EaseType).OnComplete(OnTweenComplete);
            // IsComplete is cleared on every start, so a task that runs again waits for its own
            // new tween.
            IsComplete = false;
        }

        public override TaskStatus OnUpdate()
        {
            if (IsComplete)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        public void OnTweenComplete()
        {
            IsComplete = true;
        }

        public override void OnBehaviorComplete()
        {

        }
    }
}
