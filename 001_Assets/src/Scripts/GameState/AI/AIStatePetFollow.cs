/*
 * Pet state that returns to the player. On every frame it stops moving once within
 * minFollowRadius. Every FOLLOW_TICK_INTERVAL it then either casts a teleport skill, reissues a
 * run to the player, or returns to idle. AIStatePetIFollow adds nothing of its own.
 */
namespace GameState.AI
{
    using Command;
    using ConfigData;
    using GameLogic;
    using UnityEngine;

    public class AIStatePetIEscapeFollow : AIStatePetBase
    {
        protected float minFollowRadius = 1.0f;
        public AIStatePetIEscapeFollow() : base()
        {
           
        }

        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            return mCreature.CanWalk;
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            base.Enter(oldstate);
            mCreature.SetCurrentTarget(null, true);
            // Decides once, on entry, whether the next tick will teleport instead of walking.
            CheckTeleportToPlayer();

            GameLogic.PetAIParams config = this.mCreature.GetAIConfig();
            this.minFollowRadius = config.Get_minFollowRadius();
        }

        public override void SelfUpdate()
        {
            // The stop runs before the tick gate, so the pet halts as soon as it is close enough
            // rather than up to 0.2 s later.
            bool needFollow = NeedFollowPlayer(this.minFollowRadius);
            if (!needFollow)
            {
                mCreature.StopMove(true, true);
            }

            if (!IsNextTick(FOLLOW_TICK_INTERVAL))
            {
                return;
            }

            if (mUseTeleport)
            {
                mUseTeleport = false;
                PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
                Vector3 pos = player.ThisTransform.position;
                // useskill receives this state's name as the state to return to, plus the player's
                // x and z as the cast point.
                mOwner.ChangeState("useskill", mName, pos.x, pos.z);
            }
            else if (needFollow)
            {
                PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
                mCreature.CommandWalk(player.ThisTransform.position, (int)CommandMove.MoveMode.Run);
            }
            else
            {
                mOwner.ChangeState("idle");
            }
        }
    }

    public class AIStatePetIFollow : AIStatePetIEscapeFollow
    {
        public AIStatePetIFollow() : base()
        {
        }

    }
}
