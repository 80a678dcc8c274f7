namespace GameLogic
{
    public static class EntityAIConfig
    {
        // The player's AI lock mode (PlayerAvatar.AILockMode): a target the player selects locks the AI on it.
        public static class eSelectLockMode
        {
            public const int eManual = (int)PlayerAvatar.eAILockMode.UNLOCK;
            public const int eSelect = (int)PlayerAvatar.eAILockMode.LOCK;
        }
    }
}
