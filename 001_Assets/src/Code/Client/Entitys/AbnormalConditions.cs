namespace GameLogic
{
    /// <summary>
    /// Integer aliases for three eAbnormalConditions values: forbid move, unable to use skills,
    /// forbid turning.
    /// </summary>
    public static class AbnormalConditions
    {
        public const int CANNOT_MOVE = (int)eAbnormalConditions.eForbidMove;
        public const int DISABLE_SKILL = (int)eAbnormalConditions.eUnableSkill;
        public const int DISABLE_ROTATE = (int)eAbnormalConditions.eForbidTurnDir;
    }
}
