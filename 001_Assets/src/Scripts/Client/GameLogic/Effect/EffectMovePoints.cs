/*
 * Moves effects along tweened paths and, for the tracing kinds, hands the flight over to target
 * tracking partway through. The base class builds a straight two-point path. The 3-point variant
 * adds a middle control point, offset from the midpoint and fanned out by group index. The Trace
 * subclasses only turn TracesTarget on, which lets SetTracing arm mTracing. EffectMoveAttach
 * instead pins the effect to its target on every LateUpdate.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameLogic;
using UnityEngine;

namespace GameEffects
{
    public class EffectMove2PointsPath : EffectMoveBase
    {
        protected Vector3 mStartPosition;
        protected Vector3 mEndPosition;
        protected Vector3[] mPath;
        protected Ease mEaseFunc = Ease.Linear;
        protected PathType mPathType = PathType.Linear;
        protected float mTraceShare = 0.5f;
        protected bool mTracing;
        float mTimePassed;
        float mTraceTime;

        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMove2PointsPath; }
        }

        public override bool IsTracing
        {
            get { return TracesTarget; }
        }

        public override bool HasCollisionEvent
        {
            get { return mTracing; }
        }

        protected static int Arg(List<int> args, int index)
        {
            // Missing or out-of-range arguments read as 0, so a short list falls back to each
            // default.
            return args != null && index < args.Count ? args[index] : 0;
        }

        public override void SetParams(List<int> args)
        {
            // Speed arrives in hundredths, so 150 gives 1.5; zero or a negative value leaves Speed
            // as it was.
            if (Arg(args, 1) > 0)
                Speed = Arg(args, 1) * 0.01f;
            mEaseFunc = Arg(args, 2) > 0 ? (Ease)Arg(args, 2) : Ease.Linear;
            IsRotated = Arg(args, 3) != 0;
            mPathType = Arg(args, 4) == 1 ? PathType.CatmullRom : PathType.Linear;
            // Trace share arrives in thousandths: 250 lets the tween run for a quarter of the
            // straight-line time before tracing. An unset value means half.
            mTraceShare = Arg(args, 5) > 0 ? Arg(args, 5) * 0.001f : 0.5f;
        }

        public override void SetPositions(Vector3 StartPoint, Vector3 EndPoint)
        {
            mStartPosition = StartPoint;
            mEndPosition = EndPoint;
        }

        // Only the tracing kinds follow a target.
        public override void SetTracing(CreaturePtr t)
        {
            // mTracing is reset first, so a non-tracing kind or an invalid target leaves the
            // effect on its plain path with no collision event.
            mTracing = false;
            if (!TracesTarget || !CreaturePtr.IsValid(t))
                return;
            base.SetTracing(t);
            mTracing = true;
        }

        protected virtual bool TracesTarget
        {
            get { return false; }
        }

        protected virtual Vector3[] BuildPath()
        {
            return new Vector3[] { mStartPosition, mEndPosition };
        }

        public override void Run()
        {
            RunInit();
            mPath = BuildPath();
            mThisTransform.position = mPath[0];
            LastPosition = mPath[0];
            // The tween is speed-based, so this value is units per second, not a duration; an
            // unset speed falls back to 1.
            float speed = Speed > 0f ? Speed : 1f;
            if (mPath.Length == 2)
            {
                mThisTransform.DOMove(mPath[1], speed).SetSpeedBased(true).SetEase(mEaseFunc).OnComplete(TweenComplete);
            }
            else
            {
                mThisTransform.DOPath(mPath, speed, mPathType).SetSpeedBased(true).SetEase(mEaseFunc).OnComplete(TweenComplete);
            }
            mTimePassed = 0f;
            // Sets the time before tracing takes over: a 10-unit straight span at share 0.5 and
            // speed 5 gives 1 second. The tween's own path length is not used.
            mTraceTime = (mPath[mPath.Length - 1] - mPath[0]).magnitude * mTraceShare / speed;
        }

        void TweenComplete()
        {
            EndOfAction(mThisTransform.position, !mTracing);
        }

        void Update()
        {
            switch (mStep)
            {
                case MoveStep.eTween:
                    UpdateRotation();
                    if (mTracing)
                    {
                        mTimePassed += Time.deltaTime;
                        if (mTimePassed > mTraceTime)
                        {
                            // Killing the tween without completing it stops it moving the
                            // transform and keeps TweenComplete from firing, so UpdateTrace
                            // controls the motion from here.
                            mStep = MoveStep.eTrace;
                            mThisTransform.DOKill();
                        }
                    }
                    break;
                case MoveStep.eTrace:
                    UpdateRotation();
                    UpdateTrace();
                    break;
            }
        }
    }

    public class EffectMove2PointsPathTrace : EffectMove2PointsPath
    {
        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMove2PointsPathTrace; }
        }

        protected override bool TracesTarget
        {
            get { return true; }
        }
    }

    public class EffectMove3PointsPath : EffectMove2PointsPath
    {
        protected Vector3 mMiddleOffset;
        float mGroupAngle;

        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMove3PointsPath; }
        }

        public override void SetParams(List<int> args)
        {
            base.SetParams(args);
            // Reads the middle offset from args 7 to 9 in hundredths. The group angle is reset, so
            // AcceptGroup has to come after SetParams.
            mMiddleOffset = new Vector3(Arg(args, 7), Arg(args, 8), Arg(args, 9)) * 0.01f;
            mGroupAngle = 0f;
        }

        public override void AcceptGroup(int index, int count)
        {
            // Spreads a group across -90 to 90 degrees: with count 3, indexes 0, 1 and 2 get -90,
            // 0 and 90. A single effect gets 0.
            mGroupAngle = count > 1 ? (index / (float)(count - 1) - 0.5f) * 180f : 0f;
        }

        protected override Vector3[] BuildPath()
        {
            Vector3 line = mEndPosition - mStartPosition;
            Vector3 forward = line;
            forward.y = 0f;
            // The offset is expressed in a frame facing the flattened start-to-end direction; a
            // purely vertical line falls back to world axes.
            Quaternion rot = forward.sqrMagnitude > 0f ? Quaternion.LookRotation(forward.normalized) : Quaternion.identity;
            if (mGroupAngle != 0f && line.sqrMagnitude > 0f)
            {
                // Rolls that frame around the line itself, so at 90 degrees an upward offset
                // swings out to the side of the line.
                rot = Quaternion.AngleAxis(mGroupAngle, line.normalized) * rot;
            }
            Vector3 middle = Vector3.Lerp(mStartPosition, mEndPosition, 0.5f) + rot * mMiddleOffset;
            return new Vector3[] { mStartPosition, middle, mEndPosition };
        }
    }

    public class EffectMove3PointsPathTrace : EffectMove3PointsPath
    {
        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMove3PointsPathTrace; }
        }

        protected override bool TracesTarget
        {
            get { return true; }
        }
    }

    public class EffectMoveAttach : EffectMoveBase
    {
        Vector3 mOffset;

        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMoveAttach; }
        }

        public override bool IsTracing
        {
            get { return true; }
        }

        public override void SetParams(List<int> args)
        {
            // Arg 1 sets rotation. The offset in hundredths from args 2 to 4 applies only when all
            // three are present; otherwise it stays zero.
            IsRotated = args != null && args.Count > 1 && args[1] != 0;
            mOffset = Vector3.zero;
            if (args != null && args.Count > 4)
            {
                mOffset = new Vector3(args[2], args[3], args[4]) * 0.01f;
            }
        }

        public override void Run()
        {
            RunInit();
            LateUpdate();
        }

        void LateUpdate()
        {
            if (mStep == MoveStep.eNone)
                return;
            // The object cast compares the reference itself. A lost or invalid target ends the
            // action where the effect stands.
            if ((object)mTarget == null || !mTarget.IsVaild)
            {
                EndOfAction(mThisTransform.position, true);
                return;
            }
            Transform target = mTarget.Object.ThisTransform;
            if (IsRotated)
            {
                // In this branch the offset turns with the target; in the other branch it is
                // applied along world axes.
                mThisTransform.rotation = target.rotation;
                mThisTransform.position = target.position + target.rotation * mOffset;
            }
            else
            {
                mThisTransform.position = target.position + mOffset;
            }
        }
    }
}
