/*
 * Builds the player normal-attack state machine. Start and restart fire the normal-attack slot,
 * seek_and_chase approaches the target, harm and dart perform the hit, and end either restarts or
 * stops the AI.
 */
using GameLogic;

namespace GameState.AI
{
	public class AIManagerPlayerNormalAttack : AIPlayerStateManager
	{
		public AIManagerPlayerNormalAttack()
		{
		}

		public override void InitAI(Creature c)
		{
			this.mCreature = c;
			this.mPlayer = (c as PlayerAvatar);
			this.InitAI();
		}

		private void InitAI()
		{
			this.AddState("start", new AIStatePlayerNormalAttackStart());
			this.AddState("restart", new AIStatePlayerNormalAttackRestart());
			// This chase variant stops the AI when the owner reports NeedBreak, then runs the
			// ordinary chase tick.
			this.AddState("seek_and_chase", new AIStatePlayerNormalAttackSeekAndChaseEnemy());
			this.AddState("harm", new AIStatePlayerNormalAttack());
			this.AddState("end", new AIStatePlayerNormalAttackEnd());
			this.AddState("dart", new AIStatePlayerDart());
			this.mErrorLeaveStateName = "end";
		}
	}
}
