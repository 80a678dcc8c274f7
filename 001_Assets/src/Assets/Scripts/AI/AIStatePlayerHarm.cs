/*
 * Skill-use state that accepts only harmful skills. When the usable skill is of another type, it
 * is cleared and entry is refused.
 */
namespace GameState.AI
{
	public class AIStatePlayerHarm : AIStatePlayerUseSkill
	{
		public AIStatePlayerHarm()
		{
		}

		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			if (!base.PreCondition(oldstate, args))
			{
				return false;
			}
			if (this.mCreature.UsableSkill.type != SkillControl.SkillType.eHarmful)
			{
				this.mCreature.SetUsableSkill((SkillControl.SkillUsage)null);
				return false;
			}
			return true;
		}
	}
}
