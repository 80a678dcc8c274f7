/*
 * Reuses AIStatePetUseSkill and also requires the stored skill to be helpful. Any other type logs
 * an error and clears the skill, which refuses the state change.
 */
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
	public class AIStatePetHeal : AIStatePetUseSkill
	{


		public AIStatePetHeal()
		{
		}

		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			bool continueHarm = base.PreCondition(oldstate, args);
			if (!continueHarm)
			{
				return false;
			}

            if (this.mCreature.UsableSkill.type != SkillControl.SkillType.eHelpful)
			{
                UnityEngine.Debug.LogErrorFormat("using wrong type of skill {0}", this.mCreature.UsableSkill.ID);
				// Clearing prevents the wrong skill from being retried by the next state.
				this.mCreature.SetUsableSkill(null);
				return false;
			}

			return true;
		}
	}
}
