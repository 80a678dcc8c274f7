/*
 * Starts buff BuffID on the Creature found in this object or its parents, at the stage set by
 * TriggerStage: eInit in OnAwake, eStart in OnStart, or eComplete when the behavior completes.
 * Each start gets a new client handle, kept in m_buffHandle so that EndBuff removes exactly that
 * buff. mStarted records that a buff exists to remove when the behavior completes and
 * RemoveOnComplete is set.
 */
using UnityEngine;
using System;
using GameLogic;
using GameState;
using ActionSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("启动Buffer")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class EnableBuff : Action
    {
        public int BuffID;

        private Creature mCreature;
        public ActionSystem.eTriggerStage TriggerStage;
        public bool RemoveOnComplete = true;

        private bool mStarted = false;

        /// <summary>
        /// 0 until a handle has been generated.
        /// </summary>
        private long m_buffHandle = 0;

        public EnableBuff()
        {

        }

        public override void OnAwake()
        {
            mCreature = gameObject.GetComponentInParent<Creature>();
            if (TriggerStage == eTriggerStage.eInit)
            {
                ConfigData.buffconfig data = BufferModel.Instance().GetBuffer(BuffID);
                m_buffHandle = GameState.BufferControl.GeneraterClientBufferHandle();
                mCreature.stateEffect.StartBuff(m_buffHandle, data,true);
                mStarted = true;
            }
            else if (TriggerStage == eTriggerStage.eComplete)
            {
                // Marked started although no buff exists yet; for this stage OnBehaviorComplete
                // takes the first branch, so the flag is never used to end a buff.
                mStarted = true;
            }
        }

        public override void OnStart()
        {
            if (TriggerStage == eTriggerStage.eStart)
            {
                ConfigData.buffconfig data = BufferModel.Instance().GetBuffer(BuffID);
                m_buffHandle = GameState.BufferControl.GeneraterClientBufferHandle();
                mCreature.stateEffect.StartBuff(m_buffHandle, data, true);
                mStarted = true;
            }
        }

        public override void OnBehaviorComplete()
        {
            if (TriggerStage == eTriggerStage.eComplete)
            {
                ConfigData.buffconfig data = BufferModel.Instance().GetBuffer(BuffID);
                m_buffHandle = GameState.BufferControl.GeneraterClientBufferHandle();
                mCreature.stateEffect.StartBuff(m_buffHandle, data, true);
            }
            else if (mStarted && RemoveOnComplete)
            {
                mCreature.stateEffect.EndBuff(m_buffHandle);
            }

            // Cleared so that a later completion does not end the same handle again.
            mStarted = false;
        }

    }
}
