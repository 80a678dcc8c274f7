/*
 * Builds the player skill-use state machine. Seek_and_chase walks into cast range, harm or dart
 * carries the skill out, and end either picks the next skill and chases again or changes to a null
 * state name.
 */
using GameLogic;

namespace GameState.AI
{
    public class AIManagerPlayerUseSkill : AIPlayerStateManager
    {
        public AIManagerPlayerUseSkill()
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
            this.AddState("end", new AIStatePlayerUseSkillEnd());
            this.AddState("dart", new AIStatePlayerDart());
            // Same error-leave name as the normal-attack manager, so both machines route it to
            // their own end state.
            this.mErrorLeaveStateName = "end";
        }
    }
}
