/*
 * Plays a creature's spawn behavior through its action manager and restores normal state when the
 * command finishes or is interrupted. OnAwake may make a monster that is invincible at birth
 * unselectable, sets up a skill or common behavior, and passes the birth delay as a shared
 * variable; OnUpdate only drives that behavior. OnComplete restores visibility if the command
 * never started, switches back to the normal animator, resumes the shadow, resets selectability
 * and notifies the creature.
 */
using GameLogic;
using UnityEngine;
using static GameState.SkillControl;

namespace GameState.Command
{
    public class BornCommand : Command
    {
        public BornCommand()
        {
            mType = eCommandType.eBornCommand;
        }

        public static BornCommand Create()
        {
            return CommandPool.Spawn<BornCommand>(eCommandType.eBornCommand);
        }

        public void Init(Creature cc, int id, int p, float d, int SkillID)
        {
            mCreature = cc;
            mBehaviorID = id;
            mPriority = p;
            _mDelay = d;
            mSkillID = SkillID;
        }

        public override void Reset()
        {
            base.Reset();
        }

        public override void OnAwake()
        {
            mActionManager = mCreature.MainActionManager;

            Monster _Monster = mCreature as Monster;

            // Unselectability is applied before any failure check, so OnComplete is where it is
            // restored.
            if (_Monster != null && _Monster.typeconfig.born_invincible)
            {
                mCreature.IsSelectable = false;
            }

            if (mActionManager == null)
            {
                mCommandState = eCommandState.eFail;
                return;
            }

            ActionSystem.ActionSystemConfig config = UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance();
            bool bSetSuccess = false;
            // A positive skill ID uses the skill setup with the behavior ID; otherwise the common
            // setup is used.
            if (mSkillID > 0)
                bSetSuccess = config.SetupSkill(mActionManager, mSkillID, mBehaviorID);
            else
                bSetSuccess = config.SetupCommon(mActionManager, mBehaviorID);
            // The delay is written whether or not setup succeeded.
            mActionManager.SetSharedVariable((ushort)ActionSystem.EActionParam.eBornDelay, _mDelay);

            if (bSetSuccess)
            {
                mActionManager.EnableAction();
            }
            else
            {
                mCommandState = eCommandState.eFail;
            }
        }

        public override void OnStart()
        {
            _mTimePassed = 0;
        }

        //只负责行为树驱动，不进行其它行为
        public override eCommandState OnUpdate()
        {
            return OnBehaviorUpdate();
        }

        /// <summary>
        /// 不管完成还是打断都要处理
        /// </summary>
        public override void OnComplete()
        {
            if (!mIsStarted)
            {
                // 可能没进行诞生表现，如副本UI重入新怪，要可见
                mCreature.SetRendererEnable(true, true, true, true);
            }
            mCreature.SwitchToNormalAnimator();
            mCreature.actor.ResumeShadow();

            // Monsters go back to their configured selectability, which may stay false; every
            // other creature becomes selectable.
            if (mCreature.EntityType == ConfigData.eEntityType.eMonster)
            {
                Monster _Monster = mCreature as Monster;
                _Monster.IsSelectable = _Monster.typeconfig.selectable;
            }
            else
            {
                mCreature.IsSelectable = true;
            }

            mCreature.OnCommanBornComplete();

            base.OnComplete();
        }

        protected int mBehaviorID;
        protected int mSkillID;
        private float _mDelay;
        private float _mTimePassed;
    }
}
