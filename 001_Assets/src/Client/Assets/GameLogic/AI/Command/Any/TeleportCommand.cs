/*
 * Pooled command that plays an optional teleport behaviour and then places the creature. OnAwake
 * sets up and enables a skill behaviour when extraID is positive, otherwise a common one. A
 * missing manager, an id of zero or less, or a failed setup leaves no manager. On completion the
 * creature moves to the destination's x and z, turns if dir is not negative, and is notified.
 */
using ActionSystem;
using GameLogic;
using UnityCommon;
using UnityEngine;

namespace GameState.Command
{
    public class TeleportCommand : Command
    {
        protected int mBehaviorID;
        protected int mExtraID;
        protected Vector3 mDestination;
        protected int mDir;
        protected bool mIsTeleportPoint;

        public TeleportCommand()
        {
            mType = eCommandType.eTeleportCommand;
        }

        public static TeleportCommand Create()
        {
            return CommandPool.Spawn<TeleportCommand>(eCommandType.eTeleportCommand);
        }

        public void Init(Creature cc, int bid, int p, Vector3 destination, int extraID, int dir, bool isTeleportPoint)
        {
            mCreature = cc;
            mBehaviorID = bid;
            mPriority = p;
            mDestination = destination;
            mExtraID = extraID;
            mDir = dir;
            mIsTeleportPoint = isTeleportPoint;
        }

        public override void OnAwake()
        {
            mActionManager = mCreature.MainActionManager;
            if (mActionManager == null || mBehaviorID <= 0)
            {
                mActionManager = null;
                return;
            }
            ActionSystemConfig config = Singleton<ActionSystemConfig>.Instance();
            // An extraID above 0 passes extraID and bid to SetupSkill; extraID 0 uses
            // SetupCommon(bid).
            bool bSetSuccess = mExtraID > 0 ? config.SetupSkill(mActionManager, mExtraID, mBehaviorID) : config.SetupCommon(mActionManager, mBehaviorID);
            if (bSetSuccess)
            {
                mActionManager.EnableAction();
            }
            else
            {
                mActionManager = null;
            }
        }

        public override eCommandState OnUpdate()
        {
            return OnBehaviorUpdate();
        }

        public override void OnComplete()
        {
            if (mCreature != null)
            {
                // Only x and z are set here; the destination's y is not used.
                mCreature.SetLocationXZ(mDestination.x, mDestination.z);
                // A dir of -1 leaves the facing as it is.
                if (mDir >= 0)
                {
                    mCreature.ChangeDir(mDir, true);
                }
                mCreature.OnCommandTeleportComplete();
            }
            base.OnComplete();
        }
    }
}
