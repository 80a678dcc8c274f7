/*
 * Holds its owning actor and a punch entry point that takes an int index; a private enum lists the
 * punch kinds.
 */
using UnityEngine;
namespace ActorSystem
{
    public class ActorPunchHandler : MonoBehaviour
    {
        internal ActorSystem.Actor _owner;
        internal void DoPunch(int bestmatch)
        {
        }

        private enum PunchTypes
        {
            eWHITTEN,
            ePOSITION,
            eSCALE,
            eROTATION
        }
    }
}
