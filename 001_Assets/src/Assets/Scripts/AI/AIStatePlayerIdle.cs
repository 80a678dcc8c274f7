/*
 * Player idle state. Entry is always allowed, and nothing happens per update, so the creature
 * stays as other code leaves it.
 */
using Debugger;
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
    public class AIStatePlayerIdle : AIStatePlayerBase
    {
        public AIStatePlayerIdle() { }

        public override bool PreCondition(AIState oldstate, params object[] args)
        {
            return true;
        }

        public override void SelfUpdate() { }
    }
}
