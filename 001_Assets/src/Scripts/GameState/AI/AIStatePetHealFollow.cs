/*
 * Moves the pet toward a friendly target, usually the one picked by the manager's heal check,
 * until the heal skill is in cast range, then switches to heal. PreCondition needs skill and
 * walking ability, a target that is not an enemy, and a usable heal skill found through the
 * manager, which it stores on the creature. Each tick the state falls back to idle as soon as the
 * target or the stored skill is gone. Otherwise it walks toward the target's current position.
 */
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
	public class AIStatePetHealFollow : AIStatePetBase
	{
		/// <summary>
		/// When false, SelfUpdate gives up and returns to idle.
		/// </summary>
		public bool mIsSkillUsable = true;

		public AIStatePetHealFollow()
		{
		}

		/// <summary>
		/// A subset of the tags chase turns on, which includes slots 0, 2, 3 and 4.
		/// </summary>
		public override void InitTags()
		{
			base.InitTags();
			this.mAITags[0] = true;
			this.mAITags[2] = true;
			this.mAITags[3] = true;
			this.mAITags[4] = true;
		}

		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			if (!this.mCreature.CanUseSkill)
			{
				return false;
			}

			if (!this.mCreature.CanWalk)
			{
				return false;
			}

			if (this.mCreature.CurrentTarget == null)
			{
				return false;
			}

			if (this.mCreature.IsEnemy(this.mCreature.CurrentTarget))
			{
				return false;
			}

			SkillControl.SkillUsage skill = this.mOwner.FindUsableHealSkill();
			if (skill != null)
			{
				this.mCreature.SetUsableSkill(skill);
				return true;
			}

			return false;
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			base.Enter(oldstate);
		}

		public override void Leave(AIState newstate)
		{
			base.Leave(newstate);
		}

		public override void SelfUpdate()
		{
			if (!this.IsNextTick(AIStatePetBase.TICK_INTERVAL))
			{
				return;
			}

			if (!this.mIsSkillUsable)
			{
				this.mOwner.ChangeState("idle");
				return;
			}

			Creature skillTarget = this.mCreature.CurrentTarget;
			if (skillTarget == null)
			{
				this.mOwner.ChangeState("idle");
				return;
			}

			Vector3 skillTargetPosition = skillTarget.ThisTransform.position;
			if (this.mCreature.UsableSkill == null)
			{
				this.mOwner.ChangeState("idle");
				return;
			}

			float distance = 0f;
			if (this.mCreature.IsInCastRange(skillTarget.ThisTransform.position, skillTarget.RadiusForSkillCollision, out distance))
			{
				// Passes its own state name to heal as the argument.
				this.mOwner.ChangeState("heal", this.mName);
				return;
			}

			// The walk is reissued every tick, so a moving target is tracked.
			this.mCreature.CommandWalk(skillTargetPosition);
		}
	}
}
