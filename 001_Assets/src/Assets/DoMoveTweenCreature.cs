/*
 * Behavior tree action that tweens the owning Creature to a shared target point and can turn it
 * toward or away from that point. OnAwake caches the Creature, and OnStart passes the target to
 * the virtual DoStartMove, which subclasses extend. OnUpdate reports Running until the Creature
 * stops moving. OnBehaviorComplete puts back any saved turn speed, ends the tween and, if asked,
 * snaps the Creature to the ground.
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
    [TaskIcon("Assets/Icons/DoMoveTweenCreature.png")]
    public class DoMoveTweenCreature : Action
    {
        public Ease EaseType = Ease.OutQuad;
        public SharedVector3 TargetPoint;
        public float MoveSpeed;
        public float TurnSpeed;
        public SharedBool IsDetectGroud;
        public bool IsOnGround = true;
        protected Creature mCreature;

        public Facing FaceToTarget;
        public float AngleOffset;
        /// <summary>
        /// -1 means no turn speed is saved; any value of 0 or more is restored once in
        /// OnBehaviorComplete.
        /// </summary>
        private float mSaveTurnSpeed = -1f;

        public DoMoveTweenCreature()
        {
        }

        public override void OnAwake()
        {
            base.OnAwake();
            mCreature = gameObject.GetComponent<Creature>();
        }

        public override void OnStart()
        {
            DoStartMove(TargetPoint.Value);
        }

        public override void OnEnd()
        {
        }

        public virtual void DoStartMove(Vector3 _Target)
        {
            mCreature.StartMoveTween(_Target, EaseType, MoveSpeed, true);
            if (FaceToTarget == Facing.eDest)
            {
                // Saved so that OnBehaviorComplete can put the Creature's own turn speed back
                // after this task has turned it with TurnSpeed.
                mSaveTurnSpeed = mCreature.TurnSpeed;
                mCreature.FaceToXZWithOffset(_Target.x, _Target.z, TurnSpeed, AngleOffset,false);
            }
            else if (FaceToTarget == Facing.eSrc)
            {
                mSaveTurnSpeed = mCreature.TurnSpeed;
                // Reflects the target through the current position (2 * pos - target): pos (1,0,1)
                // and target (3,0,5) give (-1,0,-3), the point straight behind, so the Creature
                // faces away from where it is going.
                Vector3 src = transform.position * 2f - _Target;
                mCreature.FaceToXZWithOffset(src.x, src.z, TurnSpeed, AngleOffset, false);
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!mCreature.IsMoving)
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
            // Restores only when DoStartMove saved a value, then resets the sentinel so a second
            // completion does not restore a stale speed.
            if (mSaveTurnSpeed >= 0)
            {
                mCreature.TurnSpeed = mSaveTurnSpeed;
                mSaveTurnSpeed = -1f;
            }
            mCreature.EndMoveTween(true);
            // The shared value is read when the behavior completes, not when the move starts.
            if (IsDetectGroud.Value)
            {
                mCreature.DetectGround();
            }
            base.OnBehaviorComplete();
        }
    }
}
