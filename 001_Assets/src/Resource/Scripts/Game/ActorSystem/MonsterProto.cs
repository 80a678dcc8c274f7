namespace GameLogic
{
    /// <summary>
    /// Attribute ids are plain int constants, not enum members.
    /// </summary>
    public static class MonsterProto
    {
        public static class eAttr
        {
            // How many times the player has tried the level (actor_attr.tired_value).
            public const int eAttr_TryLevelCnt = 110;
        }
    }
}
