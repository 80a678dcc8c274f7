namespace GameState.Command
{
    // The local player's skill cast (a skill without charging).
    public class PlayerSkillCommand : CastSkillCommand
    {
        public PlayerSkillCommand() { mType = eCommandType.ePlayerSkillCommand; }

        public static new PlayerSkillCommand Create()
        {
            return CommandPool.Spawn<PlayerSkillCommand>(eCommandType.ePlayerSkillCommand);
        }
    }
}
