/*
 * Fires the player's normal-attack slot on the first update, then waits for the main command to
 * finish before moving to end. A NeedBreak request on the owner stops the AI before anything else.
 */
using UnityCommon;
using GameLogic;

namespace GameState.AI
{
    public class AIStatePlayerNormalAttackRestart : AIStatePlayerBase
    {
        /// <summary>
        /// Reset in Enter, this flag makes the slot call happen only once per entry. The start
        /// subclass uses it too.
        /// </summary>
        protected bool WaitUntilSkillFinish;

        public AIStatePlayerNormalAttackRestart()
        {
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            this.WaitUntilSkillFinish = false;
            this.mNextTick = 3.40282347E+38f;
        }

        public override void SelfUpdate()
        {
            if (this.mOwner.NeedBreak)
            {
                this.mOwner.StopAI(false);
                return;
            }
            this.DOSelfUpdate();
        }

        protected void DOSelfUpdate()
        {
            bool flag;
            if (!this.WaitUntilSkillFinish)
            {
                this.WaitUntilSkillFinish = true;
                float single = 0f;
                int num = 0;
                int num1 = -1;
                flag = Singleton<SkillControl>.Instance().PlayerUseNormalAttackSlot(this.mPlayer, num1, out num, out single);
            }
            else if (!this.mCreature.IsRunningMainCommand)
            {
                this.mOwner.ChangeState("end", new object[0]);
            }
        }
    }
}
