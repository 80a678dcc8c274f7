/*
 * Empty subclass of AIStatePetBase, shared by the pet idle and lost-target states.
 */
namespace GameState.AI
{
    using UnityEngine;

    public class AIStatePetAwareBase : AIStatePetBase
    {
        public AIStatePetAwareBase() : base()
        {
        }
    }
}
