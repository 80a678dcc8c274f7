/*
 * Turns the Creature toward the direction the game logic has stored as TargetDir, playing turn
 * animations on the way. OnStart compares the current and target directions. A difference beyond
 * TurnOnceAnimAngle picks the left or right turn animation, and a smaller one picks idle. It then
 * asks the Creature to turn at its TurnSpeed. For differences beyond TurnTwiceAnimAngle, it
 * schedules the turn animation to play again at the current time plus half of what TurnTo
 * returned. OnUpdate returns to idle and succeeds once the integer parts of Dir and TargetDir
 * match.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("朝向当前目标，游戏逻辑决定当前目标")]
    [TaskIcon("Assets/Icons/TurnToDir.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class LockToTargetDir : Action
    {
        public int TurnOnceAnimAngle = 30;
        public int TurnTwiceAnimAngle = 120;
        private GameLogic.Creature _mCreature;

        public int TurnLeftAnim;
        public int TurnRightAnim;
        public int IdleAnim;

        private Vector3 mSrcValue = Vector3.zero;
        private Vector3 mDstValue = Vector3.zero;

        private int mSecondTurnID;
        private float mSecondTurnTime;

        public override void OnAwake()
        {
            _mCreature = gameObject.GetComponent<GameLogic.Creature>();
        }
        
        public override void OnStart()
        {
            base.OnStart();
            int anglebias = TurnOnceAnimAngle;
            // This is Dir minus TargetDir, truncated to an int. For example, Dir 90 and TargetDir
            // 20 give 70, which is above the default 30 and selects the right-turn animation. A
            // negative result below -30 selects the left-turn animation.
            int srcTodst = (int)(_mCreature.Dir - _mCreature.TargetDir);
            if (srcTodst < -anglebias)
            {
                //左转
                if (_mCreature.CurrentAnimationID != TurnLeftAnim)
                {
                    _mCreature.RunAnimator(TurnLeftAnim);
                    mSecondTurnID = TurnLeftAnim;
                }
            }
            else if (srcTodst > anglebias)
            {
                //右转
                if (_mCreature.CurrentAnimationID != TurnRightAnim)
                {
                    _mCreature.RunAnimator(TurnRightAnim);
                    mSecondTurnID = TurnRightAnim;
                }

            }
            else
            {
                if (_mCreature.CurrentAnimationID != IdleAnim)
                {
                    _mCreature.RunAnimator(IdleAnim);
                    mSecondTurnID = 0;
                }
            }

            mSrcValue.y = _mCreature.Dir;
            mDstValue.y = _mCreature.TargetDir;

            // The value TurnTo returns is kept as the base for timing the second play of the turn
            // animation.
            mSecondTurnTime = _mCreature.TurnTo(_mCreature.TargetDir, _mCreature.TurnSpeed);

            // Only large turns get a second play. With the default threshold of 120, a difference
            // of 150 schedules it, while a difference of 70 clears mSecondTurnID so OnUpdate never
            // replays the animation.
            if (Mathf.Abs(srcTodst) > TurnTwiceAnimAngle )
            {
                //如果需要切换动画，那么时间之间留出空余
                mSecondTurnTime = Time.time + mSecondTurnTime * 0.5f;
            }
            else
            {
                mSecondTurnID = 0;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // The directions are compared as whole numbers, so 45.2 and 45.9 count as finished.
            if ((int)_mCreature.Dir == (int)_mCreature.TargetDir)
            {
                //旋转完成，切换为Idle
                if (_mCreature.CurrentAnimationID != IdleAnim)
                {
                    _mCreature.RunAnimator(IdleAnim);
                }
                return TaskStatus.Success;
            }

            //需要二次转向
            if (mSecondTurnID != 0 && Time.time > mSecondTurnTime)
            {
                // The recorded turn animation is replayed once after the scheduled time, and the
                // id is then cleared so it does not play again.
                _mCreature.RunAnimator(mSecondTurnID);
                mSecondTurnID = 0;
            }

            return TaskStatus.Running;
        }
        
        /// <summary>
        /// The yellow line shows the current facing and the red line the target facing. Each is two
        /// units long and is built by rotating forward around Y by that angle.
        /// </summary>
        public override void OnDrawGizmos()
        {
            Vector3 viewdir = Vector3.zero;
            viewdir.y = _mCreature.Dir;
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(_mCreature.transform.position, _mCreature.transform.position +  Quaternion.Euler(viewdir) * Vector3.forward * 2);

            viewdir.y = _mCreature.TargetDir;
            Gizmos.color = Color.red;
            Gizmos.DrawLine(_mCreature.transform.position, _mCreature.transform.position + Quaternion.Euler(viewdir) * Vector3.forward * 2);

            base.OnDrawGizmos();
        }
    }
}
