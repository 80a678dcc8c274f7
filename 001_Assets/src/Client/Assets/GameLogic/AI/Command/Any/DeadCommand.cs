/*
 * Pooled command that plays a creature's death behaviour. OnAwake picks the behaviour: the killing
 * action's kick, else its dead behaviour, else the creature's own id. If none can be set up, the
 * command ends with success. OnUpdate waits out the configured delay before it enables the action,
 * then follows the behaviour's progress. OnComplete tells the creature that its death command has
 * finished.
 */
using GameLogic;

namespace GameState.Command
{
    public class DeadCommand : Command
    {
        public DeadCommand()
        {
            mType = eCommandType.eDeadCommand;
        }

        public static DeadCommand Create()
        {
            return CommandPool.Spawn<DeadCommand>(eCommandType.eDeadCommand);
        }

        // id: the creature's dead behaviour; actionID/deadBehavior/kick/deadDelay (ms): from the killing skill's
        // action (0 when the creature dies on its own). The body's stay (delayRemove) is the despawn's business.
        public void Init(Creature cc, int id, int p, int actionID, int deadBehavior, int kick, int deadDelay, bool isBaiShi, float delayRemove, long killer)
        {
            mCreature = cc;
            mBehaviorID = id;
            mPriority = p;
            mActionID = actionID;
            mDeadBehavior = deadBehavior;
            mKick = kick;
            // Converts milliseconds to seconds: 500 becomes 0.5.
            mDelay = deadDelay * 0.001f;
        }

        /// <summary>
        /// Clears the death-specific fields, so a command reused from the pool starts fresh.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            mBehaviorID = 0;
            mActionID = 0;
            mDeadBehavior = 0;
            mKick = 0;
            mDelay = 0;
            mTimePassed = 0;
            mBehaviorStarted = false;
        }

        public override void OnAwake()
        {
            mActionManager = mCreature.MainActionManager;
            if (mActionManager == null)
            {
                // Without an action manager the command fails, and OnUpdate returns that failure
                // on its first call.
                mCommandState = eCommandState.eFail;
                return;
            }

            int behavior = mBehaviorID;
            // Kick wins over dead behaviour, and either is used only when actionID is positive.
            // For example, actionID 7, kick 0 and deadBehavior 12 picks 12.
            if (mActionID > 0 && mKick > 0)
            {
                behavior = mKick;
            }
            else if (mActionID > 0 && mDeadBehavior > 0)
            {
                behavior = mDeadBehavior;
            }

            ActionSystem.ActionSystemConfig config = UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance();
            if (behavior <= 0 || !config.SetupCommon(mActionManager, behavior))
            {
                // Clearing the manager makes OnUpdate report success, so the command completes on
                // its next update.
                mActionManager = null;
                mCommandState = eCommandState.eSuccess;
            }
        }

        public override void OnStart()
        {
            // Resets the delay timer, so the wait counts from the start.
            mTimePassed = 0;
            mBehaviorStarted = false;
        }

        public override eCommandState OnUpdate()
        {
            if (mActionManager == null)
            {
                return mCommandState == eCommandState.eFail ? eCommandState.eFail : eCommandState.eSuccess;
            }
            if (!mBehaviorStarted)
            {
                // Uses scaled time, so the delay stretches when the game slows; mDelay 0.5 needs
                // 0.5 s of game time.
                mTimePassed += UnityEngine.Time.deltaTime;
                if (mTimePassed < mDelay)
                {
                    mCommandState = eCommandState.eRunning;
                    return mCommandState;
                }
                mBehaviorStarted = true;
                // The action is enabled once, when the delay first runs out; later updates go
                // straight to the behaviour.
                mActionManager.EnableAction();
            }
            return OnBehaviorUpdate();
        }

        public override void OnComplete()
        {
            if (mCreature != null)
            {
                mCreature.OnCommandDeadComplete();
            }
            base.OnComplete();
        }

        protected int mBehaviorID;
        private int mActionID;
        private int mDeadBehavior;
        private int mKick;
        private float mDelay;
        private float mTimePassed;
        private bool mBehaviorStarted;
    }
}
