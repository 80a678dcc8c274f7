/*
 * Error state for combat AI: entering clears the usable skill, and each update moves to "idle"
 * once the creature can walk or use a skill and is not running a main command.
 */
using AdvancedInspector;
using UnityEngine;

namespace GameState.AI
{
    // 战斗AI状态
    public class AIStateError : AIState
    {
        public AIStateError()
        {
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            base.Enter(oldstate, args);
            mCreature.SetUsableSkill(null);
        }

        public override void SelfUpdate()
        {
            if( mCreature.CanWalk || mCreature.CanUseSkill)
            {
                if(!mCreature.IsRunningMainCommand)
                {
                    mFSM.ChangeState( "idle");
                }
           }
       }
    }
}
