/*
 * Contains the purge approach state and a follow-only pet AI. AIStatePetPurgeFollow walks toward
 * its target every TICK_INTERVAL and hands over to purge once in cast range.
 * AIPetFollowStateManager registers only idle, follow and useskill, so its pet moves between
 * following and idling and uses a skill only to teleport.
 */
namespace GameState.AI
{
    using Command;
    using GameLogic;
    using UnityEngine;


    /// <summary>
    /// Entered through ResponsePurge. PreCondition admits it only when the creature can use skills
    /// and walk, and its current target exists and is not an enemy.
    /// </summary>
    public class AIStatePetPurgeFollow : AIStatePetBase
    {
        /// <summary>
        /// Public flag; when it is false, SelfUpdate returns straight to idle.
        /// </summary>
        public bool mIsSkillUsable = true;

        public AIStatePetPurgeFollow()
            : base()
        {
        }

        public override void InitTags()
        {
            base.InitTags();
            mAITags[(int)eAITag.eShrinkPool] = true;
            mAITags[(int)eAITag.eBetrayEnable] = true;
            mAITags[(int)eAITag.eCastSpell] = true;
            mAITags[(int)eAITag.eCanRespond] = true;
            return;
        }

        public override bool PreCondition(AIState oldstate, params object[] args)
        {
             if (!mCreature.CanUseSkill)
            {
                return false;
            }

            if (!mCreature.CanWalk)
            {
                return false;
            }

            if (mCreature.CurrentTarget == null)
            {
                //战斗结束，跟随
                return false;
            }
            
            if (mCreature.IsEnemy(mCreature.CurrentTarget))
            {
                //对方是敌人，使用技能，跟随
                return false;
            }
            return true;
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            base.Enter(oldstate);
        }

        public override void Leave(AIState newstate)
        {
            base.Leave(newstate);
        }

        /// <summary>
        /// Every TICK_INTERVAL it goes to idle if the flag is off, the target is gone or no usable
        /// skill is set. Otherwise it moves to purge when in range, or issues a fresh run toward
        /// the target's current position.
        /// </summary>
        public override void SelfUpdate()
        {
            if (!IsNextTick(TICK_INTERVAL))
            {
                return;
            }
            
            if (!mIsSkillUsable)
            {
                mOwner.ChangeState("idle");
                return;
            }
            Creature target = mCreature.CurrentTarget;
            if (target == null)
            {
                //no need to purge
                mOwner.ChangeState("idle");
                return;
            }
            Vector3 targetPosition = target.transform.position;
            if (mCreature.UsableSkill == null)
            {
                mOwner.ChangeState("idle");
                return;
            }
            float distance = 0;
            // Purge is entered with mName, so it returns to this state once its skill finishes.
            if (mCreature.IsInCastRange(target.transform.position, target.RadiusForSkillCollision, out distance))
            {
                // If in skill range, perform it!
                mOwner.ChangeState("purge", mName); //跟随不是主状态
                return;
            }

            mCreature.CommandWalk(targetPosition, (int)CommandMove.MoveMode.Run);
        }
    }

    /// <summary>
    /// State manager for a pet that only follows. InitAI stores the creature and registers idle,
    /// follow and useskill, with no chase or lost-target states.
    /// </summary>
    public class AIPetFollowStateManager : AIStateManager
    {
        public AIPetFollowStateManager()
        {
        }

        public override void InitAI(GameLogic.Creature c)
        {
            mCreature = c;
            InitStates();
        }

        private void InitStates()
        {
            AddState("idle", new AIStatePetFollowIdle());
            AddState("follow", new AIStatePetFollowFollow());

            AddState("useskill", new AIStatePetUseSkill());
        }
    }

    /// <summary>
    /// Same behaviour as AIStatePetIEscapeFollow, but it calls ChangeState through mFSM, because
    /// SetOwner fills mOwner only through an AIPetStateManager cast.
    /// </summary>
    public class AIStatePetFollowFollow : AIStatePetBase
    {
        protected float minFollowRadius = 1.0f;
        public AIStatePetFollowFollow()
            : base()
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
            CheckTeleportToPlayer();

            GameLogic.PetAIParams config = this.mCreature.GetAIConfig();
            this.minFollowRadius = config.Get_minFollowRadius();
        }

        public override void SelfUpdate()
        {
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
                // After the teleport skill, useskill returns to idle rather than to this state.
                mFSM.ChangeState("useskill", "idle", pos.x, pos.z);
            }
            else if (needFollow)
            {
                PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
                mCreature.CommandWalk(player.ThisTransform.position, (int)CommandMove.MoveMode.Run);
            }
            else
            {
                mFSM.ChangeState("idle");
            }
        }
    }

    /// <summary>
    /// Idle state for the follow-only manager. It has no enemy checks: it follows when beyond
    /// maxFollowRadius and starts idle chatter every five seconds.
    /// </summary>
    public class AIStatePetFollowIdle : AIStatePetAwareBase
    {
        const float mCheckAwareInterval = 0.2f;

        const float mTalkInterval = 5.0f;
        float mTalkTimeStart = 0;

        protected float minFollowRadius = 1.0f;
        
        public AIStatePetFollowIdle()
            :base()
        {
            
        }

        
        public override void Enter(AIState oldstate, params object[] args)
        {
            mTalkTimeStart = Time.time;
 
            mCreature.SetCurrentTarget(null, true);

            GameLogic.PetAIParams config = this.mCreature.GetAIConfig();
            this.minFollowRadius = config.Get_minFollowRadius();
            
            base.Enter(oldstate, args);
        }

        public override void SelfUpdate()
        {
            if (!IsNextTick(TICK_INTERVAL))
            {
                return;
            }

            // 检测宠物是否需要跟随玩家，否则进Follow状态
            if (NeedFollowPlayer(maxFollowRadius))
            {
                if (mFSM.ChangeState("follow"))
                {
                    return;
                }
            }
            
            if (Time.time - mTalkTimeStart > mTalkInterval)
            {
                AITeam.SetIdleTalk(mPet, mPet.GetAIConfig());
                mTalkTimeStart = Time.time;
            }
        }

    }
}
