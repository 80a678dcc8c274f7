/*
 * Player cast command whose server step hands only the skill id to the registered request
 * callback, and does nothing when no callback is registered.
 */
namespace GameState.Command
{
    public class PlayerSkillCommand : CastSkillCommand
    {
        public PlayerSkillCommand() { mType = eCommandType.ePlayerSkillCommand; }

        public static new PlayerSkillCommand Create()
        {
            return CommandPool.Spawn<PlayerSkillCommand>(eCommandType.ePlayerSkillCommand);
        }

        // The player's cast asks the server through Lua's skill request (SkillInterface.SetPlayerUserSkillRequest).
        public override void DoServer(long TargetHandle, float TargetX, float TargetZ)
        {
            if (Framework.SkillInterface.PlayerUserSkillRequestCallback != null)
            {
                Framework.SkillInterface.PlayerUserSkillRequestCallback(mSkillID);
            }
        }
    }
}
