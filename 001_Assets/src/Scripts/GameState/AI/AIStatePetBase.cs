/*
 * Base for the pet AI states. It connects each state to its manager, its creature and its pet, and
 * provides the checks the pet states build on. Target choice follows the manager's eChooseBy
 * option, with a collider scan as the fallback. Distances are measured on the XZ plane.
 * ChangeTargetToPlayer and CheckTeleportToPlayer keep timers and flags that SelfUpdate code reads
 * on later ticks. Team requests for purge and low HP are answered here: a team member's skill is
 * stored and the pet switches to the matching follow state.
 */
namespace GameState.AI
{
    using UnityEngine;

    public class AIStatePetBase : AIState
    {
        /// <summary>
        /// Tick lengths passed to IsNextTick: TICK_INTERVAL for most pet states,
        /// FOLLOW_TICK_INTERVAL while following, SKILL_TICK_INTERVAL while a skill runs.
        /// </summary>
        public static float TICK_INTERVAL = 0.25f;
        public static float FOLLOW_TICK_INTERVAL = 0.20f;
        public static float SKILL_TICK_INTERVAL = 0.1f;
        /// <summary>
        /// A squared distance, 15 units, meant for comparison with squared values.
        /// </summary>
        public const float MAX_CHASE_NEEDFOLLOW_DIST = 15.0f * 15.0f;

        /// <summary>
        /// Seconds ChangeTargetToPlayer waits between chance rolls; reloaded from the AI config on
        /// every Enter.
        /// </summary>
        public float changeTargetToPlayerDelay = 0; //至少3秒检测一次
        public float changeTargetToPlayerPass = 0.0f; //时间累计，切换到玩家身边

        protected GameLogic.PlayerPet mPet;
        protected AIPetStateManager mOwner;
        /// <summary>
        /// Distance beyond which idle states start following; loaded from the config on Enter.
        /// </summary>
        protected float maxFollowRadius = 1.0f;

        /// <summary>
        /// Set by CheckTeleportToPlayer and consumed by the follow states on their next tick.
        /// </summary>
        protected bool mUseTeleport = false; //next tick use teleport

        public AIStatePetBase() : base()
        {
        }

        /// <summary>
        /// Caches the manager twice: as mFSM, and as an AIPetStateManager in mOwner, which is null
        /// for a manager of another type. It then caches the creature and its PlayerPet cast, and
        /// builds the tag array.
        /// </summary>
        public override void SetOwner(AIStateManager owner)
        {
            mFSM = owner;
            mOwner = owner as AIPetStateManager;
            mCreature = owner.mCreature;
            mPet = mCreature as GameLogic.PlayerPet;
            InitTags();
        }


        public override void InitTags()
        {
            // Seven flags, all false. Subclasses call this first and then set the flags they need
            // by eAITag index.
            mAITags = new bool[7];
            for (int i = 0; i < 7; ++i)
                mAITags[i] = false;
            return;
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            // The state's own args are not forwarded to base Enter. The config values are read
            // after the base has run.
            base.Enter(oldstate, new object[0]);
            GameLogic.PetAIParams config = mCreature.GetAIConfig();
            changeTargetToPlayerDelay = config.Get_ch2ptDelay();
            maxFollowRadius = config.Get_maxFollowRadius();
        }

