/*
 * Integer animation id constants for actors, where WALK has id 1.
 */
namespace GameLogic
{
    public static class ActorAniNameIDs
    {
        public const int WALK = 1;
    }
}
