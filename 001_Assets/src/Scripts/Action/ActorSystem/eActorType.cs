/*
 * Actor type enum; its one declared member, BATTLEACTOR, has value 2.
 */
namespace ActorSystem
{
    public enum eActorType
    {
        BATTLEACTOR = 2,
    }
}
