/*
 * Pooled AnyCommand for a hit reaction. Damage received after it has started restarts it, and it
 * returns true for every event.
 */
using ConfigData;
using GameLogic;

namespace GameState.Command
{
    public class HitReactCommand : AnyCommand
    {
        public HitReactCommand()
        {
            mType = eCommandType.eHitReactCommand;
        }

        public new static HitReactCommand Create()
        {
            return CommandPool.Spawn<HitReactCommand>(eCommandType.eHitReactCommand);
        }

        public override bool OnCommandEvent(eCommandEvent eventType, int paramID)
        {
            if (eventType == eCommandEvent.eReceiveDmg && mIsStarted)
            {
                Restart();
            }
            return true;
        }
    }
}
