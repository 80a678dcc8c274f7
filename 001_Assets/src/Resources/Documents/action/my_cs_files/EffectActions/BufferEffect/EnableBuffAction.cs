/*
 * Applies a configured buff to the owning creature at the point chosen by TriggerStage: awake,
 * start or runner completion. Each time, it looks up the buff config, generates a client buff
 * handle and passes both to the creature's state effects. The handle is kept so the buff can be
 * ended later. OnUpdate succeeds at once, so the action takes no time. Removal happens in
 * OnActionRunnerComplete, only when RemoveOnComplete is set and the buff was started earlier.
 */
using GameLogic.Skill;
using System;
using UnityEngine;
using GameLogic;
using GameState;
using UnityCommon;

namespace ActionSystem
{
    public class EnableBuffAction : Action
    {

        public int BuffID;
        public bool RemoveOnComplete = true;
        public eTriggerStage TriggerStage;
        /// <summary>
        /// Set when a buff starts in awake or start, and also for eComplete. Read and then cleared
        /// in OnActionRunnerComplete.
        /// </summary>
        private bool mIsEnableBuffActionStarted = false;
        /// <summary>
        /// Holds the handle of the most recently started buff; each new start overwrites it.
        /// </summary>
        long m_buffHandle;

        public override ActionType typeid
        {
            get
            {
                return ActionType.EnableBuff;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            // The fields are read in a fixed order: buff id, remove flag, then the stage as an
            // int.
            BuffID = data.ReadInt32();
            RemoveOnComplete = data.ReadBool();
            TriggerStage = (eTriggerStage)data.ReadInt32();
        }

        public override void OnAwake()
        {
            if (TriggerStage == eTriggerStage.eAwake)
            {
                ConfigData.buffconfig buff = BufferModel.Instance().GetBuffer(BuffID);
                m_buffHandle = BufferControl.GeneraterClientBufferHandle();
                mCreature.stateEffect.StartBuff(m_buffHandle, buff,true);
                mIsEnableBuffActionStarted = true;
            }
            else if (TriggerStage == eTriggerStage.eComplete)
            {
                // No buff exists yet at this point. The eComplete branch in OnActionRunnerComplete
                // is tested first, so this flag never leads to EndBuff.
                mIsEnableBuffActionStarted = true;
            }
        }

        public override void OnStart()
        {
            if (TriggerStage == eTriggerStage.eStart)
            {
                ConfigData.buffconfig buff = BufferModel.Instance().GetBuffer(BuffID);
                m_buffHandle = BufferControl.GeneraterClientBufferHandle();
                mCreature.stateEffect.StartBuff(m_buffHandle, buff,true);
                mIsEnableBuffActionStarted = true;
            }
        }


        public override ActionStatus OnUpdate()
        {
            // The action succeeds on its first update, and the buff keeps going on its own.
            return ActionStatus.Success;
        }



        //-------------------------------------------------------------------
        public override void OnEnd()
        {
        }



        //-------------------------------------------------------------------
        public override void OnActionRunnerComplete()
        {
            // With eComplete the buff starts here and is never removed, even when RemoveOnComplete
            // is true. Example: with eStart and RemoveOnComplete true, OnStart starts the buff and
            // sets the flag, so the else branch ends that handle.
            if (TriggerStage == eTriggerStage.eComplete)
            {
                ConfigData.buffconfig buff = BufferModel.Instance().GetBuffer(BuffID);
                m_buffHandle = BufferControl.GeneraterClientBufferHandle();
                mCreature.stateEffect.StartBuff(m_buffHandle, buff,true);
            }
            else if (mIsEnableBuffActionStarted && RemoveOnComplete)
            {
                mCreature.stateEffect.EndBuff(m_buffHandle);
            }

            // Cleared so that a later completion, with no new start, does not end the same handle
            // again.
            mIsEnableBuffActionStarted = false;
        }

    }
}
