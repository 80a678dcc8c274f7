using UnityEngine;

namespace ActorSystem
{
    // Result of getting a creature out of a collider: the position to move to.
    public struct Evade
    {
        public Vector3 Pos;
    }
}
