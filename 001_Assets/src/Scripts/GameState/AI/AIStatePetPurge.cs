/*
 * Casting state for purge skills. All casting is inherited from AIStatePetUseSkill; PreCondition
 * adds a check that the usable skill is helpful, and clears it and refuses entry otherwise.
 */
namespace GameState.AI
{
    using ConfigData;
    using GameLogic;
    using UnityEngine;

    public class AIStatePetPurge : AIStatePetUseSkill
    {
        public AIStatePetPurge() : base()
        {
        }

        public override bool PreCondition(AIState oldstate, params object[] args)
        {

            bool cmdok = base.PreCondition(oldstate, args);
            if (!cmdok)
            {
                return false;
            }

            if (mCreature.UsableSkill.type != SkillControl.SkillType.eHelpful)
            {
                Debug.LogErrorFormat("using wrong type of skill {0}", mCreature.UsableSkill.ID);
                mCreature.SetUsableSkill(null);
                return false;
            }
            return true;
        }
    }
}
