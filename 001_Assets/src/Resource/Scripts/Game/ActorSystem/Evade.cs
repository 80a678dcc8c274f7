/*
 * A struct holding one Vector3 position, so each copy is independent.
 */
using UnityEngine;

namespace ActorSystem
{
    public struct Evade
    {
        public Vector3 Pos;
    }
}
