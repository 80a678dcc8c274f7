/*
 * Provides the shared lifecycle for skill-casting commands. Init records the skill, level, target
 * and move type. OnAwake loads the skill and action configs and takes the creature's action
 * manager, and OnStart runs the prepare, server and client hooks in that order. The client hook
 * loads the skill's behavior into the action manager with target-position, move and sound
 * parameters and enables it. The base OnUpdate succeeds on its first call, so lasting casts rely
 * on derived classes; DoRedirectTarget decides how the caster faces and whether facing must be
 * redone later.
 */
using UnityEngine;
using static GameState.SkillControl;
using ConfigData;
using ActionSystem;
using Pathfinding;
using AStarPathFinder;
using GameLogic;
using GameCore;

namespace GameState.Command
{
    public class CastSkillBase : Command
    {
        public static int ChargeIndex = 1;
        public static int CastIndex = 0;

        protected int mSkillID;

        protected int mSkillLevel;

        /// <summary>
        /// A target handle of 0 and coordinates of -1 mean no target entity or point, as Init's
        /// defaults show.
        /// </summary>
        protected long mTargetHandle;
        protected float mTargetPositionX;
        protected float mTargetPositionZ;

        protected skillconfig _mConfig;

        /// <summary>
        /// Common Skill Config
        /// </summary>
        protected ConfigData.skillaction _mAction;
        /// <summary>
        /// Reset by Init; when it is positive, OnDrawGizmosSelected clamps the elapsed time to it.
        /// </summary>
        protected float _mBehaviorTime = 0;
        protected float mBehaviorTime { get { return _mBehaviorTime; } set { _mBehaviorTime = value; } }
        protected float _mBehaviorTimeStart = 0;
        protected bool _mIsCheckBehaviorTime = true;
        protected bool _mIsMoving = false;
        /// <summary>
        /// -1 until set, and read only by DoBehavior while _mIsMoving is true and by the gizmo
        /// drawing.
        /// </summary>
        protected float _mMovePositionX = -1;
        protected float _mMovePositionZ = -1;
        protected const float TOSEC = 0.001f;
        protected const float TOMETER = 0.01f;
        protected bool _mNeedRetarget = false;   //朝向是否需要重定向
        public bool IsClient = false;    //是否为客户端指令
        protected byte _mMoveType = 0;

        public override bool CanWalk
        {
            // Skills with a moveCast of 0 cannot be cast while walking.
            get { return _mConfig.moveCast == 0 ? false : true; }
        }

        /// <summary>
        /// 实际走向目标点的位置
        /// </summary>
        protected Vector3 MotionVelocityPosition = Vector3.zero;

        public CastSkillBase()
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="skillID"></param>
        public void Init(Creature creature, int skillID, int skillLevel, long targetHandle = 0, float targetX = -1, float targetZ = -1, byte moveType = 0)
        {
            mCreature = creature;
            mSkillID = skillID;
            // The level is floored at 1, e.g. a requested level of 0 or -2 becomes 1.
            mSkillLevel = System.Math.Max(skillLevel, 1);
            mTargetHandle = targetHandle;
            mTargetPositionX = targetX;
            mTargetPositionZ = targetZ;

            // Every Init sets this fixed priority, replacing whatever the command held before.
            mPriority = (int)eCommandPriority.ePassiveSkill; //被动技能
            _mIsCheckBehaviorTime = true;
            _mBehaviorTime = 0;
            _mBehaviorTimeStart = 0;
            _mMoveType = moveType;
        }

        public int SkillID
        {
            get { return mSkillID; }
        }

        public int SkillLevel
        {
            get { return mSkillLevel; }
        }

        public override void Reset()
        {
            base.Reset();
            _mIsMoving = false;
        }

        /// <summary>
        /// Spawn出来之后，被触发执行之前被调用
        /// </summary>
        public override void OnAwake()
        {
            // The config must load before DoRedirectTarget or DoBehavior reads it; the action
            // manager is taken from the creature each time the command wakes.
            LoadSkillConfig();
            mActionManager = mCreature.MainActionManager;
        }

