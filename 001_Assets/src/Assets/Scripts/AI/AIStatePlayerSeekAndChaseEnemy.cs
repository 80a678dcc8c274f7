/*
 * Moves the player toward its current target until a skill can be cast. On each TICK_INTERVAL tick
 * it leaves through ErrorLeaveState if the target, its attackability, the usable skill or the
 * skill condition fails. Otherwise it goes to harm when in cast range, to dart when a dash skill
 * fits, to harm at once under joystick movement, and else walks to an attack position. Harm and
 * dart are given "end" as the state to return to.
 */
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
	public class AIStatePlayerSeekAndChaseEnemy : AIStatePlayerBase
	{
		protected const float TOMETER = 0.01f;

		public AIStatePlayerSeekAndChaseEnemy()
		{
		}

		/// <summary>
		/// Entry needs a target already set, or one that AwareEnemyInRange finds.
		/// </summary>
		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			if (this.mCreature.CurrentTarget != null)
			{
				return true;
			}
			return this.AwareEnemyInRange();
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			base.Enter(oldstate, new object[0]);
			this.mCircularPercent = 0.75f;
			this.mOwner.SetAIMode(eAIMode.eBattle);
		}

		/// <summary>
		/// A running move command is stopped only when the joystick is not moving the player. Going
		/// to harm or dart passes false as StopMove's first argument, and any other state or none
		/// passes true.
		/// </summary>
		public override void Leave(AIState newstate)
		{
			if (!PlayerAvatarControl.IsJoyMove && this.mCreature.IsRunningMoveCommand)
			{
				if (newstate == null)
				{
					this.mCreature.StopMove(true, true);
				}
				else if (!(newstate.GetName() == "harm"))
				{
					if (newstate.GetName() != "dart")
					{
						this.mCreature.StopMove(true, true);
					}
					else
					{
						this.mCreature.StopMove(false, true);
					}
				}
				else
				{
					this.mCreature.StopMove(false, true);
				}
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
				// Clearing the target means the next entry has to find one again through
				// AwareEnemyInRange.
				this.mCreature.SetCurrentTarget(null, true);
				this.mOwner.ErrorLeaveState();
				return;
			}
			if (this.mCreature.UsableSkill == null)
			{
				this.mOwner.ErrorLeaveState();
				return;
			}
			if (!SkillCondition.CheckCondition(currentTarget, this.mCreature.UsableSkill.ID))
			{
				this.mCreature.SetCurrentTarget(null, true);
				this.mOwner.ErrorLeaveState();
				return;
			}
			float single = 0f;
			if (this.mCreature.IsInCastRange(currentTarget.transform.position, currentTarget.RadiusForSkillCollision, out single))
			{
				this.mOwner.ChangeState("harm", new object[] { "end" });
				return;
			}
			// A dash is only considered once the target is out of cast range, so a target in range
			// never triggers one.
			if (this.mCreature.mSkillModule.HasDartSkill > 0)
			{
				SkillControl.SkillUsage skillUsage = this.mCreature.FindSkillByTags(SkillModel.GetAIDartTags());
				if (skillUsage != null && this.mCreature.CheckUsageDartSkill(skillUsage))
				{
					this.mCreature.SetUsableDartSkill(skillUsage);
					this.mOwner.ChangeState("dart", new object[] { "end" });
					return;
				}
			}
			if (PlayerAvatarControl.IsJoyMove)
			{
				this.mOwner.ChangeState("harm", new object[] { "end" });
				return;
			}
			Vector3 vector3 = new Vector3();
			// When no attack position is returned this tick, no walk is issued and the check
			// repeats on the next tick.
			if (this.LockTargetForAttackPortPosition(currentTarget, AIStatePlayerBase.TICK_INTERVAL, out vector3))
			{
				this.mCreature.CommandWalk(vector3, 1);
			}
		}

		/// <summary>
		/// Same selection rule as the base version: a usable scheduled skill first, then an attack
		/// in attack-only mode.
		/// </summary>
		protected override bool _OverrideUsableSkill()
		{
			SkillControl.SkillUsage scheduledSkill = this.mPlayer.ScheduledSkill;
			if (scheduledSkill != null && scheduledSkill.IsUsable())
			{
				this.mCreature.SetUsableSkill(scheduledSkill);
				this.mPlayer.ScheduledSkill = null;
				return true;
			}
			if (this.mPlayer.AIUseAttackOnly)
			{
				scheduledSkill = this.mCreature.FindUsableAttack();
				if (scheduledSkill != null)
				{
					this.mCreature.SetUsableAttack(scheduledSkill);
					return true;
				}
			}
			return false;
		}
	}
}
