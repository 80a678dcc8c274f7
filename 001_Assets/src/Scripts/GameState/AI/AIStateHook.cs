/*
 * Runs an automatic-play avatar as a state machine. AIPlayerStateHook registers the named states,
 * and each state chooses the next one through mOwner.ChangeState. Idle looks for drops to pick up
 * and for a target, then hands off to seek_and_chase. seek_and_chase keeps a usable skill
 * selected, walks toward the target and switches to harm, heal or dart once the skill can be used.
 * The chosen skill is stored on the creature with SetUsableSkill or SetUsableAttack and read back
 * as mCreature.UsableSkill, so the states share that one value.
 */
using System;

namespace GameState.AI
{
    using UnityEngine;
    using Command;
    using ConfigData;
    using GameLogic;
    using eAIExectureState = AIStateManager.eAIExectureState;

    /// <summary>
    /// State manager for the avatar. InitAI stores the creature and registers the state names that
    /// the states later pass to ChangeState, so it has to run before any state change.
    /// </summary>
    public class AIPlayerStateHook : AIPlayerStateManager
    {
        protected GameLogic.DropObjectCollector mDropObjectCollector;

		protected float mPickDropObjectTimePassed = 0;

        public AIPlayerStateHook()
            : base()
        {
        }

        public override void InitAI(Creature c)
        {
            mCreature = c;
            mPlayer = c as PlayerAvatar;
            AddState("idle", new AIStateHookIdle());
            AddState("seek_and_chase", new AIStateHookSeekAndChase());
            AddState("harm", new AIStateHookHarm());
            AddState("heal", new AIStateHookHeal());
            AddState("end", new AIStateEnd());
            AddState("pickup", new AIStateHookSeekAndCollect());
            AddState("error", new AIStateError());
            AddState("dart", new AIStatePlayerDart());
            // ErrorLeaveState falls back to the state named here; the states call it when a
            // ChangeState they depend on is refused.
            mErrorLeaveStateName = "error";
        }


        public override void OnStart()
        {
            AIExectureState = eAIExectureState.eBusy;
        }

        public override void OnStop()
        {
            AIExectureState = eAIExectureState.eIdle;
        }
    }

    /// <summary>
    /// Chase state. It does not search for targets itself: a missing or unattackable target sends
    /// it back to idle, which does the searching.
    /// </summary>
    public class AIStateHookSeekAndChase : AIStatePlayerBase
    {
        /// <summary>
        /// Seconds between SelfUpdate passes. MOVE_TICK_INTERVAL separately limits how often a new
        /// walk command is issued.
        /// </summary>
        public static float CHASE_TICK_INTERVAL = 0.1f;
        public static float MOVE_TICK_INTERVAL = 0.2f;
        /// <summary>
        /// Set in PreCondition when the command already running is a channel cast. SelfUpdate then
        /// waits for CurrentMainCommand to clear instead of testing IsRunningMainCommand.
        /// </summary>
        protected bool mIsUsingChannelSkill = false;

        float mWalkCallTime = 0;

        public AIStateHookSeekAndChase() : base()
        {
        }

        /// <summary>
        /// Picks the skill the chase works toward, in this order: the override from
        /// _OverrideUsableSkill, then a skill matching the AI config's attack habit tags, then a
        /// basic attack. If none is found, the usable skill is cleared and entry is refused.
        /// </summary>
        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            // An override returns before the channel check, so mIsUsingChannelSkill keeps the
            // value from the last entry.
            if (_OverrideUsableSkill())
            {
                return true;
            }

            CastSkillBase castSkill = mCreature.CurrentMainCommand as CastSkillBase;
            if (castSkill != null && castSkill.IsChannelCommand)
            {
                mIsUsingChannelSkill = true;
            }
            else
            {
                mIsUsingChannelSkill = false;
            }
            SkillControl.SkillUsage skillUsage = null;

            GameLogic.PetAIParams config = mCreature.GetAIConfig();

            skillUsage = mCreature.GetUsableSkillByTags(config.Get_attack_habit(), config.Get_selectSkillRandomly(), true);
            
            if (skillUsage != null)
            {
                mCreature.SetUsableSkill(skillUsage);
                return true;
            }


            skillUsage = mCreature.FindUsableAttack();
            if (skillUsage != null)
            {
                mCreature.SetUsableAttack(skillUsage);
                return true;
            }
            
            mCreature.SetUsableSkill(null);
            return false;
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            mOwner.AIExectureState = eAIExectureState.eBusy;
            mWalkCallTime = 0;

            base.Enter(oldstate);
        }

        /// <summary>
        /// Stops a move that is still running. The first StopMove argument is false only when the
        /// next state is harm; it is true when leaving with no next state.
        /// </summary>
        public override void Leave(AIState newstate)
        {
            if (mCreature.IsRunningMoveCommand)
            {
                if (newstate == null)
                {
                    mCreature.StopMove(true, true);
                }
                else
                {
                    mCreature.StopMove(newstate.GetName() != "harm", true);
                }
            }

            base.Leave(newstate);
        }