        /// <summary>
        /// Load skill config
        /// </summary>
        public virtual void LoadSkillConfig()
        {
            _mConfig = UnityCommon.Singleton<SkillModel>.Instance().GetSkill(mSkillID, true);

            // Only a positive action ID loads an action; otherwise _mAction is null.
            if (_mConfig.mActionId > 0)
            {
                _mAction = UnityCommon.Singleton<SkillModel>.Instance().GetSkillAction(_mConfig.mActionId, true);
            }
            else
                _mAction = null;
        }

        /// <summary>
        /// Order matters: preparation runs first, then the server hook with the stored target, then
        /// the client hook that enables the behavior.
        /// </summary>
        public override void OnStart()
        {
            //如果需要在开始时施放技能，这里做准备，例如蓄力施放
            DoPrepare();

            //<ServerSync>
            DoServer(mTargetHandle, mTargetPositionX, mTargetPositionZ);
            //</ServerSync>

            DoClient();
        }

        /// <summary>
        /// 在这里的时候，服务端指令状态已经结束不在check服务端的状态值，就是外表合拢做表现
        /// </summary>
        public override eCommandState OnUpdate()
        {
            // Forcing success means the base command ends after one update; derived classes
            // override this to keep running.
            mCommandState = eCommandState.eSuccess;
            return mCommandState;
        }

        /// <summary>
        /// 前提假设只有主角有技能移动，而其他的角色没有，一旦主角技能移动时结束旧的行走命令，开启新的技能移动行走命令
        /// 由于施放监测时会终止主角本身行走命令，未来可能会有分层行走，故此暂时不做处理，如果OnStart时强制触发多层技能，会有问题，上层切入
        /// </summary>
        public bool IsRunning()
        {
            return mCommandState == eCommandState.eRunning;
        }

        /// <summary>
        /// 当前技能的配置数据
        /// </summary>
        public skillconfig SkillConfig
        {
            get { return _mConfig; }
        }

        /// <summary>
        /// 施法前的准备工作
        /// </summary>
        public virtual void DoPrepare()
        {
        }

        public virtual void DoParseConfig()
        {
        }

        public virtual void DoRedirectTarget()
        {
            // Retargeting is assumed to be needed and is then cleared case by case; the first
            // matching case wins.
            _mNeedRetarget = true;

            // A moving skill with a moveType of 0 keeps its current facing.
            if (_mConfig.moveDis > 0 && _mConfig.moveType == 0)
            {
                _mNeedRetarget = false;
                return;
            }

            if (_mAction.resultType == (int)skillaction.result_types.eToFixedPosition)
            {
                _mNeedRetarget = false;
                return;
            }

            // Only a positive X counts as a given point, so a point with X of 0 or less falls
            // through to the target-handle branch. Example: a target point of (12, 4) turns the
            // caster at once and needs no retarget.
            if (mTargetPositionX > 0)
            {
                mCreature.FaceToXZNow(mTargetPositionX, mTargetPositionZ);
                _mNeedRetarget = false;
            }
            else if (mTargetHandle != 0)
            {
                // A moving skill that is not a harm skill keeps the stored target direction
                // instead of turning to the entity, and needs no retarget.
                if (_mConfig.moveDis > 0 && !_mConfig.IsHarmSkill)
                {
                    _mNeedRetarget = false;
                    mCreature.Dir = mCreature.TargetDir;

                    return;
                }

                if (mCreature.FaceToEntityNow(mTargetHandle))
                {
                    _mNeedRetarget = false;
                }
                else
                {
                    // If facing the entity fails, the handle is dropped and retargeting stays
                    // pending.
                    mTargetHandle = 0;
                    mCreature.Dir = mCreature.TargetDir;
                }
            }
            else
            {
                // With no target, the stored direction is used; retargeting stays pending unless
                // the skill needs no target at all.
                mCreature.Dir = mCreature.TargetDir;
                SkillTargeType tt = (SkillTargeType)_mConfig.needTarget;
                if (tt == SkillTargeType.eSkillTarge_none)
                {
                    _mNeedRetarget = false;
                }
            }
        }

