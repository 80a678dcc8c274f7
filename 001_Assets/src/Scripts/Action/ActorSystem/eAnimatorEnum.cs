/*
 * Animator state identifiers with fixed values: Idle is 0 and Run is 1.
 */
namespace ActorSystem
{
    public enum eAnimatorEnum
    {
        Idle = 0,
        Run = 1,
    }
}