        /// <summary>
        /// The skill checks come before the target checks. Because of that order, a helpful skill
        /// goes to heal even when there is no valid target.
        /// </summary>
        public override void SelfUpdate()
        {
            if (!IsNextTick(CHASE_TICK_INTERVAL))
            {
                return;
            }

            _OverrideUsableSkill();

            // 检查Skill是否有效
            if (mCreature.UsableSkill == null)
            {
                //idle机会再找skill
                mOwner.ChangeState("idle");
                return;
            }
            
            //有效
            SkillControl.SkillUsage skill = mCreature.UsableSkill;
            // Change to harm/heal state directly
            if (skill.type == SkillControl.SkillType.eHelpful)
            {
                // Heal is entered with seek_and_chase as its argument. If the change is refused,
                // ErrorLeaveState is used instead.
                if (!mOwner.ChangeState("heal", "seek_and_chase"))
                {
                    mOwner.ErrorLeaveState();
                }
                return;
            }

            // 直接使用seekAndChase，不会提供Target值（仅target坐标)
            var targetPtr = mCreature.CurrentTargetPtr;
            if (!targetPtr.IsVaild)
            {
                mOwner.ChangeState("idle");
                return;
            }
            Creature target = targetPtr.Object;

            
            if (!mCreature.IsAttackable(target))
            {
                mCreature.SetCurrentTarget(null, true);
                mOwner.ChangeState("idle");
                return;
            }
			float distance = 0;

            // IsInCastRange also fills distance. The stop check further down reads it, and that
            // check is reached only on the out-of-range path.
            if (mCreature.IsInCastRange(target.transform.position, target.RadiusForSkillCollision, out distance))
            {
                // If in skill range, perform it!
                if (mIsUsingChannelSkill)
                {
                    // During a channel cast the state stays here until CurrentMainCommand clears,
                    // and only then moves to harm.
                    if (mCreature.CurrentMainCommand == null)
                    {

                        if (!mOwner.ChangeState("harm", "seek_and_chase"))
                        {
                            mOwner.ErrorLeaveState();
                        }
                    }
                }
                else if (!mCreature.IsRunningMainCommand)
                {
                    if (!mOwner.ChangeState("harm", "seek_and_chase"))
                    {
                        mOwner.ErrorLeaveState();
                    }
                    return;
                }
                return;
            }
            else
            {
                // 检查是否有对空放技能
                if (mCreature.mSkillModule.HasDartSkill > 0)
                {
                    // Out of range, a dart-tagged skill that passes CheckUsageDartSkill takes over
                    // before any chasing is done.
                    SkillControl.SkillUsage usage = mCreature.FindSkillByTags(SkillModel.GetAIDartTags());
                    if (usage != null)
                    {
                        if (mCreature.CheckUsageDartSkill(usage))
                        {
                            mCreature.SetUsableDartSkill(usage);

                            if (!mOwner.ChangeState("dart", "seek_and_chase"))
                            {
                                mOwner.ErrorLeaveState();
                            }
							return;
                        }
                    }
                }
                // 检查是否手动输入
                if (PlayerAvatarControl.IsJoyMove)
                {
                    // Joystick input ends the chase: harm is entered with end as its argument.
                    mOwner.ChangeState("harm", "end");
                    return;
                }
            }

            //---------------追踪目标--------------
            //成功锁定攻击位置

            Vector3 targetPortPos;
            bool aripLock = LockTargetForAttackPortPosition(target, TICK_INTERVAL, out targetPortPos);

            // Even out of cast range, the avatar stops once the distance is below the two
            // collision radii added together. For example, radii of 0.5 and 0.4 stop it at any
            // distance under 0.9.
            if (distance < target.RadiusForSkillCollision + mCreature.CollisionRadius)
            {
                if (mCreature.IsMoving)
                {
                    mCreature.StopMove(true, true);
                }
                return;
            }

            // Walking happens only when the attack port lock succeeded. It is reissued at most
            // every MOVE_TICK_INTERVAL (0.2 s), so roughly every second 0.1 s pass refreshes the
            // destination.
            if (aripLock && Time.time - mWalkCallTime > MOVE_TICK_INTERVAL)
            {
                mWalkCallTime = Time.time;
                mCreature.CommandWalk(targetPortPos, (int)CommandMove.MoveMode.Run);
            }
        }
    }

    /// <summary>
    /// Casting state for harmful skills. The casting itself comes from AIStatePlayerUseSkill; this
    /// class only rejects a usable skill of the wrong type.
    /// </summary>
    public class AIStateHookHarm : AIStatePlayerUseSkill
    {
        private float mTimer = 0;
        private int mAttackCount = 0;
        private float mIntervalTime = 0.15f;         /// 攻击间隔
        private int mNormalAttackCounter = 11;        /// 普通攻击计数  总连击次数

        public AIStateHookHarm()
            : base()
        {
        }

        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            bool cmdok = base.PreCondition(oldstate, args);
            if (!cmdok)
            {
                return false;
            }

            // A skill of the wrong type is logged and cleared, so it is not left on the creature
            // for the next state to read.
            if (mCreature.UsableSkill.type != SkillControl.SkillType.eHarmful)
            {
                Debug.LogErrorFormat("using wrong type of skill {0} expect Harm got {1}", mCreature.UsableSkill.ID, mCreature.UsableSkill.type);
                mCreature.SetUsableSkill(null);
                return false;
            }
            return true;
        }

        public override void SelfUpdate()
        {
            base.SelfUpdate();
        }
    }

    public class AIStateHookHeal : AIStatePlayerUseSkill
    {
        public AIStateHookHeal()
            : base()
        {
        }

        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            bool cmdok = base.PreCondition(oldstate, args);
            if (!cmdok)
            {
                return false;
            }

            if (mCreature.UsableSkill.type != SkillControl.SkillType.eHelpful)
            {
                Debug.LogErrorFormat("using wrong type of skill {0}", mCreature.UsableSkill.ID);
                mCreature.SetUsableSkill(null);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Holding state. It clears the usable skill on entry and returns to idle once the creature can
    /// walk or use a skill again.
    /// </summary>
    public class AIStateHookError : AIStatePlayerBase
    {
        public AIStateHookError()
        {
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            base.Enter(oldstate, args);
            mCreature.SetUsableSkill(null);
        }
        public override void SelfUpdate()
        {
            if (mCreature.CanWalk || mCreature.CanUseSkill)
            {
                mOwner.ChangeState("idle");
            }
        }
    }

    /// <summary>
    /// Avatar idle state. Every IDLE_TICK_INTERVAL it tries, in order, a nearby drop, the current
    /// target and an awareness scan, and it raises NO_ENEMY after enough empty ticks.
    /// </summary>
    public class AIStateHookIdle : AIStatePlayerBase
    {
		public static float IDLE_TICK_INTERVAL = 0.2f;
		public static float Notify_Interval = 1.0f;
        /// <summary>
        /// Idle tick time spent in a row with no target and no enemy in range. It resets on Enter
        /// and after each NO_ENEMY event.
        /// </summary>
        protected float mNotifyNoEnemyTimePassed = 0;

        public AIStateHookIdle()
            : base()

        {
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
			if (mDropObjectCollector == null)
			{
				mDropObjectCollector = mPlayer.GetComponent<GameLogic.DropObjectCollector>();
			}
            mNotifyNoEnemyTimePassed = 0.0f;
            mOwner.AIExectureState = eAIExectureState.eBusy;
            base.Enter(oldstate);
            
        }
        /// <summary>
        /// Leaving with no next state marks execution as eNotSet; every other transition keeps it
        /// eBusy.
        /// </summary>
        public override void Leave(AIState newstate)
        {
            if (newstate == null)
            {
                mOwner.AIExectureState = eAIExectureState.eNotSet;
            }
            else
            {
                mOwner.AIExectureState = eAIExectureState.eBusy;
            }
            base.Leave(newstate);
        }
        
        public override void SelfUpdate()
        {
            if (!IsNextTick(IDLE_TICK_INTERVAL))
            {
                return;
            }
            Creature drop = null;
            // Pickup starts only for a drop that lies outside CollectRange but inside the hook
            // radius. The second call overwrites drop, so pickup receives the drop found within
            // the hook radius.
            if (!mDropObjectCollector.ClosestDropObject(out drop, Framework.DropObjectInterface.CollectRange)
                && mDropObjectCollector.ClosestDropObject(out drop, mDropObjectCollector.DropObject_AIHook_Radius))
            {
                mOwner.ChangeState("pickup", drop);
                return;
            }

            var targetPtr = mCreature.CurrentTargetPtr;
            if (!targetPtr.IsVaild)
            {
                if (AwareEnemyInRange())
                {
                    mOwner.ChangeState("seek_and_chase");
                }
                else
                {
                    // This counts tick time, not real time. With a threshold of 1.0, about five
                    // 0.2 s ticks pass before NO_ENEMY fires, the manager reports eIdle and the
                    // count starts again.
                    mNotifyNoEnemyTimePassed += IDLE_TICK_INTERVAL;
                    if (mNotifyNoEnemyTimePassed >= Framework.OptionInterface.Notify_AIHOOK_NOENEMY)
                    {
                        mCreature.OnEntityEvent((int)EntityEvent.NO_ENEMY);      
                        mOwner.AIExectureState = eAIExectureState.eIdle;
                        mNotifyNoEnemyTimePassed = 0;
                    }
                }
            }
            else
            {
                mOwner.ChangeState("seek_and_chase");
            }
        }
    }

}
