/*
 * Runs the creature's usable skill in three steps. eStart waits out the common cooldown and calls
 * RunUsableSkill, eRunning polls until no main command runs, and eError leaves at once. If given,
 * args[0] names the master state to return to. When present, args[1] and args[2] are floats passed
 * to RunUsableSkill. Without a master state the state exits through ErrorLeaveState.
 */
using GameLogic;

namespace GameState.AI
{
	public class AIStatePlayerUseSkill : AIStatePlayerBase
	{
		protected bool mIsSkillUsable;

		protected object[] mInputArgs;

		protected UseSkillStep mUseSkillStep;

		public AIStatePlayerUseSkill()
		{
		}

		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			return this.mCreature.UsableSkill != null;
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			base.Enter(oldstate, new object[0]);
			this.mInputArgs = args;
			this.mUseSkillStep = UseSkillStep.eStart;
			// The skill may start here in Enter, so there is no one-update delay when the common
			// cooldown is already over.
			this.CheckUseSkillStartTick();
		}

		public override void Leave(AIState newstate)
		{
			base.Leave(newstate);
		}

		private void CheckUseSkillStartTick()
		{
			if (!this.mCreature.IsInCommonCD())
			{
				this.UseSkillStartTick();
			}
		}

		private void UseSkillStartTick()
		{
			if (this.mInputArgs == null)
			{
				this.mMasterStateName = null;
				this.mIsSkillUsable = this.mCreature.RunUsableSkill(-1f, -1f);
			}
			else
			{
				// A non-string args[0] gives null, which later takes the error-leave path.
				this.mMasterStateName = this.mInputArgs[0] as string;
				if (this.mInputArgs.Length < 3)
				{
					this.mIsSkillUsable = this.mCreature.RunUsableSkill(-1f, -1f);
				}
				else
				{
					// These are unboxing casts, so args[1] and args[2] must be boxed floats or an
					// InvalidCastException is thrown.
					this.mIsSkillUsable = this.mCreature.RunUsableSkill((float)this.mInputArgs[1], (float)this.mInputArgs[2]);
				}
			}
			if (!this.mIsSkillUsable)
			{
				this.mUseSkillStep = UseSkillStep.eError;
				return;
			}
			this.mUseSkillStep = UseSkillStep.eRunning;
		}

		private void UsingSkillTick()
		{
			if (this.mCreature.IsRunningMainCommand)
			{
				return;
			}
			if (string.IsNullOrEmpty(this.mMasterStateName))
			{
				this.mOwner.ErrorLeaveState();
				return;
			}
			// If the master state refuses entry, idle is tried instead.
			if (!this.mOwner.ChangeState(this.mMasterStateName, new object[0]))
			{
				this.mOwner.ChangeState("idle", new object[0]);
			}
		}

		private void UseSkillErrorTick()
		{
			if (string.IsNullOrEmpty(this.mMasterStateName))
			{
				this.mOwner.ErrorLeaveState();
				return;
			}
			this.mOwner.ChangeState(this.mMasterStateName, new object[0]);
		}

		public override void SelfUpdate()
		{
			// eStart retries on every update until the common cooldown ends, and is not limited by
			// ticks. Only eRunning waits on SKILL_TICK_INTERVAL.
			if (this.mUseSkillStep == UseSkillStep.eStart)
			{
				this.CheckUseSkillStartTick();
			}
			else if (this.mUseSkillStep != UseSkillStep.eRunning)
			{
				this.UseSkillErrorTick();
			}
			else if (base.IsNextTick(AIStatePlayerBase.SKILL_TICK_INTERVAL))
			{
				this.UsingSkillTick();
			}
		}

		/// <summary>
		/// Returns false for every message.
		/// </summary>
		public override bool OnAIMessage(AIMessage message)
		{
			return false;
		}
	}
}
