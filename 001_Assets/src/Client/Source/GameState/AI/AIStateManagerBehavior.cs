/*
 * A per-creature component holds several AIStateManager objects and forwards calls to the one
 * currently selected. InitAI initializes every manager and leaves the component disabled.
 * ChangeManager picks the active manager by index. StartAI puts it into a named state, enables
 * Update and registers with AIMessageManager under the creature's team, so broadcasts arrive
 * through OnRecvAIMessage. StopAI and FiniAI unregister. It also reorders collision candidates to
 * favour chosen entity ids.
 */
using ActorSystem;
using GameLogic;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;

namespace GameState.AI
{
    public class AIStateManagerBehavior: MonoBehaviour
    {
        public List<AIStateManager> AIStateManagerList = new List<AIStateManager>();
        public AIStateManager CurrentAIManager;
        /// <summary>
        /// This stays at invalid_index until ChangeManager runs, so SetManagerExecutionCount
        /// matches nothing before then.
        /// </summary>
        public int CurrentAIManagerIndex = AIStateManager.invalid_index;

        /// <summary>
        /// A null value means no preference, and target lists are then only sorted.
        /// </summary>
        protected List< int> mPreferedTargetID;
        bool mIsSeekOnlyPreferedTarget = false;

        Creature mCreature;
        protected float mNextMessageTick;

        public void InitAI( Creature c)
        {
            // This must run before StartAI, StopAI or FiniAI, which read the creature's TeamID.
            mCreature = c;
            // The component stays disabled so Update does nothing until StartAI succeeds or
            // ResumeAI is called.
            enabled = false;

            for( int i = 0; i < AIStateManagerList.Count; ++i)
            {
                AIStateManager manager = AIStateManagerList[ i];
                manager.InitAI( c);
            }
        }

        public void FiniAI()
        {
            for ( int i = 0; i < AIStateManagerList.Count; ++i)
            {
                AIStateManager manager = AIStateManagerList[ i];
                manager.FiniAI();
            }

            AIMessageManager.Instance().UnRegister( mCreature.TeamID, this);
        }

        public void AddManager(AIStateManager mgr)
        {
            mgr.Owner = this;
            AIStateManagerList.Add(mgr);
        }

        public bool StartAI(string name, params object[] args)
        {
            if (CurrentAIManager == null)
            {
                return false;
            }
            bool retValue = CurrentAIManager.ChangeState(name, args);
            // Update is enabled only when the state change succeeds.
            if (retValue && !enabled)
            {
                enabled = true;
            }

            // Registration happens even if ChangeState failed, and each call adds another entry to
            // the team list.
            AIMessageManager.Instance().Register( mCreature.TeamID, this);
            return retValue;
        }

        public void StopAI()
        {
            AIMessageManager.Instance().UnRegister( mCreature.TeamID, this);
            if (CurrentAIManager != null)
            {
                CurrentAIManager.StopAI( true);
            }
            enabled = false;
        }
        
        /// 场景中有NPC的对话光效时，调用此函数暂停AIDriver，并播放停止动作
        public void PauseAI()
        {
            if (CurrentAIManager != null)
            {
                CurrentAIManager.PauseAI();
            }
            // Pausing does not unregister, so broadcast messages still reach the manager while it
            // is paused.
            enabled = false;
        }

        public void ResumeAI()
        {
            if (CurrentAIManager != null)
            {
                CurrentAIManager.ResumeAI();
            }
            // This enables the component even with no manager, in which case Update does nothing.
            enabled = true;
        }

        void Update()
        {
            if (CurrentAIManager != null)
            {
                CurrentAIManager.Update();
            }
        }

        public bool HasAIRunning()
        {
            return CurrentAIManager != null;
        }

        public void SetManagerExecutionCount(int index, int runCount)
        {
            if (index == CurrentAIManagerIndex)
            {
                if (CurrentAIManager != null)
                {
                    //防止动作在第一次执行的时候由于AI帧数较慢遇上第二个AI的动作
                    CurrentAIManager.mExecutionCount = runCount;
                }
            }
        }

	    public bool ChangeManager( int index, bool force = true)
	    {
            AIStateManager targetManager = null;
            // A negative index clears the current manager, and an index at or above the list count
            // throws. With force false, reselecting the same manager returns false and leaves it
            // running. The old manager is stopped, but the new one is not started until StartAI or
            // ChangeState.
            if (index < 0)
            {
                targetManager = null;
            }
	        else
	        {
	            targetManager = AIStateManagerList[index];
            }
	        if ( !force && CurrentAIManager == targetManager)
	        {
	            return false;
	        }

            if (CurrentAIManager != null)
	        {
	            CurrentAIManager.StopAI(true);
            }

	        CurrentAIManagerIndex = index;
	        CurrentAIManager = targetManager;
	        return true;
	    }

        public void ForceUpdate()
        {
            // This ticks the manager even while the component is disabled or paused.
            if (CurrentAIManager != null)
            {
                CurrentAIManager.Update();
            }
        }

        public bool ChangeState( string name, params object[] args)
        {
            if( CurrentAIManager == null)
            {
                return false;
            }
            return CurrentAIManager.ChangeState( name, args);
        }

        public bool OnRecvAIMessage( AIMessage message)
        {
            if( CurrentAIManager == null)
            {
                return false;
            }
            return CurrentAIManager.OnRecvAIMessage( message);
        }

        public void SetPreferedTargetID( int[] input)
        {
            // An empty array clears the preference, and a non-empty one is copied.
            if( input.Length > 0)
            {
                mPreferedTargetID = new List<int>(input);
            }
            else
            {
                mPreferedTargetID = null;
            }
        }

        public void GetPreferedTarget( List<ActorEasyCollider2D.CollideInfo> input)
        {
            if( input.Count == 0)
            {
                return;
            }
            if ( mPreferedTargetID == null)
            {
                input.Sort( ActorEasyCollider2D.SortCollideInfoCompareDist);
                return;
            }

            // The loop walks backwards so that RemoveAt does not shift entries not yet visited. A
            // preferred entity's distance is divided by 1000 before sorting, so one 5000 away is
            // compared as 5 away. The changed info is stored back at index i.
            for ( int i = input.Count - 1; i >= 0; --i)
            {
                ActorEasyCollider2D.CollideInfo info = input[ i];
                int scaleRate = 1000;
                Creature creature = info.entity;
                if (mPreferedTargetID.Contains(creature.EntityID))
                {
                    info.distance /= scaleRate;
                    input[ i] = info;
                }
                else if ( mIsSeekOnlyPreferedTarget)
                {
                    // In seek-only mode, non-preferred entities are removed, so the list can end
                    // up empty.
                    input.RemoveAt( i);
                }
            }
            input.Sort( ActorEasyCollider2D.SortCollideInfoCompareDist);
        }

        public void SetSeekOnlyPreferedTarget( bool value)
        {
            mIsSeekOnlyPreferedTarget = value;
        }

        public void SetAIOption( int index, int key, int value)
        {
            // The index is not range-checked here.
            AIStateManagerList[ index].SetAIOption( key, value);
        }
    }
}
