/*
 * Runs a dash skill toward the current target and then hands off to harm or seek_and_chase. Enter
 * issues the dash stored in UsableDartSkill and remembers the main command it started. SelfUpdate
 * waits while that command is still the running one, then uses cast range to choose the next
 * state. Leave clears the dash skill and ends any move tween.
 */
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
	public class AIStatePlayerDart : AIStatePlayerBase
	{
		protected const float TOMETER = 0.01f;

		private GameState.Command.Command cmdDart;

		public AIStatePlayerDart()
		{
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			base.Enter(oldstate, new object[0]);
			this.mCircularPercent = 0.75f;
			this.mOwner.SetAIMode(eAIMode.eBattle);
			SkillControl.SkillUsage mDartUsage = this.mCreature.mSkillModule.UsableDartSkill;
			// A missing dash skill, or one the creature refuses, leaves through ErrorLeaveState at
			// once with cmdDart set to null.
			if (mDartUsage != null && this.DoDartSkill(mDartUsage))
			{
				this.cmdDart = this.mCreature.RunningMainCommand;
			}
			else
			{
				this.cmdDart = null;
				this.mOwner.ErrorLeaveState();
			}
		}

		public override void Leave(AIState newstate)
		{
			this.mCreature.SetUsableDartSkill(null);
			if (this.mCreature.HasMoveTween())
			{
				this.mCreature.EndMoveTween(false);
			}
			base.Leave(newstate);
		}

		public override void SelfUpdate()
		{
			if (!base.IsNextTick(AIStatePlayerBase.TICK_INTERVAL))
			{
				return;
			}
			Creature currentTarget = this.mCreature.CurrentTarget;
			if (currentTarget == null)
			{
				this.mOwner.ErrorLeaveState();
				return;
			}
			if (!this.mCreature.IsAttackable(currentTarget))
			{
				this.mCreature.SetCurrentTarget(null, true);
				this.mOwner.ErrorLeaveState();
				return;
			}
			// This is a reference comparison. While the creature still runs the dash command it
			// waits, and once the main command changes or ends it picks the next state.
			if (this.cmdDart != null && this.cmdDart == this.mCreature.RunningMainCommand)
			{
				return;
			}
			float single = 0f;
			if (this.mCreature.IsInCastRange(currentTarget.transform.position, currentTarget.RadiusForSkillCollision, out single))
			{
				// "end" becomes the master state that the skill-use state returns to after the
				// hit.
				this.mOwner.ChangeState("harm", new object[] { "end" });
			}
			else
			{
				this.mOwner.ChangeState("seek_and_chase", new object[] { "end" });
			}
		}

		/// <summary>
		/// On success the skill start is recorded with unscaled time and the dash slot is cleared,
		/// so the same dash is not chosen again.
		/// </summary>
		private bool DoDartSkill(SkillControl.SkillUsage dartUsage)
		{
			bool flag = this.mCreature.CommandSkill(dartUsage.ID, 1, false, this.mCreature.CurrentTargetHandle, -1f, -1f);
			if (flag)
			{
				this.mCreature.OnSkillUse_START(dartUsage.ID, Time.unscaledTime, true);
				this.mCreature.SetUsableDartSkill((SkillControl.SkillUsage)null);
				return true;
			}
			return flag;
		}
	}
}
