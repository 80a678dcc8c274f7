/*
 * Moves an effect in a straight line from a start point along a direction for a set distance,
 * using a DOTween move whose duration comes from the average of a start speed and an end speed.
 * SetupAction fixes the endpoints and timing, Run starts the tween, and Update turns the effect
 * while it is in flight.
 */
using DG.Tweening;
using UnityEngine;

namespace GameEffects
{
    public class EffectMove2PointsDirection : EffectMoveBase
    {
        protected Vector3 mStartPosition;
        protected Vector3 mEndPosition;
        protected float mDuration;
        protected Ease mEaseFunc = Ease.Linear;

        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMove2PointsDirection; }
        }

        public void SetupAction(Vector3 start, Vector3 direction, float distance, float startSpeed, float endSpeed, Ease ease)
        {
            if (mThisTransform == null)
            {
                mThisTransform = transform;
            }
            mStartPosition = start;
            mEndPosition = start + direction.normalized * distance;
            // Duration is distance over average speed: speeds 10 and 20 average 15, so 30 units
            // take 2 seconds. A non-positive average gives 0, which makes Run jump straight to the
            // end.
            float averageSpeed = (startSpeed + endSpeed) * 0.5f;
            mDuration = averageSpeed > 0f ? Mathf.Abs(distance) / averageSpeed : 0f;
            Speed = averageSpeed;
            mEaseFunc = ease;
        }

        /// <summary>
        /// Keeps the duration set by SetupAction.
        /// </summary>
        public override void SetPositions(Vector3 StartPoint, Vector3 EndPoint)
        {
            mStartPosition = StartPoint;
            mEndPosition = EndPoint;
        }

        public override void Run()
        {
            RunInit();
            mThisTransform.position = mStartPosition;
            LastPosition = mStartPosition;
            if (mDuration <= 0f)
            {
                mThisTransform.position = mEndPosition;
                EndOfAction(mEndPosition, true);
                return;
            }
            mThisTransform.DOMove(mEndPosition, mDuration).SetEase(mEaseFunc).OnComplete(TweenComplete);
        }

        void TweenComplete()
        {
            EndOfAction(mThisTransform.position, true);
        }

        void Update()
        {
            if (mStep == MoveStep.eTween)
            {
                UpdateRotation();
            }
        }
    }
}
