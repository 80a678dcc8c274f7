/*
 * Actor physics modes with fixed codes: eNone 0, eBlock 1, eTrigger 2.
 */
namespace ActorSystem
{
    public enum eActorPhysicType
    {
        eNone = 0,
        eBlock = 1,
        eTrigger = 2,
    }
}
