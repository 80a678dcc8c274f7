/*
 * First state of a normal attack. It clears Breakable, fires the normal-attack slot on its first
 * tick at SKILL_TICK_INTERVAL, then moves to end once no skill command runs.
 */
using UnityCommon;
using GameLogic;

namespace GameState.AI
{
	public class AIStatePlayerNormalAttackStart : AIStatePlayerNormalAttackRestart
	{
		public AIStatePlayerNormalAttackStart()
		{
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			this.mOwner.Breakable = false;
			base.Enter(oldstate, args);
		}

		public override void SelfUpdate()
		{
			if (!base.IsNextTick(AIStatePlayerBase.SKILL_TICK_INTERVAL))
			{
				return;
			}
			// Unlike restart, this state does not check NeedBreak and waits on RunningSkillCommand
			// rather than on IsRunningMainCommand.
			if (!this.WaitUntilSkillFinish)
			{
				this.WaitUntilSkillFinish = true;
				float single = 0f;
				int num = 0;
				int num1 = -1;
				// Only when AILockMode is 0 is the nearby-enemy search run before the slot is
				// used.
				if (this.mPlayer.AILockMode == 0)
				{
					this.AwareEnemyInRange();
				}
				bool flag = Singleton<SkillControl>.Instance().PlayerUseNormalAttackSlot(this.mPlayer, num1, out num, out single);
			}
			else if (this.mCreature.RunningSkillCommand == null)
			{
				this.mOwner.ChangeState("end", new object[0]);
			}
		}
	}
}
