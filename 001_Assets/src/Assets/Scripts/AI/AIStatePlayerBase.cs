/*
 * Common base for player AI states. SetOwner caches the manager, the creature and its PlayerAvatar
 * view. _OverrideUsableSkill picks the next skill, preferring a usable scheduled skill and
 * otherwise, in attack-only mode, a usable attack.
 */
using GameLogic;

namespace GameState.AI
{
	public class AIStatePlayerBase : AIState
	{
		public static float TICK_INTERVAL = 0.1f;

		public static float SKILL_TICK_INTERVAL = 0.033f;

		protected PlayerAvatar mPlayer;

		protected AIPlayerStateManager mOwner;

		protected bool mUseTeleport;

		protected DropObjectCollector mDropObjectCollector;

		public AIStatePlayerBase()
		{
		}

		public override void SetOwner(AIStateManager owner)
		{
			this.mFSM = owner;
			this.mOwner = (owner as AIPlayerStateManager);
			this.mCreature = owner.mCreature;
			this.mPlayer = (this.mCreature as PlayerAvatar);
		}

		/// <summary>
		/// Returns true only when it set a skill. A scheduled skill is cleared once applied, so it
		/// runs once. An unusable scheduled skill stays queued and is checked again on the next
		/// call.
		/// </summary>
		protected virtual bool _OverrideUsableSkill()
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
