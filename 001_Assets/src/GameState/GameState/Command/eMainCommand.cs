namespace GameState.Command
{
    // Kinds of a creature's main command, as Creature.RunningMainCommandType reports them.
    public enum eMainCommand
    {
        eCast = eCommandType.eCastSkillCommand,
    }
}
