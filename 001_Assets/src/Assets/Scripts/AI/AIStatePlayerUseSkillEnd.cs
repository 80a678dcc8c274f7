/*
 * Ends a skill use by picking the next skill. When _OverrideUsableSkill sets one, the state goes
 * back to seek_and_chase. Otherwise it changes to a null state name. The selection repeats the
 * base rule: a usable scheduled skill first, then an attack in attack-only mode.
 */
using GameLogic;

namespace GameState.AI
{
	public class AIStatePlayerUseSkillEnd : AIStatePlayerBase
	{
		public AIStatePlayerUseSkillEnd()
		{
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			base.Enter(oldstate, new object[0]);
		}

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

		/// <summary>
		/// The decision is made on the first update with no tick wait, so this state lasts a single
		/// update.
		/// </summary>
		public override void SelfUpdate()
		{
			if (!this._OverrideUsableSkill())
			{
				this.mOwner.ChangeState(null, new object[0]);
				return;
			}
			this.mOwner.ChangeState("seek_and_chase", new object[0]);
		}
	}
}
