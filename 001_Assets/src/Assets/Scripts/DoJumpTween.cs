/*
 * Behavior tree action that makes a Creature jump to a shared target point with a set jump power,
 * jump count, ease and speed. In target-point mode it also turns to face the point. The Creature
 * is resolved in OnStart from InputGameObject, or from the task's own object, so each run can act
 * on a different object. OnUpdate reports Running while the Creature moves. On completion,
 * direction mode eDIR re-applies the Creature's TargetDir before the tween is ended.
 */
using UnityEngine;
using System;
using GameLogic;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("位移")]
    [TaskDescription("跳跃")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/DoMoveTweenCreature.png")]
    public class DoJumpTween : Action
    {    
        public SharedVector3 TargetPoint;
        public float MoveSpeed;
        public float TurnSpeed;
        public float JumpPower;
        public int JumpTimes;
        public Ease EaseType = Ease.OutQuad;
        public eDirectionMode DirectionMode;
        public bool ForceOnGround = true;
        protected Creature mCreature;
        public SharedGameObject InputGameObject;

        public DoJumpTween()
        {
        }

        public override void OnAwake()
        {
            base.OnAwake();
        }
        
        public override void OnStart()
        {
            mCreature = GetDefaultGameObject(InputGameObject.Value).GetComponent<Creature>();
            DoStartMove(TargetPoint.Value);
        }

        public override void OnEnd()
        {
        }

        public virtual void DoStartMove(Vector3 _Target)
        {
            // The jump goes to TargetPoint as read here; _Target is used only for facing.
            mCreature.StartJumpTween(TargetPoint.Value, JumpPower,JumpTimes, EaseType, MoveSpeed, ForceOnGround);
            if (DirectionMode == eDirectionMode.eTargetPoint)
            {
                mCreature.FaceToXZ(_Target.x, _Target.z, TurnSpeed);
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
            // mCreature is set only in OnStart, so it is null if the behavior completes before
            // this task ever started.
            if (mCreature != null)
            {
                if (DirectionMode == eDirectionMode.eDIR)
                {
                    // Re-applies the Creature's stored target direction, cast to int, before the
                    // tween ends.
                    mCreature.ChangeDir((int)mCreature.TargetDir, true);
                }
                mCreature.EndMoveTween(true);
            }
            base.OnBehaviorComplete();
        }
    }
}
