/*
 * Runs a skill cast that can carry a move target: DoBehavior installs the configured skill
 * behavior on mActionManager and, when _mIsMoving is set, stores a ground-snapped position and the
 * move flag as shared variables before enabling the action. OnUpdate first honors a failed or
 * interrupted state, then mirrors the action manager's status. Instances come from CommandPool, so
 * Create may return a recycled object already passed through Reset.
 */
using UnityEngine;
using GameLogic;
using UnityCommon;
using ActorSystem;
using ActionSystem;
using GameCore;
using EliteAsset;
using AStarPathFinder;

namespace GameState.Command
{
    public class CastSkillWithTimeCommand : CastSkillCommand
    {
        public CastSkillWithTimeCommand() { mType = eCommandType.eCastSkillWithTimeCommand; }

        public static new CastSkillWithTimeCommand Create()
        {
            return CommandPool.Spawn<CastSkillWithTimeCommand>(eCommandType.eCastSkillWithTimeCommand);
        }

        /// <summary>
        /// 重置对象状态
        /// </summary>
        public override void Reset()
        {
            base.Reset();
        }

        public override eCommandState OnUpdate()
        {
            if (mCommandState == eCommandState.eFail)
            {
                return eCommandState.eFail;
            }
            else if (mCommandState == eCommandState.eInterrupt)
            {
                // An interrupt is reported as success, and unlike Command.OnBehaviorUpdate this
                // path never sets mIsReadyForNextCommand.
                return eCommandState.eSuccess;
            }

            switch (mActionManager.CurrentActionStatus)
            {
                case ActionStatus.Running:
                    mCommandState = eCommandState.eRunning;
                    break;
                case ActionStatus.Failure:
                    mCommandState = eCommandState.eFail;
                    break;
                case ActionStatus.Success:
                    mCommandState = eCommandState.eSuccess;
                    break;
                default:
                    // Any status other than the three above maps to eNone.
                    mCommandState = eCommandState.eNone;
                    break;
            }
            return mCommandState;
        }

        public override void DoBehavior()
        {
            int behaviorid = _mConfig.behaviorid;
            // A behavior id of 0 means nothing to set up; the method returns without changing the
            // command state.
            if (behaviorid == 0)
                return;

            bool succ = UnityCommon.Singleton<ActionSystemConfig>.Instance().SetupSkill(mActionManager, mSkillID, behaviorid);
            if (succ)
            {
                if (_mIsMoving)
                {
                    float height = 0;
                    // DetectGround writes the terrain height at the move point into height by ref,
                    // so the channel location sits on the ground rather than at y 0.
                    GridMap.Instance.DetectGround(_mMovePositionX, _mMovePositionZ, ref height);
                    mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_ChannelLocation, new Vector3(_mMovePositionX, height, _mMovePositionZ));
                    mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_ChannelMove, _mIsMoving);
                }

                mActionManager.EnableAction();
            }
            else
            {
                // Setup failure is recorded here, and OnUpdate returns eFail from its first check
                // on the next call.
                mCommandState = eCommandState.eFail;
            }
        }
    }
}
