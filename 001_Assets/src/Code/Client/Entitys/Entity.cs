namespace GameLogic
{
    // Command priorities that entities compare (Creature.CanOverrideCommand).
    public static class Entity
    {
        public const int PRIORITY_COMMAND_SKILL = (int)GameState.Command.eCommandPriority.eCastSkill;
    }
}
