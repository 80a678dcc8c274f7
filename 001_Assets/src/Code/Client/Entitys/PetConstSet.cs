namespace GameLogic
{
    // Ids of the common behaviours (common_behavior_config) that pets and the player fall back on.
    public static class PetConstSet
    {
        public const int CONST_ACTION_ID_IDLE = 1;
    }
}
