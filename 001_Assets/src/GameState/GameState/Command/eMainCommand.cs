/*
 * eCast shares its value with eCommandType.eCastSkillCommand, so the two convert to each other by
 * cast.
 */
namespace GameState.Command
{
    public enum eMainCommand
    {
        eCast = eCommandType.eCastSkillCommand,
    }
}
