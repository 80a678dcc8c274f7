/*
 * Pet state that runs to a given point and returns to idle once the movement has stopped.
 */
namespace GameState.AI
{
    using Command;
    using GameLogic;
    using UnityEngine;

     public class AIStatePetMove : AIStatePetBase
    {
        public AIStatePetMove()
            : base()
        {
        }

        /// <summary>
        /// args[0] must be a boxed Vector3, because Enter unboxes it without checking.
        /// </summary>
        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            if (args == null || args.Length <= 0)
            {
                return false;
            }
            return mCreature.CanWalk;
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            base.Enter(oldstate);
            Vector3 position = (Vector3)args[0];
            mCreature.CommandWalk(position, (int)CommandMove.MoveMode.Run);
        }

        public override void SelfUpdate()
        {
            if (!IsNextTick(TICK_INTERVAL))
            {
                return;
            }

            // Checked every TICK_INTERVAL, so idle follows up to 0.25 s after arrival.
            if (!mCreature.IsMoving)
            {
                mOwner.ChangeState("idle");
            }
        }
    }
}
