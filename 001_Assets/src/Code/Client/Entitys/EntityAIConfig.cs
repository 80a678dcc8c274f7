namespace GameLogic
{
    /// <summary>
    /// Lock-mode aliases: manual is the avatar's UNLOCK mode and select is its LOCK mode.
    /// </summary>
    public static class EntityAIConfig
    {
        public static class eSelectLockMode
        {
            public const int eManual = (int)PlayerAvatar.eAILockMode.UNLOCK;
            public const int eSelect = (int)PlayerAvatar.eAILockMode.LOCK;
        }
    }
}
