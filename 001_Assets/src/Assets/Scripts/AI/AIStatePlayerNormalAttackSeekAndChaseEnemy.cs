/*
 * Chase state for normal attacks. It stops the AI when the owner asks for a break, and otherwise
 * runs the usual chase tick.
 */
namespace GameState.AI
{
	public class AIStatePlayerNormalAttackSeekAndChaseEnemy : AIStatePlayerSeekAndChaseEnemy
	{
		public AIStatePlayerNormalAttackSeekAndChaseEnemy()
		{
		}

		public override void SelfUpdate()
		{
			if (this.mOwner.NeedBreak)
			{
				this.mOwner.StopAI(false);
				return;
			}
			base.SelfUpdate();
		}
	}
}