        /// <summary>
        /// Scans a circle of AverageAwareRange around the creature for visible, normal entities of
        /// the enemy camp. If anything is hit, GetPreferedTarget is run on the list and its first
        /// entry becomes the current target. A camp relation of 0 returns false without scanning.
        /// </summary>
        public bool DOAwareEnemyInRange()
        {
            int relation = ConfigData.EntityDefines.GetEntityEnemyCamp(mCreature.CampValue);
            if (relation == 0)
            {
                return false;
            }

            ActorSystem.ActorEasyCollider2D c = mCreature.mEasyCollider;
            Vector3 posInScene = mCreature.transform.position;
            c.SetCircleCollider(posInScene, mFSM.AverageAwareRange);
            bool bOnlyForNormal = true;
            bool bCheckVisible = true;
            // mTargets is kept between calls, so it is cleared before DoCollide fills it.
            mTargets.Clear();
            c.DoCollide(ActorSystem.ColliderType.eCircle, relation, 0, ref mTargets, bOnlyForNormal, bCheckVisible);
            if (mTargets.Count > 0)
            {
                mFSM.GetPreferedTarget(mTargets);
                GameLogic.Creature target = (GameLogic.Creature)mTargets[0].entity;
                mCreature.SetCurrentTarget(target, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// eNearerPlayer follows the player's last attacked target while the player is in battle.
        /// eNearerPlayerTarget follows the player's current target. Any other rule does the same,
        /// but scans on its own when the player has no target. In the last two cases true is
        /// returned whenever the player has a target, even when that target is not adopted because
        /// it is unattackable or beyond AverageAwareRange.
        /// </summary>
        public override bool AwareEnemyInRange()
        {
            GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
            int nRule = mFSM.GetAIOption((int)AIOPTION.eChooseBy);
            if (nRule == (int)ActorSystem.ChooseRule.eNearerPlayer)
            {
                if (player.IsNetworkStateBattle == false)
                {
                    return false;
                }
                var lastTargetHandle = player.LastAttackedTargetHandle;
                // A handle of 0 means there is no last attacked target.
                if (lastTargetHandle == 0)
                {
                    return false;
                }
                GameLogic.Creature lasttarget;
                if (GameLogic.EntityManager.Instance.FindEntity(lastTargetHandle, out lasttarget))
                {
                    // True is returned once the entity is found, even if it is not attackable and
                    // the pet's target stays unchanged.
                    if (mCreature.IsAttackable(lasttarget))
                        mCreature.SetCurrentTarget(lasttarget, true);
                    return true;
                }
            }
            else if (nRule == (int)ActorSystem.ChooseRule.eNearerPlayerTarget)
            {
                if (player.CurrentTarget != null)
                {
                    if (mCreature.IsAttackable(player.CurrentTarget) && mCreature.Distance2D(player.CurrentTarget) < mFSM.AverageAwareRange)
                        mCreature.SetCurrentTarget(player.CurrentTarget, true);

                    return true;
                }
            }
            else
            {
                if (player.CurrentTarget != null)
                {
                    if (mCreature.IsAttackable(player.CurrentTarget) && mCreature.Distance2D(player.CurrentTarget) < mFSM.AverageAwareRange)
                        mCreature.SetCurrentTarget(player.CurrentTarget, true);
                    return true;
                }
                return DOAwareEnemyInRange();
            }
            return false;
        }

        #region 通用子条件
        /// <summary>
        /// True when the XZ distance to the player exceeds range; height is ignored. Example:
        /// player at (0, 5, 0) and pet at (3, 0, 4) are 5 apart, so a range of 1 returns true.
        /// </summary>
        public bool NeedFollowPlayer(float range)
        {
            // 检测宠物是否需要跟随玩家
            GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
            Vector3 playerPos = player.ThisTransform.position;
            Vector3 myPos = mPet.ThisTransform.position;
            playerPos.y = 0;
            myPos.y = 0;
            var distance = (myPos - playerPos).magnitude;
            if (distance > range)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears mUseTeleport, then sets it only when the squared distance lies strictly between
        /// MinTeleportRange and MaxTeleportRange and a teleport-tagged skill is usable. Inside that
        /// window the usable skill is overwritten even when no teleport skill is found.
        /// </summary>
        public void CheckTeleportToPlayer()
        {
            mUseTeleport = false;
            float distance = DistanceToPlayer();
            ConfigData.pet_common_config cfg = UnityCommon.Singleton<PetModel>.Instance().mPetCommonConfig;
            if (distance > cfg.MinTeleportRange && distance < cfg.MaxTeleportRange)
            {
                SkillControl.SkillUsage skill = mPet.GetUsableSkillByTags(SkillModel.GetAITeleportTags(), false, true);
                mPet.SetUsableSkill(skill);
                if (skill != null)
                {
                    mUseTeleport = true;
                }
            }
        }

        /// <summary>
        /// Returns the squared XZ distance: player at (0, 0) and pet at (3, 4) give 25, not 5.
        /// </summary>
        public float DistanceToPlayer()
        {
            var player = PlayerAvatarControl.PlayerAvatar;
            Vector2 vec0 = new Vector2(player.transform.position.x, player.transform.position.z);
            Vector2 vec1 = new Vector2(mPet.transform.position.x, mPet.transform.position.z);
            return (vec1 - vec0).sqrMagnitude;
        }

        /// <summary>
        /// Adds Time.deltaTime on each call, so the delay counts real seconds only when it is
        /// called once per frame. Each time the total passes the delay, the timer resets, even if
        /// the chance roll then fails. On a successful roll, if the player has a target that
        /// differs from the pet's, the player's target pointer is copied and true is returned.
        /// </summary>
        public bool ChangeTargetToPlayer()
        {
            changeTargetToPlayerPass += Time.deltaTime;
            if (changeTargetToPlayerPass > changeTargetToPlayerDelay)
            {
                changeTargetToPlayerPass = 0;
                GameLogic.PetAIParams config = mCreature.GetAIConfig();
                if (config.Is_ch2ptChance())
                {
                    var player = PlayerAvatarControl.PlayerAvatar;
                    if (player != null && player.CurrentTarget != null)
                    {
                        if (player.CurrentTarget == mPet.CurrentTarget)
                        {
                            return false;
                        }
                        mPet.SetCurrentTargetPtr(player.CurrentTargetPtr, true);
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        //共用的处理响应状态
        public override bool OnAIMessage(AIMessage message)
        {
            // Returning true tells the caller the message was consumed; any other message type is
            // left unhandled.
            switch (message.type)
            {
                case eAIMessageType.eRequestPurge:
                    ResponsePurge(message);
                    return true;
                case eAIMessageType.eRequestLowHP:
                    ResponseLowHP(message);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Asks the creature's team for a member and a purge-tagged skill. On success the skill is
        /// stored on the returned creature and this pet moves to purge_follow. With no team or no
        /// match, the state does not change.
        /// </summary>
        protected void ResponsePurge(AIMessage message)
        {
            GameLogic.Creature victim;
            SkillControl.SkillUsage skill;
            var team = AITeam.GetTeam(mCreature.TeamID);
            if (team == null)
                return;
            if (team.FindSkillOfTeamMember(mCreature, SkillModel.GetAIPurgeTags(), out victim, out skill))
            {
                victim.SetUsableSkill(skill);
                mOwner.ChangeState("purge_follow", new object[0]);
            }
        }

        /// <summary>
        /// Same flow as ResponsePurge, but with life-saving tags, and it switches to heal_follow.
        /// </summary>
        protected void ResponseLowHP(AIMessage message)
        {
            GameLogic.Creature member;
            SkillControl.SkillUsage skill;
            var team = AITeam.GetTeam(mCreature.TeamID);
            if (team == null)
                return;
            if (team.FindSkillOfTeamMember(mCreature, SkillModel.GetAILiveSavingTags(), out member, out skill))
            {
                member.SetUsableSkill(skill);
                mOwner.ChangeState("heal_follow", new object[0]);
            }
        }
    }

}
