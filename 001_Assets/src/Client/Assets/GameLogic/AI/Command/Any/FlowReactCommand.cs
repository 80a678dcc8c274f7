/*
 * Hit reaction for a creature the server sends up. A negative id falls back to the hit-react
 * behaviour. It records the reason, tags itself as a hit flow, and restarts whenever the creature
 * takes damage after it has started.
 */
using ConfigData;
using GameLogic;

namespace GameState.Command
{
    public class FlowReactCommand : AnyCommand
    {
        public FlowReactCommand()
        {
            mType = eCommandType.eFlowReactCommand;
        }

        public new static FlowReactCommand Create()
        {
            return CommandPool.Spawn<FlowReactCommand>(eCommandType.eFlowReactCommand);
        }

        // reason: why the server sent the creature up.
        public new void Init(Creature cc, int id, int p, int reason)
        {
            // For example, id -1 plays eSkillBehaviorID.eHitReact.
            base.Init(cc, id < 0 ? (int)eSkillBehaviorID.eHitReact : id, p, 0);
            mReason = reason;
            mCommandTag = eCommandTag.eHitFlow;
        }

        public override void Reset()
        {
            base.Reset();
            mReason = 0;
        }

        public override bool OnCommandEvent(eCommandEvent eventType, int paramID)
        {
            if (eventType == eCommandEvent.eReceiveDmg && mIsStarted)
            {
                Restart();
            }
            return true;
        }

        protected int mReason;
    }
}
