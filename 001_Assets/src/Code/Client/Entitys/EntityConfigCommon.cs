namespace GameLogic
{
    /// <summary>
    /// walkCommandFlague holds the enum value as an int for integer comparisons.
    /// </summary>
    public static class EntityConfigCommon
    {
        // Behaviour of the walk command.
        public const int walkCommandFlague = (int)eSkillBehaviorID.eWalk;
    }
}
