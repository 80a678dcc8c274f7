/*
 * Generic pet casting state in two steps. First it waits out the common cooldown, reads the return
 * state and an optional cast point from the ChangeState args, and starts the skill with
 * RunUsableSkill. Then it polls every SKILL_TICK_INTERVAL until no skill command is running, and
 * returns to that state. AI messages are not handled while casting.
 */
namespace GameState.AI
{
    using UnityEngine;

    using GameLogic;
    using ConfigData;
    
    public class AIStatePetUseSkill : AIStatePetBase
    {
        protected bool mIsSkillUsable = false;
        /// <summary>
        /// Args from Enter: [0] is the name of the state to return to; [1] and [2] are optional
        /// boxed floats for the cast point.
        /// </summary>
        protected object[] mInputArgs;
        protected UseSkillStep mUseSkillStep;

        public AIStatePetUseSkill() : base()
        {
        }

        /// <summary>
        /// Needs at least one arg, a usable skill, and a creature that can walk and use skills.
        /// </summary>
        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            if (args == null || args.Length <= 0)
            {
                return false;
            }
            if (mCreature.UsableSkill == null)
            {
                return false;
            }
            
            return mCreature.CanWalk && mCreature.CanUseSkill && mCreature.UsableSkill != null;
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            base.Enter(oldstate);
            mInputArgs = args;
            
            mUseSkillStep = UseSkillStep.eStart;
        }

        public override void Leave(AIState newstate)
        {
            base.Leave(newstate);
        }

        void UseSkillStartTick()
        {
            // Stays in eStart and retries on the next update until the common cooldown ends.
            if (mCreature.IsInCommonCD())
            {
                return;
            }
            SkillControl.SkillUsage useSkill = mCreature.UsableSkill;

            if (mInputArgs != null)
            {
                mMasterStateName = (string)mInputArgs[0];
                // Example: follow passes (its name, x, z), so the skill is cast at (x, z). With
                // only a name, -1, -1 is passed instead.
                if (mInputArgs.Length >= 3)
                {
                    mIsSkillUsable = mCreature.RunUsableSkill((float)mInputArgs[1], (float)mInputArgs[2]);
                }
                else
                {
                    mIsSkillUsable = mCreature.RunUsableSkill(-1, -1);
                }
            }
            else
            {
                mMasterStateName = "idle";
                mIsSkillUsable = mCreature.RunUsableSkill(-1, -1);
            }

            if (mIsSkillUsable)
            {

                
                var conf = UnityCommon.Singleton<SkillModel>.Instance().GetSkill(useSkill.ID, true);
                string skillName = conf.name;
            }

            // A failed start returns to the master state, or to the error state when the name is
            // null or empty.
            if (!mIsSkillUsable)
            {
                if (string.IsNullOrEmpty(mMasterStateName))
                {
                    mOwner.ErrorLeaveState();
                }
                else
                {
                    mOwner.ChangeState(mMasterStateName);
                }

            }
            else
            {
                
                mUseSkillStep = UseSkillStep.eRunning;
            }


        }

        void UsingSkillTick()
        {
            if (!IsNextTick(SKILL_TICK_INTERVAL))
            {
                return;
            }
            // The skill counts as done once no skill command is running. If the master state
            // refuses the change, idle is tried.
            if (mCreature.RunningSkillCommand == null)
            {
                if (mMasterStateName == null)
                {
                    mOwner.ErrorLeaveState();
                }
                else if (!mOwner.ChangeState(mMasterStateName))
                {
                    mOwner.ChangeState("idle");
                }
            }
        }

        public override void SelfUpdate()
        {
            if (mUseSkillStep == UseSkillStep.eStart)
            {
                UseSkillStartTick();
            }
            else
            {
                UsingSkillTick();
            }
        }

        /// <summary>
        /// Returns false, so purge and low-HP requests handled by the base are ignored during a
        /// cast.
        /// </summary>
        public override bool OnAIMessage(AIMessage message)
        {
            return false;
        }
    }
}
