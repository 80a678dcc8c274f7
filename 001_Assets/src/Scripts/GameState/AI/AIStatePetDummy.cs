/*
 * Placeholder pet state. Entering logs a not-implemented warning, and the first SelfUpdate goes
 * straight back to idle.
 */
using UnityEngine;

namespace GameState.AI
{
    public class AIStatePetDummy : AIStatePetBase
    {
        public AIStatePetDummy()
            : base()
        {
            
        }

        public override void Enter(AIState oldstate, params object[] args)
        {
            base.Enter(oldstate, args);
            Debug.LogWarning(">> not implemented");
        }
        public override void SelfUpdate()
        {
            mOwner.ChangeState("idle");
        }
    }

}
