namespace GameState.Command
{
    public class PlayerSkillCommand : CastSkillCommand
    {
        public PlayerSkillCommand() { mType = eCommandType.ePlayerSkillCommand; }

        public static new PlayerSkillCommand Create()
        {
            return CommandPool.Spawn<PlayerSkillCommand>(eCommandType.ePlayerSkillCommand);
        }
    }
}
