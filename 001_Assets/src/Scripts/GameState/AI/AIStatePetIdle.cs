/*
 * Default resting state for a pet. Every TICK_INTERVAL it tries, in order: chase when an enemy is
 * found, follow when farther than maxFollowRadius from the player, and lost_target once
 * idle_to_losttarget seconds have passed since entry. Otherwise it starts idle chatter every five
 * seconds. A refused chase or follow falls through to the next check.
 */
namespace GameState.AI
{
    using ConfigData;
    using UnityEngine;

    public class AIStatePetIdle : AIStatePetAwareBase
    {
        const float mCheckAwareInterval = 0.2f;
        float mIdleToLosttargetInterval = 0;
        float mIdleToLosttargetStart = 0;

        const float mTalkInterval = 5.0f;
        float mTalkTimeStart = 0;
        protected float minFollowRadius = 1.0f;

        public AIStatePetIdle() : base()
        {
        }

        public override void InitTags()
        {
            base.InitTags();
            // Sets eCanRevive; every other tag stays false from the base.
            mAITags[(int)eAITag.eCanRevive] = true;
            return;
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            ConfigData.pet_common_config cfg = UnityCommon.Singleton<PetModel>.Instance().mPetCommonConfig;
            mIdleToLosttargetInterval = cfg.idle_to_losttarget;
            mIdleToLosttargetStart = Time.time;
            mTalkTimeStart = Time.time;
            mCreature.SetCurrentTarget(null, true);

            GameLogic.PetAIParams config = this.mCreature.GetAIConfig();
            this.minFollowRadius = config.Get_minFollowRadius();

            // base.Enter runs after the timers are set, and it loads the maxFollowRadius that
            // SelfUpdate uses.
            base.Enter(oldstate, args);
            this.mOwner.SetAIMode(eAIMode.eIdle);
        }

        public override void SelfUpdate()
        {
            if (!IsNextTick(TICK_INTERVAL))
            {
                return;
            }

            // 检测敌人意识范围
            if (AwareEnemyInRange())
            {
                if (mOwner.ChangeState("chase"))
                {
                    return;
                }
            }
            
            // 检测宠物是否需要跟随玩家，否则进Follow状态
            if (NeedFollowPlayer(maxFollowRadius))
            {
                if (mOwner.ChangeState("follow"))
                {
                    return;
                }
            }

            //计时
            if (Time.time - mIdleToLosttargetStart > mIdleToLosttargetInterval)
            {
                // Example: with idle_to_losttarget set to 3, the first tick more than 3 s after
                // Enter switches to lost_target, unless a chase or follow happened first.
                mOwner.ChangeState("lost_target");
                return;
            }

            if (Time.time - mTalkTimeStart > mTalkInterval)
            {
                AITeam.SetIdleTalk(this.mPet, this.mPet.GetAIConfig());
                mTalkTimeStart = Time.time;
            }
        }
    }
}
