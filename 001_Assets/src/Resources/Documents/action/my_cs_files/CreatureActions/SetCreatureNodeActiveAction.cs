/*
 * Turns a named node of the creature's actor on or off at a stage chosen by TriggerState, and can
 * reset it when the runner completes. The node is looked up either recursively through FindNode or
 * through GetAttachmentPoint. Its activeSelf is recorded before any write so that eRestore can put
 * it back. With eAwake or eStart, the write happens in OnAwake or OnStart. With eComplete, OnAwake
 * only looks the node up and records its state, and any change comes solely from CompleteFlag in
 * OnActionRunnerComplete.
 */
using UnityEngine;
using GameLogic;
namespace ActionSystem
{

    //-------------------------------------------------------------------
    public class SetCreatureNodeActiveAction : Action
    {
        public string HPName;
        public bool IsFindNode = true;
        public bool IsActive;
        public eCompleteBoolFlag CompleteFlag;
        public eTriggerStage TriggerState;

        /// <summary>
        /// Set by each lookup and cleared at runner completion; completion handling is skipped
        /// unless a lookup happened in this run.
        /// </summary>
        protected bool mStarted = false;
        protected bool mWasActive;
        protected Transform mCacheNode;

        public override ActionType typeid
        {
            get
            {
                return ActionType.SetCreatureNodeActive;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Read order: node name, target state, completion flag, lookup mode, trigger stage;
            // the two enums are stored as Int32 values.
            HPName = data.ReadString();
            IsActive = data.ReadBool();
            CompleteFlag = (eCompleteBoolFlag)data.ReadInt32();
            IsFindNode = data.ReadBool();
            TriggerState = (eTriggerStage)data.ReadInt32(); ;
        }

        private void ProcessNodeActive(bool writeActive)
        {
            mStarted = true;
            mCacheNode = null;

            if (IsFindNode)
            {
                //需要递归查找： 包括启动时未激活的组件
                mCacheNode = mCreature.actor.FindNode(HPName);
            }
            else
            {
                //不能递归查找： 包括启动时未激活的组件
                mCacheNode = mCreature.actor.GetAttachmentPoint(HPName);
            }

            // A missing node leaves mCacheNode null, which also makes every completion case do
            // nothing.
            if (mCacheNode == null)
            {
                return;
            }

            mWasActive = mCacheNode.gameObject.activeSelf;

            if (writeActive)
            {
                mCacheNode.gameObject.SetActive(IsActive);
            }
        }

        //-------------------------------------------------------------------
        public override void OnAwake()
        {
            if (TriggerState == eTriggerStage.eAwake)
            {
                //awake的时候设置物件状态
                ProcessNodeActive(true);
            }
            else if (TriggerState == eTriggerStage.eComplete)
            {
                //complete的时候的设置物件状态
                if (CompleteFlag != eCompleteBoolFlag.eNothing)
                {
                    ProcessNodeActive(false);
                }
            }
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            if (TriggerState == eTriggerStage.eStart)
            {
                //start的时候设置物件状态
                ProcessNodeActive(true);
            }
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }

        //-------------------------------------------------------------------
        public override void OnEnd()
        {

        }

        //-------------------------------------------------------------------
        public override void OnActionRunnerComplete()
        {
            // Example: a node that is inactive at awake, with eAwake, IsActive true and eRestore,
            // is switched on in OnAwake and switched back off here from mWasActive.
            switch (CompleteFlag)
            {
                case eCompleteBoolFlag.eFalse:
                    if (mStarted && mCacheNode != null)
                    {
                        mCacheNode.gameObject.SetActive(false);
                    }
                    break;
                case eCompleteBoolFlag.eTrue:
                    if (mStarted && mCacheNode != null)
                    {
                        mCacheNode.gameObject.SetActive(true);
                    }
                    break;
                case eCompleteBoolFlag.eRestore:
                    if (mStarted && mCacheNode != null)
                    {
                        mCacheNode.gameObject.SetActive(mWasActive);
                    }
                    break;
                // eNothing and any unlisted value leave the node as it is.
                default:
                    break;
            }
            // Cleared in every case, so a later completion without a new lookup changes nothing.
            mStarted = false;
        }

    }

}
