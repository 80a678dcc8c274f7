/*
 * Runs a collect behavior on the creature's main action manager. Init stores the creature,
 * behavior id, priority and an optional skill id; OnAwake picks the manager, and OnStart, run by
 * Command.Update on its first call, installs either a skill behavior or a common behavior and
 * enables it. OnUpdate mirrors the action status, and on completion the creature's actor is
 * flagged to leave before the base clears its references.
 */
using Framework;
using GameLogic;
using UnityCommon;
using ActorSystem;
using GameCore;
using ConfigData;
using UnityEngine;
using ActionSystem;
using Config;

namespace GameState.Command
{
    public class CollectCommand : Command
    {
        protected int mBehaviorID;
        /// <summary>
        /// Skill id for the setup; 0 or less selects SetupCommon instead of SetupSkill.
        /// </summary>
        protected int mExtraID;

        public CollectCommand()
        {
            mType = eCommandType.eCollectCommand;
        }

        public static CollectCommand Create()
        {
            return CommandPool.Spawn<CollectCommand>(eCommandType.eCollectCommand);
        }

        public void Init(Creature cc, int id, int p, int skid=0)
        {
            mCreature = cc;
            mBehaviorID = id;
            mPriority = p;
            mExtraID = skid;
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
            ActionSystemConfig config = UnityCommon.Singleton<ActionSystemConfig>.Instance();
            bool succ=false;
            // With mExtraID 5 and mBehaviorID 12, skill 5 is set up with behavior 12; with
            // mExtraID 0 only behavior 12 is set up as a common behavior.
            if (mExtraID > 0)
            {
                succ = config.SetupSkill(mActionManager, mExtraID, mBehaviorID);
            }
            else
            {
                succ = config.SetupCommon(mActionManager, mBehaviorID);
            }
            if (succ)
            {
                mActionManager.EnableAction();
            }
            else
            {
                mCommandState = eCommandState.eFail;
            }
        }

        public override eCommandState OnUpdate()
        {
            return OnBehaviorUpdate();
        }

        public override void OnComplete()
        {
            // Must run before base.OnComplete, which sets mCreature to null.
            mCreature.actor.SetLeave(true);
            base.OnComplete();
        }
    }
}
