/*
 * Drives one creature's AI state machine. States are registered by name; ChangeState looks one up
 * and DoChangeState runs its PreCondition, the old state's Leave and the new state's Enter,
 * enabling or disabling the owning behaviour when the machine leaves or returns to having no
 * state. Update processes queued AI messages on a 0.1 second tick, then updates the current state.
 * InitAI must set the creature and Owner must be assigned before any transition, since both are
 * used there. Options are an int-to-int map read back as 0 when unset.
 */
using ActorSystem;
using GameLogic;
using System.Collections.Generic;
using UnityEngine;

namespace GameState.AI
{
    public class AIStateManager
    {
        public string mName;
        public Creature mCreature;
        public const int invalid_index = -1;
        private const float MESSAGE_TICK = 0.1f;
        /// <summary>
        /// Messages older than this many seconds are released without being handled.
        /// </summary>
        private const float MESSAGE_TIMELIFE = 5f;
        public enum eAIExectureState
        {
            eNotRunning     = 0,
            eNotSet         = 1,
            eBusy           = 2,
            eIdle           = 3,
        }

        protected AIState mCurrentState;
        public string mLastStateName;

        public Dictionary<string, AIState> mStates = new Dictionary<string, AIState>();

        protected List<AIMessage> mAIMessages = new List<AIMessage>();
        protected List<AIMessage> mKnownAlarms = new List<AIMessage>();
        protected Dictionary<int, int> mAIOption = new Dictionary<int, int>();
        protected float mNextMessageTick;
        protected eAIMode mAIMode;

        public AIStateManagerBehavior Owner;

        protected bool mbPreConditionError;
        protected string mErrorLeaveStateName;

        protected List< int> mPreferedTargetID;

        //辅助数据
        public float AverageAwareRange;

        public int mExecutionCount = int.MaxValue;  //暂时定为好多
        public bool Breakable = false;
        public eAIExectureState AIExectureState
        {
            get;
            set;
        }

        public eAIMode AIMode
        {
            get
            {
                return mAIMode;
            }
        }

        /// <summary>
        /// True only when Breakable is set and mExecutionCount is zero or below; with the default
        /// int.MaxValue it stays false.
        /// </summary>
        public virtual bool NeedBreak
        {
            get
            {
                return Breakable && !(mExecutionCount > 0);
            }
        }

        #region 初始化设置
        public virtual void InitAI(Creature c)
        {
            mCreature = c;
            AIExectureState = eAIExectureState.eNotSet;
        }

        public void ClearPreConditionError()
        {
            mbPreConditionError = false;
        }

        public void FiniAI()
        {
            mAIMessages.Clear();
        }

        public virtual bool StartAI(string name)
        {
            return ChangeState(name);
        }

        /// <summary>
        /// Clears the owner's current-manager slot before stopping, so the owner no longer refers
        /// to this manager; only an internal stop reports to the creature's Lua side, passing the
        /// index the manager had.
        /// </summary>
        public virtual void StopAI(bool external)
        {
            //AI管理器可能被裁减无法运行，导致AIManager为空
            if (Owner == null)
            {
                return;
            }
            int oldmanager = this.Owner.CurrentAIManagerIndex;
            AIState oldstate = mCurrentState;
            Owner.CurrentAIManagerIndex = AIStateManager.invalid_index;
            Owner.CurrentAIManager = null;

            DoChangeState(null);
            mAIMessages.Clear();

            if( !external)
            {
                mCreature.LuaStopAI(eAIStopReason.eInternal, oldmanager);
            }
        }

        /// 场景中有NPC的对话光效时，调用此函数暂停AIDriver，并播放停止动作
        public void PauseAI()
        {
        }

        public void ResumeAI()
        {
        }

        #endregion
        
        #region 更新
        public virtual void Update()
        {
            ProcessAIMessage();

            if (mCurrentState != null)
            {
                mCurrentState.Update();
            }
        }

        public virtual void AddState(string name, AIState state)
        {
            state.SetName(name);
            state.SetOwner(this);
            mStates.Add(name,state);
        }

