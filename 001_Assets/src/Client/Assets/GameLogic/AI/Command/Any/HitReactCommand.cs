using ConfigData;
using GameLogic;

namespace GameState.Command
{
    // A creature's reaction to a hit: runs its hit-react behaviour, and plays it again when it takes damage meanwhile.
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
