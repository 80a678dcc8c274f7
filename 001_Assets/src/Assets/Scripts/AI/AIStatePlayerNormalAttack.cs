/*
 * Harm state for normal attacks. It uses "end" as its master state when Enter left none, so the
 * finished attack returns there instead of leaving through the error path.
 */
namespace GameState.AI
{
	public class AIStatePlayerNormalAttack : AIStatePlayerHarm
	{
		public AIStatePlayerNormalAttack()
		{
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			base.Enter(oldstate, args);
			if (string.IsNullOrEmpty(this.mMasterStateName))
			{
				this.mMasterStateName = "end";
			}
		}

		public override void Leave(AIState newstate)
		{
			base.Leave(newstate);
		}
	}
}
