/*
 * Base manager for player AI. It keeps the controlled creature also cast to PlayerAvatar, and it
 * clears the player's attack-only flag each time the AI is stopped.
 */
using GameLogic;

namespace GameState.AI
{
	public class AIPlayerStateManager : AIStateManager
	{
		public enum AIStateFSM
		{
			eIdle = 0,
			eAttack = 1
		}

		public PlayerAvatar mPlayer;

		public AIPlayerStateManager()
		{
		}

		public override void InitAI(Creature c)
		{
			this.mCreature = c;
			this.mPlayer = (c as PlayerAvatar);
		}

		public override void StopAI(bool external = false)
		{
			// Reset before the base stop runs, so the next AI start does not inherit attack-only
			// mode.
			this.mPlayer.AIUseAttackOnly = false;
			base.StopAI(external);
		}
	}
}
