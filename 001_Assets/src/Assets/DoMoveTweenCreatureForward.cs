/*
 * Behavior tree action that tweens the Creature DirectionPower units along the forward axis it has
 * when the task starts, and reports Running while the Creature is moving. When the behavior
 * completes, the tween is ended and the Creature optionally snaps to the ground.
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
    public class DoMoveTweenCreatureForward : Action
    {
        public float DirectionPower;
        public Ease EaseType = Ease.OutQuad;
        public float MoveSpeed = 1.0f;
        public bool Wait;
        public bool DetectGroud;
        private Creature mCreature;

        public DoMoveTweenCreatureForward()
        {
        }

        public override void OnAwake()
        {
            base.OnAwake();
            mCreature = gameObject.GetComponent<Creature>();
        }

        public override void OnStart()
        {
            // The target is fixed once: position (0,0,0), forward (0,0,1) and DirectionPower 3
            // give (0,0,3), and a negative power moves backward.
            Vector3 _Target = mCreature.ThisTransform.position + mCreature.ThisTransform.forward * DirectionPower;
            mCreature.StartMoveTween(_Target, EaseType, MoveSpeed, true);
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
            mCreature.EndMoveTween(true);
            if (DetectGroud)
            {
                mCreature.DetectGround();
            }
            base.OnBehaviorComplete();
        }

    }
}
