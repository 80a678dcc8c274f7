/*
 * Turns a creature toward a shared target point and then tweens it there with DOTween. OnStart
 * clears the stored tween and calls DoStart to face the target on the XZ plane. Each OnUpdate
 * calls DoMove, which builds the tween on its first call when MoveSpeed is positive. It then
 * reports Running until the transform reaches the point or the tween is no longer active.
 */
using UnityEngine;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("位移")]
    [TaskDescription("飞到目标点")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/WalkTo.png")]
    public class FlyTo : Action
    {
        public SharedVector3 TargetPoint;
        public SharedInt MoveSpeed;
        public Ease EaseType = Ease.OutQuad;
        public bool IsComplete;
        [Sirenix.OdinInspector.LabelText("跳中动作每帧转身速度")]
        public SharedFloat TurnSpeed;
        protected GameLogic.Creature _mCreature;
        private Tween _mTween;
        public virtual bool DoStart()
        {
            _mCreature.FaceToXZ(TargetPoint.Value.x, TargetPoint.Value.y, TargetPoint.Value.z);
            return true;
        }
        public override void OnAwake()
        {
            base.OnAwake();
            _mCreature = gameObject.GetComponent<GameLogic.Creature>();
        }
        public override void OnStart()
        {
            _mTween = null;
            DoStart();
        }
      
        public override void OnEnd()
        {
          
        }
        public override TaskStatus OnUpdate()
        {
            return DoMove();
        }
        public TaskStatus DoMove()
        {
            int speed = MoveSpeed.Value;
            // The tween aims one unit above TargetPoint, but the duration is measured to
            // TargetPoint itself; e.g. 10 units at MoveSpeed 5 give a 2-second tween.
            Vector3 target = new Vector3(TargetPoint.Value.x, TargetPoint.Value.y+1, TargetPoint.Value.z);
            if (speed > 0)
            {
                if (_mTween == null)
                {
                    Vector3 delta = TargetPoint.Value - transform.position;
                    float duration = delta.magnitude / speed;
                    // Kills any tween already on this transform without completing it, so the new
                    // move does not compete with an old one.
                    transform.DOKill(false);
                    _mTween = transform.DOMove(target, duration, false).SetEase(EaseType);
                }
                IsComplete = false;
            }
            else
            {
                IsComplete = true;
            }
            // With speed zero or below no tween exists, so Success comes only if the transform
            // already sits exactly at target.
            if (transform.position.Equals(target) || (_mTween != null && !_mTween.IsActive()))
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }
        public override void OnBehaviorComplete()
        {
           
        }
    }
}
