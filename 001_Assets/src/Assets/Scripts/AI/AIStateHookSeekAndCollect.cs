/*
 * Walks the player to a dropped object passed as the first Enter argument, and returns to idle
 * when the object is gone or a timeout runs out. The object is held as a CreaturePtr and checked
 * with IsVaild on each tick. Whenever the creature has stopped moving and no clock is running, a
 * new walk is issued, and the first successful one starts the timeout clock.
 */
using Framework;
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
    public class AIStateHookSeekAndCollect : AIStatePlayerBase
    {
        CreaturePtr mTargetDropObject;
        Vector3 targetPosition;
        float mArriveTimeStamp;

        public AIStateHookSeekAndCollect()
        {
        }

        public static float PICKUP_TICK_INTERVAL = .3f;

        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            return true;
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            Creature dropObject = (Creature) args[0];
            mTargetDropObject = dropObject.ThisWeakPtr;
            // A negative value means the timeout clock has not started, so the walk issued here
            // never starts it.
            mArriveTimeStamp = -1.0f;

            eWalkCommandResult walkResult = mCreature.CommandWalk(mTargetDropObject.ThisTransform.position, 1);
            mNextTick = 0.0f;
        }

        public override void SelfUpdate()
        {
            if (!IsNextTick(PICKUP_TICK_INTERVAL))
            {
                return;
            }

            if (!mTargetDropObject.IsVaild)
            {
                mOwner.ChangeState("idle");
                return;
            }

            // While the creature is still moving nothing happens; after a successful re-walk only
            // the timeout branch below is checked.
            if (mArriveTimeStamp < 0)
            {
                if (mCreature.IsMoving == false)
                {
                    eWalkCommandResult walkResult = mCreature.CommandWalk(mTargetDropObject.ThisTransform.position, 1);
                    if (walkResult == eWalkCommandResult.eSuccess) //等到走到终点检测超时
                        mArriveTimeStamp = Time.time;
                }
            }
            else if (Time.time - mArriveTimeStamp > DropObjectInterface.CollectAITimeout)
            {
                mOwner.ChangeState("idle");
                return;
            }

        }
    }
}
