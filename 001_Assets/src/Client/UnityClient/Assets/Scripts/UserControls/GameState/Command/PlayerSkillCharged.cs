/*
 * Charged-skill command tagged eChargeSkill. When the server ends the charge, it stores the
 * release target and sets the force-finish shared variable on the running action, if there is one.
 */
using ActionSystem;

namespace GameState.Command
{
    public class PlayerSkillCharged : CastSkillCommand
    {
        public PlayerSkillCharged() { mType = eCommandType.ePlayerSkillCharged; }

        public static new PlayerSkillCharged Create()
        {
            return CommandPool.Spawn<PlayerSkillCharged>(eCommandType.ePlayerSkillCharged);
        }

        public override eCommandTag CommandTag
        {
            get { return eCommandTag.eChargeSkill; }
        }

        // The server ends the charge: release toward (moveX, moveZ).
        public void ServerChargeEnd(float moveX, float moveZ)
        {
            // The target is stored even when there is no action manager.
            mTargetPositionX = moveX;
            mTargetPositionZ = moveZ;
            if (mActionManager != null)
            {
                mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_ForceFinish, true);
            }
        }
    }
}
