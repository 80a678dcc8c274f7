/*
 * Version of DoMoveTweenCreature controlled by a shared IsMoving flag read at start. When the flag
 * is false, the move is skipped and the task succeeds on its first update. When it is true, the
 * task behaves like the base class.
 */
using UnityEngine;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("位移")]
    [TaskDescription("移动Tween")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/MoveTween.png")]
    public class DoMoveTweenCreatureWithCheck : DoMoveTweenCreature
    {
        public SharedBool IsMoving = true;
        private bool mIsMoving;

        public DoMoveTweenCreatureWithCheck()
        {
        }

        public override void OnStart()
        {
            mIsMoving = IsMoving.Value;
            if (mIsMoving)
            {
                base.OnStart();
            }
            else
            {
                mIsMoving = false;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // A skipped move still goes through the inherited OnBehaviorComplete, which ends the
            // tween.
            if (!mIsMoving)
            {
                return TaskStatus.Success;
            }
            return base.OnUpdate();
        }
    }
}
