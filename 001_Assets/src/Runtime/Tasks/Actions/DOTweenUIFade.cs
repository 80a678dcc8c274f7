/*
 * Behavior tree actions that start a DOTween tween on a UI element and report Running until the
 * tween's completion callback fires. DOTweenUIBase holds the shared duration, delay, ease and
 * IsComplete flag. DOTweenUIFade fades the Image on the task's own object, and DOTweenUIMove
 * tweens the RectTransform's anchored position. In each subclass, OnStart builds the tween,
 * OnUpdate polls IsComplete, SetComplete sets it from the OnComplete callback, and
 * OnBehaviorComplete kills a tween still in flight.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("UI")]
    [TaskDescription("调用Tween动画")]
    public class DOTweenUIBase : Action
	{
        public SharedFloat Duration;
        public SharedFloat Delay;
        public Ease EaseFunc;

        /// <summary>
        /// SetComplete sets this from the tween callback, and OnStart clears it so each run waits
        /// for its own tween.
        /// </summary>
        public bool IsComplete = false;
	}

    [TaskCategory("UI")]
    [TaskDescription("调用Tween动画")]
	public class DOTweenUIFade : DOTweenUIBase
	{
        private Image mImage;
        public SharedFloat Target;      // 目标值

        Tweener mTweener;

        public override void OnAwake()
        {
            base.OnAwake();
            // The Image is fetched once on awake and used without a null check in OnStart, so the
            // object needs an Image component.
            mImage = gameObject.GetComponent<Image>();
        }

        public override void OnStart()
        {
            IsComplete = false;
            // SetDelay makes Running cover delay plus duration; for example, Delay 0.5 and
            // Duration 1 gives about 1.5 seconds before Success.
            mTweener = mImage.DOFade(Target.Value, Duration.Value).SetEase(EaseFunc).SetDelay(Delay.Value).OnComplete(SetComplete);
        }

        public override TaskStatus OnUpdate()
        {
            if (IsComplete)
                return TaskStatus.Success;
            else
                return TaskStatus.Running;
        }

        public override void OnBehaviorComplete()
        {
            if (null != mTweener)
            {
                mTweener.Kill();
                mTweener = null;
            }
        }

        public void SetComplete()
        {
            IsComplete = true;
            // Dropping the reference here stops OnBehaviorComplete from killing a tween that has
            // already finished.
            mTweener = null;
        }
	}

    [TaskCategory("UI")]
    [TaskDescription("调用Tween动画")]
    public class DOTweenUIMove : DOTweenUIBase
    {
        protected RectTransform mRectTransform;
        public SharedVector3 TargetPosition;      // 目标移动值

        Tweener mTweener;

        public override void OnAwake()
        {
            base.OnAwake();
            mTweener = null;
            mRectTransform = GetComponent<RectTransform>();
        }

        public override void OnStart()
        {
            IsComplete = false;
            // DOAnchorPos takes a Vector2, so the z of TargetPosition is discarded by the implicit
            // conversion.
            mTweener = mRectTransform.DOAnchorPos(TargetPosition.Value, Duration.Value).SetEase(EaseFunc).SetDelay(Delay.Value).OnComplete(SetComplete);
        }

        public override TaskStatus OnUpdate()
        {
            if (IsComplete)
                return TaskStatus.Success;
            else
                return TaskStatus.Running;
        }

        public override void OnBehaviorComplete()
        {
            if (null != mTweener)
            {
                mTweener.Kill();
                mTweener = null;
            }
        }

        public void SetComplete()
        {
            IsComplete = true;
            mTweener = null;
        }
    }
    
}
