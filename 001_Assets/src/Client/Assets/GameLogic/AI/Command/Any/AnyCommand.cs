/*
 * Runs a pooled, tagged command whose work comes either from an update callback supplied by the
 * caller or from an action-system behavior set up for the creature. Init stores the creature,
 * behavior ID, priority and optional extra ID. OnAwake then takes the creature's main action
 * manager, and OnStart configures and enables it. Each tick OnUpdate uses the update callback when
 * one is set and otherwise defers to the shared behavior update. The end and complete callbacks
 * each fire at most once, and OnComplete drops all three callbacks.
 */
using GameLogic;

namespace GameState.Command
{
    public class AnyCommand : Command
    {
        public AnyCommand()
        {
            mType = eCommandType.eAnyCommand;
        }

        public void SetCommandTag(eCommandTag tag)
        {
            mCommandTag = tag;
        }

        protected eCommandTag mCommandTag;

        public override eCommandTag CommandTag
        {
            get
            {
                return mCommandTag;
            }
        }

        public delegate void CompleteCallback();

        public delegate bool UpdateCallback(Command cmd);

        public static AnyCommand Create()
        {
            return CommandPool.Spawn<AnyCommand>(eCommandType.eAnyCommand);
        }

        /// <summary>
        /// Must run before OnAwake, which dereferences the creature stored here. An extra ID of 0
        /// or less selects the common behavior setup instead of the skill setup.
        /// </summary>
        public void Init(Creature cc, int id, int p, int skid = 0)
        {
            mCreature = cc;
            mBehaviorID = id;
            mPriority = p;
            mExtraID = skid;
        }

        protected CompleteCallback mOnCompleteCallback;

        protected CompleteCallback mOnEndCallback;

        protected UpdateCallback mUpdateCallback;

        //行为树ID
        protected int mBehaviorID;

        protected int mExtraID;

        public void SetCompleteCallback(CompleteCallback cb)
        {
            mOnCompleteCallback = cb;
        }

        public void SetEndCallback(CompleteCallback cb)
        {
            mOnEndCallback = cb;
        }

        public void SetUpdateCallback(UpdateCallback cb)
        {
            mUpdateCallback = cb;
        }

        public override void Reset()
        {
            base.Reset();
        }

        public override void OnAwake()
        {
            mActionManager = mCreature.MainActionManager;
        }

        public override void OnStart()
        {
            StartBehavior();
        }

        public override void StartBehavior()
        {
            ActionSystem.ActionSystemConfig config = UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance();

            bool bSetSuccess = false;
            // A positive extra ID is passed as the skill ID alongside the behavior ID, e.g. extra
            // 305 with behavior 12 calls SetupSkill(manager, 305, 12).
            if(mExtraID > 0)
                bSetSuccess = config.SetupSkill(mActionManager, mExtraID, mBehaviorID);
            else
                bSetSuccess = config.SetupCommon(mActionManager, mBehaviorID);

            if (bSetSuccess)
            {
                mActionManager.EnableAction();
            }
            else
            {
                // When setup fails, the action manager is left disabled and the command is marked
                // failed instead.
                mCommandState = eCommandState.eFail;
            }
        }

        public override eCommandState OnUpdate()
        {
            if (mUpdateCallback != null)
            {
                // The callback's bool decides the state: true finishes the command with success
                // and false keeps it running, so this path never reports failure.
                if (mUpdateCallback(this))
                {
                    return eCommandState.eSuccess;
                }
                else
                    return eCommandState.eRunning;
            }
            else
            {
                return OnBehaviorUpdate();
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
            if (mOnEndCallback != null)
            {
                mOnEndCallback();
                // Cleared after firing so that a second OnEnd call does not run it again.
                mOnEndCallback = null;
            }
        }

        public override void OnComplete()
        {
            if (mOnCompleteCallback != null)
            {
                mOnCompleteCallback();
                mOnCompleteCallback = null;
            }

            // All callbacks are cleared here, so a reused instance starts without them; the
            // command tag is not reset.
            mUpdateCallback = null;

            mOnEndCallback = null;

            base.OnComplete();
        }
    }
}