        public virtual void DoServer(long TargetHandle, float TargetX, float TargetZ)
        {
        }

        public virtual void DoClient()
        {
            DoBehavior();
        }

        #region 技能行为接口

        /// <summary>
        /// 积怒和连技时，切换行为树用
        /// </summary>
        public virtual void DoBehavior()
        {
            // A behavior ID of zero leaves the action manager untouched and the command state
            // unchanged.
            int behaviorID = _mConfig.behaviorid;
            if (behaviorID == 0)
            {
                return;
            }

            ActionSystem.ActionSystemConfig config = UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance();

            bool bSetSuccess = bSetSuccess = config.SetupSkill(mActionManager, mSkillID, behaviorID);
            if (bSetSuccess)
            {
                if (_mIsMoving)
                {
                    // The current height is the starting value that DetectGround may replace by
                    // reference, so the target point sits on the ground where detection finds it.
                    float height = mCreature.ThisTransform.position.y;
                    AStarPathFinder.GridMap.Instance.DetectGround(_mMovePositionX, _mMovePositionZ, ref height);
                    mActionManager.SetSharedVariable((ushort)ActionSystem.EActionParam.eTargetPosition, new Vector3(_mMovePositionX, height, _mMovePositionZ));

                    // A positive move type requests motion movement; otherwise the plain move flag
                    // is set, which is true in this branch.
                    if (_mMoveType > 0)
                        mActionManager.SetSharedVariable((ushort)ActionSystem.EActionParam.eMotionMove, true);
                    else
                        mActionManager.SetSharedVariable((ushort)ActionSystem.EActionParam.eMove, _mIsMoving);
                }

                // 参数：技能声音
                mActionManager.SetSharedVariable((ushort)EActionParam.eSkillSource, _mConfig.soundId);
                //添加静音 本地玩家技能音效
                mActionManager.SetSharedVariable((ushort)EActionParam.eMaskWithoutPlayerSkillSound, SoundManager.sMaskWithoutPlayerSkillSound);
                //添加静音 本地玩家ＰＥＴ音效
                mActionManager.SetSharedVariable((ushort)EActionParam.eMaskWithoutPlayerPetSkillSound, SoundManager.sMaskWithoutPlayerPetSkillSound);

                mActionManager.EnableAction();
            }
            else
            {
                // A failed setup marks the command failed without enabling the action manager.
                mCommandState = eCommandState.eFail;
            }
        }
        #endregion

        #region 关联发射物
        /// <summary>
        /// 建立发射物和发射点的关联
        /// </summary>
        /// <param name="paramID"></param>
        public virtual void PlayMainEffect(int paramID)
        {
        }

        #endregion
        public override void OnEnd()
        {
            mCreature.OnSkillCommandEnd(mType, mSkillID);
        }

        public override bool OnStop(Command NextCommand)
        {
            // The action manager is stopped before the creature is told of the stop.
            DOStopActionManager();

            mCreature.OnSkillCommandStop(mType, mSkillID);
            return true;
        }

        public override void OnDrawGizmosSelected()
        {
            if (mBehaviorTime > 0)
            {
                float cTime = Time.unscaledTime - _mBehaviorTimeStart;
                if (cTime > mBehaviorTime)
                    cTime = mBehaviorTime;
            }

            float height = 0;
            // Heights start at 0 and keep that value if DetectGround does not set them.
            AStarPathFinder.GridMap.Instance.DetectGround(mTargetPositionX, mTargetPositionZ, ref height);

            float height2 = 0;
            AStarPathFinder.GridMap.Instance.DetectGround(_mMovePositionX, _mMovePositionZ, ref height2);
            
            // Red marks the target point and blue marks the move destination, each drawn as a unit
            // cube.
            Gizmos.color = Color.red;
            Gizmos.DrawCube(new Vector3(mTargetPositionX, height, mTargetPositionZ), Vector3.one);

            Gizmos.color = Color.blue;
            Gizmos.DrawCube(new Vector3(_mMovePositionX, height2, _mMovePositionZ), Vector3.one);
        }
    }
}
