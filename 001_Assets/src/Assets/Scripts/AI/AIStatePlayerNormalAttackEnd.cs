/*
 * Closing state of a normal attack. While the owner's mExecutionCount is positive, it makes the
 * owner breakable again and moves to restart. Otherwise it stops the AI once no main command is
 * running.
 */
using GameLogic;

namespace GameState.AI
{
	public class AIStatePlayerNormalAttackEnd : AIStatePlayerBase
	{
		public AIStatePlayerNormalAttackEnd()
		{
		}

		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			return true;
		}

		public override void SelfUpdate()
		{
			if (this.mOwner.mExecutionCount > 0)
			{
				this.mOwner.Breakable = true;
				this.mOwner.ChangeState("restart", new object[0]);
			}
			else if (!this.mCreature.IsRunningMainCommand)
			{
				this.mOwner.StopAI(false);
			}
		}
	}
}
