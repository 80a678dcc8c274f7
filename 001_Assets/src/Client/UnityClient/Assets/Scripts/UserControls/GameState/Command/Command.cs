/*
 * Base class for pooled commands that drive a creature's ActionManager. Subclasses fill their
 * fields in Init and choose an action manager in OnAwake; Update runs OnStart once on its first
 * call and returns OnUpdate's state on every call. OnBehaviorUpdate turns the manager's status
 * into a command state and marks the command ready for the next one when it finishes. OnStop
 * disables the manager and notifies the creature, and Despawn returns the instance to CommandPool
 * under its type key.
 */
using UnityEngine;
using ActionSystem;
using EliteAsset;
using GameLogic;
using ConfigData;

namespace GameState.Command
{
    public class Command
    {
        protected const int cWalkAnimationID = 1;
        protected const int cIdleAnimationID = 0;
        /// <summary>
        /// Bounds for the walk animator speed ratio applied in RunWalkAnimator.
        /// </summary>
        protected const float cMinAnimtorSpeed = 0.1f;
        protected const float cMaxAnimtorSpeed = 2.0f;

        protected Creature mCreature;
        protected eCommandState mCommandState;
        protected bool mIsStarted;
        protected ActionManager mActionManager;
        protected int mPriority;
        protected eCommandType mType;
        /// <summary>
        /// Set true only by OnBehaviorUpdate on success or failure and cleared by Reset.
        /// </summary>
        protected bool mIsReadyForNextCommand;
        /// <summary>
        /// Seconds accumulated by NextTick since it last fired.
        /// </summary>
        protected float mNextTick;
        protected const float TICK_INTERVAL = 0.05f;

        public Command() { }

        public virtual int CommandLayer { get { return 0; } }

        public bool IsReadyForNextCommand { get { return mIsReadyForNextCommand; } }

        public virtual bool IsChannelCommand { get { return false; } }

        public virtual eCommandTag CommandTag {get { return eCommandTag.eNone; }}

        public eCommandState CommandState { get { return mCommandState; } }

        public eCommandType CommandType { get { return mType; } }

        public virtual bool CanWalk { get { return false; } }

        /// <summary>
        /// Clearing the flag makes the next Update call OnStart again.
        /// </summary>
        public void Restart()
        {
            mIsStarted = false;
        }

        public virtual eCommandState Update()
        {
            if (!mIsStarted)
            {
                mIsStarted = true;
                OnStart();
            }
            return OnUpdate();
        }

        public bool NextTick(float interval)
        {
            // The check runs before adding deltaTime: after Reset, mNextTick is float.MaxValue, so
            // the first call fires and zeroes it; with interval 0.05 and deltaTime 0.02 the next
            // calls see 0, 0.02, 0.04 and fire on 0.06, the fifth call.
            if (mNextTick > interval)
            {
                mNextTick = 0;
                return true;
            }
            else
            {
                mNextTick += Time.deltaTime;
                return false;
            }
        }

        public virtual void Reset()
        {
            mIsReadyForNextCommand = false;
            mIsStarted = false;
            mCreature = null;
            mActionManager = null;
            mCommandState = eCommandState.eNone;
            // float.MaxValue makes the first NextTick after a reset return true at once.
            mNextTick = float.MaxValue;
        }

        public virtual void OnAwake()
        {

        }

        public virtual void OnStart()
        {

        }

        public virtual void StartBehavior()
        {
        }

        public virtual void OnEnd()
        {
            mCreature.OnCommandEnd(mType);
        }

        /// <summary>
        /// The base always returns true and ignores NextCommand.
        /// </summary>
        public virtual bool OnStop(Command NextCommand)
        {
            DOStopActionManager();
            mCreature.OnCommandStop(mType);
            return true;
        }

        protected void DOStopActionManager()
        {
            if (mActionManager != null)
            {
                // Nulling the field after DisableAction makes repeat calls do nothing.
                mActionManager.DisableAction(false);
                mActionManager = null;
            }
        }

        public virtual void OnComplete()
        {
            // Subclasses that still need mCreature must use it before calling this.
            mCreature = null;
            mActionManager = null;
        }

        public virtual eCommandState OnUpdate()
        {
            return CommandState;
        }

        public virtual eCommandState OnBehaviorUpdate()
        {
            if (mActionManager == null)
            {
                // With no action manager there is nothing to wait on, so the command counts as
                // succeeded.
                return eCommandState.eSuccess;
            }

            switch (mActionManager.CurrentActionStatus)
            {
                case ActionStatus.Running: mCommandState = eCommandState.eRunning; break;
                case ActionStatus.Failure:
                    mCommandState = eCommandState.eFail;
                    mIsReadyForNextCommand = true;
                    break;
                case ActionStatus.Success:
                    mCommandState = eCommandState.eSuccess;
                    mIsReadyForNextCommand = true;
                    break;
                default: mCommandState = eCommandState.eNone; break;
            }
            
            return mCommandState;
        }

        public virtual bool OnCommandEvent(eCommandEvent eventType, int paramID)
        {
            return true;
        }

        public virtual int GetPriority()
        {
            return mPriority;
        }

        public virtual void OnDrawGizmosSelected()
        {
        }

        /// <summary>
        /// mType must match the key Spawn used, or the instance lands in another type's queue.
        /// </summary>
        public virtual void Despawn()
        {
            CommandPool.Despawn(mType, this);
        }

        public virtual bool SendMessage(eCommandMessage message, eCommandType type, int id, int param)
        {
            return true;
        }

        public static void RunWalkAnimator(Creature creature)
        {
            // The speed ratio is clamped to 0.1–2: MoveSpeed 3 over default 6 gives 0.5, while 15
            // over 5 gives 3, clamped to 2.
            float update = Mathf.Clamp(creature.MoveSpeed / creature.DefaultMoveSpeed, Command.cMinAnimtorSpeed, Command.cMaxAnimtorSpeed);
            creature.RunAnimator(cWalkAnimationID, false, update);
        }
    }
}
