/*
 * Stopped state for combat AI: entering clears the creature's usable skill, and each update
 * returns to "idle" as soon as the creature can walk or use a skill.
 */
using AdvancedInspector;
using UnityEngine;

namespace GameState.AI
{
    // 战斗AI状态
    // 停止状态
    //--------------------------------------
    public class AIStateEnd : AIState
    {
        public AIStateEnd()
        {
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            base.Enter(oldstate, args);
            mCreature.SetUsableSkill( null);
        }

        public override void SelfUpdate()
        {
            if( mCreature.CanWalk || mCreature.CanUseSkill)
            {
                mFSM.ChangeState( "idle");
            }
        }
    }
}
