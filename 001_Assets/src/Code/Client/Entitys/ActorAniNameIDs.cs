namespace GameLogic
{
    // Animator state ids the player avatar plays by name (0 is idle, 1 the move state every walk command runs).
    public static class ActorAniNameIDs
    {
        public const int WALK = 1;
    }
}
