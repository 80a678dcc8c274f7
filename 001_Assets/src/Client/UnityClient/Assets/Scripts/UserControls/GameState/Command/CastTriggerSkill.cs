/*
 * Runs a skill fired by a trigger: Init records the caster, skill, level and optional target, sets
 * trigger priority and enables behavior-time checking. OnAwake loads the skill config and, when
 * its behavior id is positive, installs and enables the skill on the creature's runtime action
 * manager at index 0, or marks the command failed if setup fails. OnUpdate hands all per-frame
 * state to OnBehaviorUpdate.
 */
using GameLogic;
using System;
using UnityCommon;
namespace GameState.Command
{
    public class CastTriggeredSkill : CastSkillBase
    {
        public CastTriggeredSkill()
        {
            mType = eCommandType.eCastTriggeredSkill;
        }

        public static new CastTriggeredSkill Create()
        {
            return CommandPool.Spawn<CastTriggeredSkill>(eCommandType.eCastTriggeredSkill);
        }

        public void Init(Creature creature, int skillID, int skillLevel, long targetHandle = 0, float targetX = -1, float targetZ = -1)
        {
            mCreature = creature;
            mSkillID = skillID;
            // The level is clamped to at least 1, so 0 or -3 become 1.
            mSkillLevel = Math.Max(skillLevel, 1);

            mTargetHandle = targetHandle;
            mTargetPositionX = targetX;
            mTargetPositionZ = targetZ;

            mPriority = (int)eCommandPriority.eCPtrigger;
            // The behavior timer starts at 0 with checking on, so each cast measures its own
            // behavior time.
            _mBehaviorTime = 0;
            _mIsCheckBehaviorTime = true;
        }

        public override void OnAwake()
        {
            LoadSkillConfig();

            int behaviorid = _mConfig.behaviorid;
            // Non-positive ids skip setup and leave mActionManager unassigned here.
            if (behaviorid > 0)
            {
                mActionManager = mCreature.GetRuntimeActionManager(0);
                bool succ = UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance().SetupSkill(mActionManager, mSkillID, behaviorid);
                if (succ)
                {
                    mActionManager.EnableAction();
                }
                else
                {
                    mCommandState = eCommandState.eFail;
                }
            }
        }

        public override eCommandState OnUpdate()
        {
            return OnBehaviorUpdate();
        }
    }
}
