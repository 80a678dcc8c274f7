namespace ActorSystem
{
    // Animation ids that the creature plays by itself (0 is the idle pose, as the actor reads it).
    public enum eAnimatorEnum
    {
        Idle = 0,
        Run = 1,
    }
}