        public virtual bool ChangeState( string name, params object[] args)
        {
            // A null name stops the machine without any lookup.
            if( name == null)
            {
                DoChangeState( null);
                return true;
            }

            AIState newstate = null;
            if (!mStates.TryGetValue( name, out newstate))
            {
                Debug.LogWarningFormat( "Unable to find state {0}", name);
                return false;
            }

            // Asking for the current state returns false, so Enter is not rerun.
            if (newstate == mCurrentState)
            {
                return false;
            }

            return DoChangeState(newstate, args);
        }

        public virtual bool DoChangeState(AIState newstate, params object[] args)
        {
            // A failed precondition keeps the current state and sets the error flag, which stays
            // set until ClearPreConditionError.
            if (newstate != null && !newstate.PreCondition(mCurrentState, args))
            {
                mbPreConditionError = true;
                return false;
            }

            if (mCurrentState != null)
            {
                if ( newstate != null)
                {
                    // mLastStateName records the state being entered, not the one being left.
                    this.mLastStateName = newstate.GetName();
                }
                mCurrentState.Leave(newstate);
            }

            if (newstate == null)
            {
                // Owner is dereferenced here and below, so it must be set before any state change.
                OnStop();
                mCurrentState = null;
                Owner.enabled = false;
                return true;
            }

            if ( mCurrentState == null && newstate != null)
            {
                OnStart();
                Owner.enabled = true;
            }

            mCurrentState = newstate;

            if (mCurrentState != null)
            {
                // Enter receives newstate in its oldstate parameter.
                mCurrentState.Enter(newstate, args);
            }
            return true;
        }

        public virtual void SetAIMode(eAIMode mode)
        {
            mAIMode = mode;
        }
        #endregion

        public virtual bool OnRecvAIMessage(AIMessage message)
        {
            return true;
        }

        /// <summary>
        /// Same accumulate-and-reset timer as AIState.IsNextTick; mNextMessageTick starts at 0, so
        /// the first call returns false.
        /// </summary>
        public bool IsNextTick( float interval)
        {
            if (mNextMessageTick>interval)
            {
                mNextMessageTick = 0f;
                return true;
            }

            mNextMessageTick += Time.deltaTime ;
            return false;
        }

        #region 紧急情况处理通知
        // 由子类重写的处理紧急情况函数
        // 返回值bool表示该紧急情况已被处理，然后在这里删除
        public virtual void ProcessAIMessage()
        {
            if(!IsNextTick( MESSAGE_TICK))
            {
                return;
            }

            // Only messages whose delay time has passed are looked at; i is stepped back after
            // RemoveAt so the message shifted into that index is not skipped.
            for ( int i = 0; i < mAIMessages.Count; ++i)
            {
                AIMessage msg = mAIMessages[i];
                if (Time.time - msg.delay > 0)
                {
                    // Expiry is checked before the state sees a message. Example: a message
                    // stamped at 10.0 is released unhandled on the first tick after 15.0.
                    if( Time.time - msg.timeStamp > MESSAGE_TIMELIFE)
                    {
                        msg.Release();
                        mAIMessages.RemoveAt(i--);
                        continue;
                    }

                    // 如果发现target已经死司，这里删除了，默认已经处理了
                    bool handled = mCurrentState.OnAIMessage(msg);
                    if( handled)
                    {
                        msg.Release();
                        mAIMessages.RemoveAt(i--);
                    }
                }
            }
        }

        #endregion

        internal void ErrorLeaveState()
        {
            // With no error-leave state name the machine stops as an internal stop; otherwise it
            // switches to that state.
            if (mErrorLeaveStateName == null)
            {
                StopAI( false);
            }
            else
            {
                ChangeState( mErrorLeaveStateName);
            }
        }

        public void GetPreferedTarget( List<ActorEasyCollider2D.CollideInfo> input)
        {
            Owner.GetPreferedTarget( input);
        }

        public string CurrentStateName
        {
            get
            {
                if( mCurrentState == null)
                {
                    return null;
                }
                return mCurrentState.GetName();
            }
        }

        #region 启停与选项
        public virtual void OnStart()
        {

        }

        public virtual void OnStop()
        {

        }

        public virtual void SetAIOption( int key, int value)
        {
            mAIOption[ key] = value;
        }

        /// <summary>
        /// Unset keys return 0 because TryGetValue leaves value at its default.
        /// </summary>
        public int GetAIOption( int key)
        {
            int value;
            mAIOption.TryGetValue( key, out value);
            return value;
        }
        #endregion
    }
}
