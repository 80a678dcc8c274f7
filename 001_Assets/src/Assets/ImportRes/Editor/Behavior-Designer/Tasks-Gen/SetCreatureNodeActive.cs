/*
 * Behavior tree action that shows or hides a named child node of the owning creature's actor, and
 * later sets, clears or restores it when the behavior completes. TriggerState picks the moment:
 * ePreCondition applies IsActive during OnAwake, eStart applies it in OnStart, and eComplete only
 * locates the node in OnAwake and records its state. OnBehaviorComplete then acts on the cached
 * node according to CompleteFlag, provided ProcessNodeActive has run.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameLogic;
using System;
using ActionSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("隐藏Creature节点")]
    [TaskIcon("Assets/Icons/SetCreatureNodeActive.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SetCreatureNodeActive : Action
    {
        public string HPName;
        public bool IsActive = false;
        public bool IsFindNode = true;
        public eCompleteBoolFlag CompleteFlag;
        public eTriggerStage TriggerState;

        protected bool mStarted = false;
        protected Creature mCreature;
        protected bool mWasActive;
        protected Transform mCacheNode;

        /// <summary>
        /// Looks the node up by name through FindNode or GetAttachmentPoint and remembers whether
        /// it was active before any change, so that eRestore can put it back. IsActive is written
        /// only when writeActive is true. mStarted becomes true even when no node is found.
        /// </summary>
        private void ProcessNodeActive(bool writeActive)
        {
            mStarted = true;
            mCacheNode = null;
            if(IsFindNode)
            {
                mCacheNode = mCreature.actor.FindNode(HPName);
            }
            else
            {
                mCacheNode = mCreature.actor.GetAttachmentPoint(HPName);
            }
            if(mCacheNode == null)
            {
                return;
            }
            mWasActive = mCacheNode.gameObject.activeSelf;
            if (writeActive)
            {
                mCacheNode.gameObject.SetActive(IsActive);
            }
        }
        public override void OnAwake()
        {
            mCreature = gameObject.GetComponentInParent<Creature>();
            if(TriggerState == eTriggerStage.ePreCondition)
            {
                ProcessNodeActive(true);
            }
            else if(TriggerState == eTriggerStage.eComplete)
            {
                ProcessNodeActive(false);
            }
        }
        public override void OnStart()
        {
            if(TriggerState == eTriggerStage.eStart)
            {
                ProcessNodeActive(true);
            }
        }

        public override void OnBehaviorComplete()
        {
            switch(CompleteFlag)
            {
                case eCompleteBoolFlag.eFalse:
                    if(mStarted && mCacheNode != null)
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
                    if(mStarted && mCacheNode != null)
                    {
                        mCacheNode.gameObject.SetActive(mWasActive);
                    }
                    break;
            }
            // mStarted is cleared here and set again only by ProcessNodeActive. A node handled in
            // OnAwake is therefore acted on by the first completion only, while eStart nodes are
            // processed again on each start.
            mStarted = false;
        }
    }
}
