/*
 * Builds a player AI state machine holding only a seek_and_chase state and a harm state,
 * registered by the names other states pass to ChangeState.
 */
using GameLogic;

namespace GameState.AI
{
	public class AIManagerPlayerIdle : AIPlayerStateManager
	{
		public AIManagerPlayerIdle()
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
			this.AddState("seek_and_chase", new AIStatePlayerSeekAndChaseEnemy());
			this.AddState("harm", new AIStatePlayerHarm());
		}
	}
}
