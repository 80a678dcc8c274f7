/*
 * Search state. On every update, with no tick gate, it tries three ways to find an enemy and
 * switches to chase, or otherwise returns to idle. The order is: the pet's own awareness check,
 * then enemies around the player's target when that target is within AverageAwareRange of the
 * player, then the team's enemies.
 */
namespace GameState.AI
{
    public class AIStatePetLostTarget : AIStatePetAwareBase
    {
        const float mCheckAwareInterval = 0.2f;

        public AIStatePetLostTarget() : base()
        {
        }

        //搜寻目标
        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            return mCreature.CanWalk;
        }

        public override void SelfUpdate()
        {
            if (AwareEnemyInRange())
            {
                if (mOwner.ChangeState("chase"))
                {
                    return;
                }
            }

            GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
            if (PlayerAvatarControl.HasPlayer && player.CurrentTarget != null && player.Distance2D(player.CurrentTarget) < mFSM.AverageAwareRange)
            {
                float RetargetPlayerRadius = UnityCommon.Singleton<PetModel>.Instance().mPetCommonConfig.RetargetPlayerRadius;
                if (AwareEnemyAroundRadius(player.CurrentTargetPtr, RetargetPlayerRadius))
                {
                    if (mOwner.ChangeState("chase"))
                    {
                        return;
                    }
                }
            }

            // Without a team the pet stays in this state and tries again next frame, rather than
            // going to idle.
            var team = AITeam.GetTeam(mCreature.TeamID);
            if (team == null)
                return;
            
            if (team.FindEnemyOfTeamMember(mCreature, player))
            {
                if (mOwner.ChangeState("chase"))
                {
                    return;
                }
            }
            mOwner.ChangeState("idle");
        }

    }
}
