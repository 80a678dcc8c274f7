/*
 * Client-side game creature: it keeps the creature's abnormal-condition flags, a fixed array of
 * command layers, its skill and attack bookkeeping, the buff list mirrored from the network, and
 * the visibility, culling and mount state. Callers from the network, AI and Lua go through the
 * Command* methods, which build pooled Command objects and place them in mCommandLayers through
 * RunCommand. Update then ticks every layer each frame and frees commands that report success or
 * failure. Buff changes rewrite the abnormal flags, and OnAbnormalConditionChanged uses those
 * flags to cut off moves or skills that are no longer allowed. The command array must exist
 * (InitialBehaviorTree or CreateMainActionManagerInRuntime) and the skill modules must be built
 * (InitWithNetSkillList, SetupSkillUsage or UpdateWithNetSkillList) before commands or skill
 * bookkeeping do anything. OnRecycle and OnRespawn reset this shared state so pooled instances can
 * be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using PathologicalGames;
using Common;
using VELNOZO;
using GameCore;
using GameState;
using GameState.Command;
using GameState.AI;
using GameState.Effect;
using ConfigData;
using ActorSystem;
using ActionSystem;
using AStarPathFinder;
using NetWorkUnit;
using PoolSystem;
using CustomShaders;
using EntityBuff;
using EntityModule;
using Framework;
using AdvancedInspector;
using SkillUsage = GameState.SkillControl.SkillUsage;
using SkillType = GameState.SkillControl.SkillType;

namespace GameLogic
{
    /// <summary>
    /// 生物角色逻辑类.
    /// 关于逻辑命令由命令管理器来管理，通过FSM来转换状态.
    /// Creature功能：死亡、攻击等多个功能
    /// </summary>
    public class Creature : CreatureBase, IObjectLookupItem
    {
        /// <summary>
        /// AI state component that the AI wrappers below delegate to. They only touch it when
        /// mHasAIState is true, except NotiyLuaAI, HasAIModuleRunning and OnDrawGizmosSelected,
        /// which read it directly.
        /// </summary>
        protected GameState.AI.AIStateManagerBehavior mAIState;

        /// <summary>
        /// Guards every delegation to mAIState. While it is false, PauseAI, StopAI, ResumeAI and
        /// the prefer-target setters do nothing, and StartAI first calls InitAIState. UpdateBuffer
        /// also uses this flag to choose between the full buff-to-condition mapping and the reduced
        /// path.
        /// </summary>
        protected bool mHasAIState;
       
        /// <summary>
        /// Cap used by GetRuntimeActionManager. The test there is Count &lt;= 3, so a new manager
        /// is still added when three exist, and the list can reach four managers before the oldest
        /// running one starts being reused.
        /// </summary>
        private const int MaxRuntimeActionManagerCount = 3;

        /// <summary>
        /// Event codes passed as the first argument to Lua method slot 2: add is 1, update is 0,
        /// remove is -1 and clear-all is -255. The Lua side tells the four buff notifications apart
        /// only by this value.
        /// </summary>
        private const int BUFF_EVT_LUA_ADD = 1;
        private const int BUFF_EVT_LUA_UPDATE = 0;
        private const int BUFF_EVT_LUA_REMOVE = -1;
        private const int BUFF_EVT_LUA_CLEAR = -255;

        /// <summary>
        /// Cleared to zero in OnRecycle so a pooled instance does not carry hit-reaction timing
        /// over to its next life.
        /// </summary>
        protected float mHitReactTimestamp;

        /// <summary>
        /// Time.time of the last moment IsEnableCollideEffect returned true; that getter both reads
        /// and updates it.
        /// </summary>
        protected float mLastEnableCollideEffect;

        [InspectAttribute]
        [GroupAttribute("AI")]
        protected EntityModule.AIModule mAIModule;

        [HideInInspector]
        public bool mDamageTaken;

        [GroupAttribute("技能"), DescriptorAttribute(Name = "技能碰撞器")]
        public ActorEasyCollider2D mEasyCollider;

        /// <summary>
        /// Weak pointer to the current target. Awake, OnRecycle and SetCurrentTargetPtr set it to
        /// CreaturePtr.emptyptr rather than null when there is no target.
        /// </summary>
        protected CreaturePtr _mCurrentTarget;

        /// <summary>
        /// Main ActionManager component. It is added on demand by InitialBehaviorTree or
        /// CreateMainActionManagerInRuntime, and SetupActionManager assumes it already exists.
        /// </summary>
        protected ActionManager mMainActionManager;

        /// <summary>
        /// Pooled record of the last skill that hit this creature. It is created once and then
        /// overwritten in place, and it is returned to its pool in OnDestroy.
        /// </summary>
        protected Framework.SkillRecord mLastSkillUseOnMe;

        protected StateEffectManager mStateEffect;

        /// <summary>
        /// Weak pointer to this creature that other creatures store as their target. It is created
        /// in Awake, recreated in OnRespawn and cleaned in OnDestroy.
        /// </summary>
        protected CreaturePtr _mWeakPtr;

        /// <summary>
        /// Non-null while a delayed fade-out cull is pending. The IsCulled setter refuses changes
        /// while it is set, and SetCull refuses them unless blockByLastCull is false.
        /// </summary>
        private Coroutine m_cullCoroutine;

        protected bool mIsCulled;

        protected long mStealthEffectBufferHandle;

        protected bool mIsStealthEffectActive;

        protected EntityModule.HaloModule mHaloModule;

        protected EntityModule.RuneModule mRuneModule;

        protected EntityModule.VisiblityModule mVisiblityModule;

        /// <summary>
        /// One flag per eAbnormalConditions value, sized by eMax. CanWalk, CanUseSkill, CanMount,
        /// IsSkillUsable and IsAnimatorLogicallyBusy all read it. It is written only through
        /// SetAbnormalCondition and wiped in OnRecycle.
        /// </summary>
        [InspectAttribute]
        [GroupAttribute("网络数据"), DescriptorAttribute(Name = "异常状态")]
        protected bool[] mAbnormalConditions = new bool[(int)eAbnormalConditions.eMax];

        /// <summary>
        /// Added to both the billboard and the floating-text positions, whether those come from an
        /// attachment node or from the bounding-box top.
        /// </summary>
        protected Vector3 mBillBoardOffset = Vector3.zero;

        /// <summary>
        /// Id of the last skill used, with -1 meaning none. LastSkillIsAttack treats any value
        /// &lt;= 0 as no skill.
        /// </summary>
        internal int LastUsedSkillID = -1;

        [GroupAttribute("debug")]
        public float BodySpeedWeight = 100f;

        protected float mFlowStateTime = -1f;

        /// <summary>
        /// Drawn as a yellow gizmo cube when it is not the zero vector. Zero is the "not set"
        /// value.
        /// </summary>
        private Vector3 LastResetPosition = Vector3.zero;

        /// <summary>
        /// Behavior id DoNormalCommandDead passes to DeadCommand for a normal death.
        /// mDisappearBehavior below is used instead when the disappear flag is set.
        /// </summary>
        protected int mDeadBehavior = 1;

        protected int mDisappearBehavior = 20;

        protected int LockAttackPortIndex = -1;

        /// <summary>
        /// Registry of lazily created entity modules (state effects, halo, rune, visibility). Each
        /// getter adds its module once, so OnRecycle and EntityModulesRecycle can reach every
        /// module that was ever created.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        [InspectAttribute]
        [GroupAttribute("Modules", 0)]
        public List<IEntityModule> mEntityModules = new List<IEntityModule>();

        protected StealthShowType mStealthShowType = StealthShowType.eOther;

        /// <summary>
        /// 是否主动发普通跳跃.
        /// </summary>
        public bool IsSendJumpActively
        {
            set;
            get;
        }

        /// <summary>
        /// Throttle with a side effect: a true result stamps the current time, so at most one
        /// caller per interval sees true. With an interval of 0.2, calls at t=1.0, 1.1 and 1.25
        /// return true, false and true.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool IsEnableCollideEffect
        {
            get
            {
                var delta = Time.time - mLastEnableCollideEffect;
                var interval = Framework.PerformanceInterface.SkillEffects_CollideEffect_Interval;

                if (delta > interval)
                {
                    mLastEnableCollideEffect = Time.time;
                    return true;
                }
                return false;
            }
        }
		
		/// <summary>
		/// Skill bookkeeping. It stays null until SetupSkillUsage, InitWithNetSkillList or
		/// UpdateWithNetSkillList creates it. Some members check for null, while FindUsableSkill,
		/// IsInCastRange, OnSkillUse_START and FindUsableSkillInOrder assume it exists.
		/// </summary>
		[InspectAttribute]
		[GroupAttribute("技能")]
		internal EntityModule.SkillModule mSkillModule;

		/// <summary>
		/// Normal-attack list and combo state. It is created by InitNormalAttack,
		/// InitWithNetSkillList or UpdateWithNetSkillList. OnSkillUse_START, RemoveSkillUsage and
		/// LastSkillIsAttack use it without a null check.
		/// </summary>
		[InspectAttribute]
		[GroupAttribute("技能")]
		internal EntityModule.AttackModule mAttackModule;

        /// <summary>
        /// 当前可用技能.(由AI态修改，在command开始之初，会置空)
        /// </summary>
        public SkillUsage UsableSkill
        {
            // Returns null rather than throwing when no skill module exists yet. RunUsableSkill
            // depends on this to treat "no module" as "nothing to cast".
            get
            {
                if (mSkillModule == null)
                {
                    return null;
                }

                return mSkillModule.UsableSkill;
            }
        }

        /// <summary>
        /// AI状态机.
        /// </summary>
        public AIStateManagerBehavior AIState
        {
            get { return mAIState; }
        }

        /// <summary>
        /// Reads mAIModule directly, so it requires the AI module to be assigned first.
        /// </summary>
        public PetAIParams GetAIConfig()
        {
            return mAIModule.mAIConfig;
        }

        /// <summary>
        /// Reading reports false when there is no shadow node, and writing is ignored in that case.
        /// CommandDead hides the shadow and CommandRelive shows it again.
        /// </summary>
        public bool IsShadowNodeVisible
        {
            get
            {
                return mShadowNode != null && mShadowNode.gameObject.activeSelf;
            }
            set
            {
                if (mShadowNode != null)
                {
                    mShadowNode.gameObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// 能否击飞.
        /// </summary>
        public override bool IsKickable
        {
            // The setter goes through SetAbnormalCondition with events on, so OnAbnormalEvent
            // fires only when the value actually changes. OnStateChange drives this flag from the
            // entity state bits.
            get { return mAbnormalConditions[(int)eAbnormalConditions.eKickable]; }
            set { SetAbnormalCondition(eAbnormalConditions.eKickable, value, true); }
        }

        /// <summary>
        /// 隐身
        /// </summary>
        public bool IsStealth
        {
            // The stealth flag also blocks culling changes. IsCulled and SetCull both return early
            // while it is set.
            get { return mAbnormalConditions[(int)eAbnormalConditions.eStealth]; }
            set { SetAbnormalCondition(eAbnormalConditions.eStealth, value, true); }
        }

        /// <summary>
        /// 一定时间内移动缓慢.
        /// </summary>
        public override bool IsRestats
        {
            get { return mAbnormalConditions[(int)eAbnormalConditions.eRestats]; }
            set { SetAbnormalCondition(eAbnormalConditions.eRestats, value, true); }
        }

        /// <summary>
        /// 是否能行走.
        /// </summary>
        /// <value><c>true</c> if this instance can walk; otherwise, <c>false</c>.</value>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public bool CanWalk
        {
            // Any one of these six flags, or death, stops walking. Silence is not in the list, and
            // neither is on-train for CanMount. CommandWalk, IsSkillUsable (for skills with
            // moveDis) and OnAbnormalConditionChanged all use this result.
            get
            {
                return !IsDead
                    && !mAbnormalConditions[(int)eAbnormalConditions.eForbidMove]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eDizzy]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eRestats]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eTeleported]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eFear]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eOnTrain];
            }
        }

        /// <summary>
        /// True exactly when the move layer holds a command. It has the same meaning as
        /// IsRunningMoveCommand.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public bool IsWalking
        {
            get
            {
                return RunningMoveCommand != null;
            }
        }

        /// <summary>
        /// Dizzy, forbid-move and silence are not checked here. IsSkillUsable handles them per
        /// skill against the skill's specialBuffCond mask.
        /// </summary>
        public bool CanUseSkill
        {
            get
            {
                return !IsDead
                    && !mAbnormalConditions[(int)eAbnormalConditions.eRestats]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eTeleported]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eFear];
            }
        }

        public bool IsFrozenMotion
        {
            get
            {
                // Set only by the ice-block buff effect. A change of this flag is what makes
                // UpdateBufferWithAI pause or resume the animator.
                return mAbnormalConditions[(int)eAbnormalConditions.eFrozenMotion] == true;
            }
        }

        public bool IsTeleporting
        {
            get
            {
                return mAbnormalConditions[(int)eAbnormalConditions.eTeleported];
            }
        }

        /// <summary>
        /// Returns 0 when there is no target. SetCurrentTarget(long) treats 0 as "clear target", so
        /// the two round-trip.
        /// </summary>
        [HideInInspector]
        public override long CurrentTargetHandle
        {
            get
            {
                if (CurrentTarget != null)
                {
                    return CurrentTarget.Handle;
                }
                return 0;
            }
        }

        /// <summary>
        /// The null test goes through the virtual CurrentTargetPtr, but the value is read from the
        /// field. An override of CurrentTargetPtr therefore changes only the test, not the returned
        /// creature.
        /// </summary>
        public Creature CurrentTarget
        {
            get
            {
                if (CurrentTargetPtr != null)
                {
                    return _mCurrentTarget.Object;
                }
                return null;
            }
        }

        public virtual CreaturePtr CurrentTargetPtr
        {
            get
            {
                return _mCurrentTarget;
            }
        }

        /// <summary>
        /// A handle that is 0 or not found in EntityManager clears the target rather than keeping
        /// the old one.
        /// </summary>
        public override void SetCurrentTarget(long handle, bool postMessage = true)
        {
            if (handle == 0)
            {
                SetCurrentTarget(null as Creature, postMessage);
            }
            else
            {
                Creature value = null;
                if (EntityManager.Instance.FindEntity(handle, out value))
                {
                    SetCurrentTarget(value, postMessage);
                }
                else
                {
                    SetCurrentTarget(null as Creature, postMessage);
                }
            }
        }

        /// <summary>
        /// A null creature maps to CreaturePtr.emptyptr; otherwise the target's shared weak pointer
        /// is stored, not a new one.
        /// </summary>
        public void SetCurrentTarget(Creature value, bool postMessage = true)
        {
            if (value == null)
            {
                SetCurrentTargetPtr(CreaturePtr.emptyptr, postMessage);
            }
            else
            {
                SetCurrentTargetPtr(value.ThisWeakPtr, postMessage);
            }
        }

        /// <summary>
        /// An invalid pointer is normalised to emptyptr, so the field never holds a stale invalid
        /// pointer. postMessage is not read in this implementation.
        /// </summary>
        public virtual void SetCurrentTargetPtr(CreaturePtr value, bool postMessage = true)
        {
            if (value.IsVaild == false)
            {
                _mCurrentTarget = CreaturePtr.emptyptr;
                return ;
            }

            if ( !object.ReferenceEquals(_mCurrentTarget,value) )
            {
                _mCurrentTarget = value;
            }
        }

        /// <summary>
        /// Runs at most once per instance because _mHasHUD is set before the HUD is linked.
        /// Condition icons are refreshed right after linking.
        /// </summary>
        protected override void CreateHUD()
        {
            if (!_mHasHUD)
            {
                _mHasHUD = true;
                _mHudHP = HUDCanvas.LinkActor(this, mHUDPrefabIndex);

                HUDCanvasConditionConfig.Instance.RefreshHUDCondition(this);
            }
        }

        #region Unity Code

        /// <summary>
        /// Registers with the static lookup before base.Awake, then sets up the target and weak
        /// pointers. Any code that reads _mCurrentTarget or ThisWeakPtr depends on Awake having
        /// run.
        /// </summary>
        protected override void Awake()
        {
            sLookup.OnAwake(this);

            base.Awake();

            _mCurrentTarget =  CreaturePtr.emptyptr;
            _mWeakPtr = new CreaturePtr(this);
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        protected virtual void Update()
        {
            // State effects are ticked before commands each frame. Commands are ticked only once
            // the command-layer array exists.
            if (mStateEffect != null)
            {
                mStateEffect.OnUpdate();
            }

            //每帧更新命令.
            if (mCommandLayers != null)
            {
                OnCommandUpdate();
            }
        }

        /// <summary>
        /// Unregisters from the lookup, shuts down AI, returns the pooled skill record, kills the
        /// punch tween and cleans the weak pointer before base.OnDestroy. Creatures still holding
        /// this pointer can then see that it is no longer valid.
        /// </summary>
        protected override void OnDestroy()
        {
            sLookup.OnDestroy(this);

            if (mAIState)
            {
                mAIState.FiniAI();
            }

            if (mLastSkillUseOnMe != null)
            {
                Common.PoolAbleObject<Framework.SkillRecord>.Recycle(mLastSkillUseOnMe);
            }

            if (RootLocalMoveTweener != null)
                RootLocalMoveTweener.Kill(false);

            if (_mWeakPtr != null)
            {
                _mWeakPtr.Clean();
            }

            this.StopAllCoroutines();

            base.OnDestroy();
        }
        #endregion

        /// <summary>
        /// Tool function．Called by EntityCreateEvent.
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="type"></param>
        public void OnCreate(long handle, int type)
        {
            // The handle's string form is cached here, so StringHandle stays in step only if
            // handles are assigned through this method.
            mHandle = handle;
            StringHandle = handle.ToString();
            mObjectType = type;
        }

        /// <summary>
        /// 返回当前所处的AI状态名
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public string CurrentAIState
        {
            // Returns null when there is no AI, when the AI component is disabled or when no
            // manager is current. Callers should treat null as "not running".
            get
            {
                if (!mHasAIState || !mAIState.enabled)
                {
                    return null;
                }

                if (mAIState.CurrentAIManager == null)
                {
                    return null;
                }

                return mAIState.CurrentAIManager.CurrentStateName;
            }
        }

        /// <summary>
        /// 逐一暂停AI模块.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void PauseAI()
        {
            // No-op without AI state. mAIState decides what pausing means.
            if (mHasAIState)
            {
                mAIState.PauseAI();
            }
        }

        /// <summary>
        /// 逐一关闭AI模块.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void StopAI()
        {
            // Stops AI without notifying Lua. LuaStopAI is the variant that raises eEvent_AIStop.
            if (mHasAIState)
            {
                mAIState.StopAI();
            }
        }

        /// <summary>
        /// 逐一关闭AI模块.
        /// </summary>
        public void LuaStopAI(eAIStopReason reason)
        {
            // The manager index is read before StopAI so the event carries the manager that was
            // running. When AI is already disabled the event is still sent, with index -1.
            if (mHasAIState)
            {
                if (mAIState.enabled)
                {
                    var curInd = this.mAIState.CurrentAIManagerIndex;
                    mAIState.StopAI();
                    this.OnEntityEvent((int)Creature.eEvent.eEvent_AIStop, (int)reason, curInd);
                }
                else
                {
                    //这里不调用， 进行歪曲， 因为lua部分依赖于Index有效
                    this.OnEntityEvent((int)Creature.eEvent.eEvent_AIStop, (int)reason, -1);
                }

                
            }
        }

        /// <summary>
        /// 不停止AI, 直接通知Lua当前AI已停止.
        /// </summary>
        public void NotiyLuaAI(eAIStopReason reason)
        {
            // Sends the stop event with the current manager index but leaves AI running. It does
            // not test mHasAIState, so mAIState must exist.
            var curInd = this.mAIState.CurrentAIManagerIndex;
            this.OnEntityEvent((int)Creature.eEvent.eEvent_AIStop, (int)reason, curInd);
        }

        /// <summary>
        /// 逐一关闭AI模块.
        /// </summary>
        public void LuaStopAI(eAIStopReason reason, int machineindex)
        {
            // Unlike the single-argument overload, this sends nothing when AI is disabled. When it
            // does send, it uses the caller's machine index instead of the current one.
            if (mHasAIState)
            {
                if (mAIState.enabled == true)
                {
                    if (mAIState.enabled == true)
                    {
                        mAIState.StopAI();
                        this.OnEntityEvent((int)Creature.eEvent.eEvent_AIStop, (int)reason, machineindex);
                    }
                }
            }
        }

        /// <summary>
        /// 继续AI.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void ResumeAI()
        {
            // Counterpart of PauseAI; it does nothing when there is no AI state.
            if (mHasAIState)
            {
                mAIState.ResumeAI();
            }
        }

        /// <summary>
        /// 开始AI.
        /// </summary>
        /// <returns><c>true</c>, if AI was started, <c>false</c> otherwise.</returns>
        /// <param name="name">State.</param>
        /// <param name="index"></param>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual bool StartAI(string name, int index = -1)
        {
            // Lazily initialises AI. A null or empty state name becomes "idle", and a non-negative
            // index first switches the active manager. The result is whatever mAIState.StartAI
            // reports.
            if (!mHasAIState)
            {
                this.InitAIState();
            }

            if (string.IsNullOrEmpty(name))
            {
                name = "idle";
            }

            if (index >= 0)
            {
                mAIState.ChangeManager(index, true);
            }

            return mAIState.StartAI(name);
        }

        /// <summary>
        /// 开始AI.携带附加参数.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual bool StartAI_WithParam(string name, int index, params object[] args)
        {
            // Same defaults as StartAI, but extra arguments are forwarded to the first state.
            if (!mHasAIState)
            {
                this.InitAIState();
            }

            if (string.IsNullOrEmpty(name))
            {
                name = "idle";
            }

            if (index >= 0)
            {
                mAIState.ChangeManager(index, true);
            }

            return mAIState.StartAI(name, args);
        }

        /// <summary>
        /// Silently ignored when there is no AI state, so options set before AI exists are lost.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual void SetAIOption(int index, int key, int value)
        {
            if (!mHasAIState)
            {
                return;
            }

            mAIState.SetAIOption(index, key, value);
        }

        /// <summary>
        /// 设置首选对象
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ids"></param>
        [LuaInterface.NoToLuaAttribute]
        public void SetAIPreferedTargetID(int type, int[] ids)
        {
            // The type argument is not used. The ids go straight to the AI state, as in
            // SetPreferedTargetID.
            if (mHasAIState == true)
            {
                mAIState.SetPreferedTargetID(ids);
            }
        }

        public void SetPreferedTargetID(int[] ids)
        {
            if (mHasAIState == true)
            {
                mAIState.SetPreferedTargetID(ids);
            }
        }

        /// <summary>
        /// Without AI state the request is dropped.
        /// </summary>
        public void SetSeekOnlyPreferedTarget(bool value)
        {
            if (mHasAIState == true)
            {
                mAIState.SetSeekOnlyPreferedTarget(value);
            }
        }

        /// <summary>
        /// After the base class swaps the body, the capsule collider is rebuilt for the new body
        /// id.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public override void ChangeBody(int bodyID)
        {
            base.ChangeBody(bodyID);
            SetupCharacterController(bodyID);
        }
        /// <summary>
        /// Parts listed as invisible outfits are skipped entirely, so a hidden part is not loaded
        /// until SetOutfitInVisible drops it from the list.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public override void ChangeBodyPart(ActorSystem.eBodyParts part, int partID)
        {
            if (IsOutfitVisible((int)part) == false)
            {
                return;
            }

            base.ChangeBodyPart(part, partID);
        }
        /// <summary>
        /// Kept as an override so it can carry the bridge attribute; it only forwards to the base
        /// class.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public override void RemoveBodyPart(ActorSystem.eBodyParts part)
        {
            base.RemoveBodyPart(part);
        }

        /// <summary>
        /// Handle Accessory Changing. （change skeleton but not change body）
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="changeSkeleton"></param>
        [LuaInterface.NoToLuaAttribute]
        public virtual void OnBodyPartChanged(AttachmentSlot slot, bool changeSkeleton)
        {
            // A change to the main body slot re-applies the shader. When the skeleton changed, the
            // animator is chosen in this order: keep the current animation if it is in the restore
            // list, else use mDefaultAnimationID when it is positive, else Run while a move
            // command runs, else Idle. For example, with no default animation and a walk in
            // progress, Run is chosen. The billboard and floating-text nodes are then looked up
            // again on the new skeleton, and buff effects are replayed without re-deriving
            // conditions.
            if (slot.attachmentBehavior.IsRenderBody == eRenderBody.eBody)
            {
                visiblityModule.ReplaceShader();
            }

            if (changeSkeleton) //装备变换有骨骼更替
            {
                List<int> restoreAni = EntityManager.Instance.RestoreAnimationWhenChangeBody;

                // use previous animation
                if (restoreAni.Contains(m_actor.ModelAniamtionID))
                {
                    m_actor.SetAnimator(m_actor.ModelAniamtionID, false);
                } // 使用专用动作
                else if(mDefaultAnimationID>0)
                {
                    m_actor.SetAnimator(mDefaultAnimationID, false);
                }
                else if (RunningMoveCommand != null)
                {
                    m_actor.SetAnimator((int)eAnimatorEnum.Run, false);
                }
                else
                {
                    m_actor.SetAnimator((int)eAnimatorEnum.Idle, false);
                } 

                //绑定点也变了.
                mBillBoardNode = m_actor.GetAttachmentPoint(EntityDefines.HP_TAG_BILLBOARD, false);
                mFloatingTextNode = m_actor.GetAttachmentPoint(EntityDefines.HP_FLOATING_TEXT, false);

            }

            // 更新显示effect
            RevisitBuffer_Impl(true);
        }

        /// <summary>
        /// Only body-slot changes matter here: the shader is re-applied and state effect 1001 is
        /// restarted on the new renderers.
        /// </summary>
        public virtual void OnAttachmentChanged(AttachmentSlot slot, bool changeSkeleton)
        {
            if (slot.attachmentBehavior.IsRenderBody == eRenderBody.eBody)
            {
                visiblityModule.ReplaceShader();

                stateEffect.RestartEffect(1001, false);
            }
        }
        
        /// <summary>
        /// Idempotent: it adds the 2D collider component only once and returns the same instance
        /// afterwards.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public ActorEasyCollider2D InitActorEasyCollider2D()
        {
            if (mEasyCollider == null)
            {
                // 在doinit的时候调用的话, 如果AI在同一个frame内执行SKILL之类的动作，会导致mEasyCollider的CAST 错过碰撞
                // 造成碰撞框无法销毁
                mEasyCollider = base.gameObject.AddComponent<ActorEasyCollider2D>();
            }

            return mEasyCollider;
        }

        /// <summary>
        /// Empty hook. StartAI and StartAI_WithParam call it when mHasAIState is false, so anything
        /// that should create AI state belongs in an override.
        /// </summary>
        protected virtual void InitAIState()
        {

        }

        /// <summary>
        /// Sends the current position as both source and target with the stop flag set. The server
        /// receives a zero-length move meaning "stopped here".
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void SendStopMoveToServer()
        {
            GridMap gridMap = GridMap.Instance;
            Vector3 currentPos = ThisTransform.position;

            SendMoveToServer(currentPos, currentPos, true);
        }

        /// <summary>
        /// Thin wrapper so Lua-visible and C# callers share EntityUtils' message format.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void SendMoveToServer(Vector3 src, Vector3 target, bool stopMove)
        {
            EntityUtils.SendMoveToServer(this, src, target, stopMove);
        }

        /// <summary>
        /// 初始化CharacterController.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public virtual CapsuleCollider InitCharacterController()
        {
            // The collider is added once, but its centre is reset to one unit up on every call,
            // overwriting any earlier centre.
            if (_mCharacterController == null)
            {
                _mCharacterController = gameObject.AddComponent<CapsuleCollider>();
            }

            _mCharacterController.center = new Vector3(0, 1, 0);

            return _mCharacterController;
        }

        /// <summary>
        /// Leaves the AI team before despawning so team queries stop seeing this creature. The pool
        /// release can be delayed by the given seconds.
        /// </summary>
        protected override void DespawnSelf(float delay = 0f)
        {
            GameState.AI.AITeam.UnRegister(TeamID, this);
            DODespawnSelf(delay);
            EntityPool.FreeEntity(this, delay);
        }

        /// <summary>
        /// Same team cleanup as DespawnSelf, but the object is deleted now instead of being
        /// returned to the pool.
        /// </summary>
        protected override void DespawnSelfImmediate()
        {
            GameState.AI.AITeam.UnRegister(TeamID, this);
            DODespawnSelfImmediate();
            DeleteSelf();
        }

        /// <summary>
        /// 获取被击中中心点
        /// </summary>
        /// <returns></returns>
        public override Vector3 GetHitMassCenter()
        {
            // World-space hit point: the transform position plus the local offset returned by
            // GetLocalHitMassCenter.
            return ThisTransform.position + mHitMassCenter;
        }

        /// <summary>
        /// 获取被击中点的本地坐标
        /// </summary>
        /// <returns></returns>
        public Vector3 GetLocalHitMassCenter()
        {
            return mHitMassCenter;
        }

        #region Skill Use Logic
        //submethod on Init 
        [LuaInterface.NoToLuaAttribute]
        public SkillUsage SetupSkillUsage(int SkillID, int skillLevel, int cdtime, bool usable, SkillSlotType slotType = SkillSlotType.eAttack)
        {
            // Creates the skill module if needed, then finds or creates the usage entry. A skill
            // missing from config returns null even if an entry exists. New entries take their
            // slot type and AI priority from here, but existing entries keep theirs. The cooldown
            // changes only when skillLevel > 0: cdtime 0 uses the config table at index level-1
            // (level 3 reads index 2), otherwise cdtime goes through the millisecond conversion.
            // Level is stored as a byte, so values above 255 wrap. The harmful or helpful type
            // follows the config.
            if (mSkillModule == null)
            {
                mSkillModule = new EntityModule.SkillModule();
            }

            Dictionary<int, SkillUsage> Dict = mSkillModule.SkillUseInfo;
            SkillUsage skillUsage = null;
            Dict.TryGetValue(SkillID, out skillUsage);
            
            skillconfig skill = SkillModel.Instance().GetSkill(SkillID, true);

            if (skill == null)
            {
                return null;
            }

            if (skillUsage == null)
            {
                skillUsage = SkillControl.CreateSkillUsage(skill, null);
                Dict.Add(SkillID, skillUsage);
                skillUsage.slotType = slotType;
                skillUsage.priority = skill.AIPriority;
            }

            if (skillLevel > 0)
            {
                if (cdtime == 0)
                {
                    skillUsage.CDTime = skill.GetCDTimeWithLatency(skillLevel - 1);
                }
                else
                {
                    skillUsage.CDTime = skillconfig.GetCDTimeMSECWithLatency(cdtime);
                }
            }

            skillUsage.Level = (byte)skillLevel;
            skillUsage.enabled = usable;

            if (skill.IsHarmSkill)
            {
                skillUsage.type = SkillType.eHarmful;
            }
            else
            {
                skillUsage.type = SkillType.eHelpful;
            }

            return skillUsage;
        }

        /// <summary>
        /// 用于移除不需要的怪物技能
        /// </summary>
        /// <param name="skillId"></param>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void RemoveSkillUsage(int skillId)
        {
            // Removing an attack-slot skill also drops it from the normal-attack list, which then
            // requires mAttackModule to exist.
            if (mSkillModule == null)
                return;
            SkillUsage skillUsage = null;
            if (mSkillModule.SkillUseInfo.TryGetValue(skillId, out skillUsage))
            {
                if (skillUsage.slotType == SkillSlotType.eAttack)
                {
                    mAttackModule.mNormalAttackIDList.Remove(skillId);
                }
                mSkillModule.SkillUseInfo.Remove(skillId);
            }
        }

        /// <summary>
        /// Replaces the whole attack module and stores the caller's list itself, so later changes
        /// to that list affect the attack sequence.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void InitNormalAttack(List<int> list)
        {
            mAttackModule = new EntityModule.AttackModule();
            mAttackModule.mNormalAttackIDList = list;
        }

        //在SkillEventManager中，当Skill Prepare阶段开始即执行
        [LuaInterface.NoToLuaAttribute]
        public void OnSkillUse_START(int ID, float time, bool withCommonCD = true)
        {
            // Runs at the start of the prepare phase. The per-skill cooldown starts unless the
            // no-CD condition is set, the common cooldown starts when requested, and the
            // normal-attack marker is updated. In ordered (combo) mode the index wraps after the
            // last entry: with an order of length 3 it goes 0, 1, 2, 0. The skill is re-checked
            // with IsSkillUsable after its own LastUseTime was just set, so a skill with a
            // cooldown may not advance the index.
            SkillUsage skillUsage = null;
            if (mSkillModule.SkillUseInfo.TryGetValue(ID, out skillUsage))
            {
                bool noCoolDown = GetAbnormalCondition((int)eAbnormalConditions.eSkillNoCD);
                if (!noCoolDown)
                {
                    skillUsage.LastUseTime = time;
                }

                if (withCommonCD)
                {
                    mSkillModule.SetLastUseTime(time);
                }

                // 检查技能是否归属为普通攻击类型
                mAttackModule.CheckAndMarkUseNormalAttack(ID);

                // 连续使用技能（技能合体模式）时推进连招序号
                if (mSkillModule.UseSkillInOrder != null && skillUsage.slotType == SkillSlotType.eSkill && IsSkillUsable(skillUsage))
                {
                    if (mSkillModule.UseSkillInOrderIndex == mSkillModule.UseSkillInOrder.Length - 1)
                    {
                        mSkillModule.UseSkillInOrderIndex = 0;
                    }
                    else
                    {
                        ++mSkillModule.UseSkillInOrderIndex;
                    }
                }

                // 技能成功使用发送的消息
                OnSkillUseSuccess(ID);
            }
        }

        //在SkillEventManager中，当Finish 或 Break发生时即执行
        [LuaInterface.NoToLuaAttribute]
        public void OnSkillUse_END(int ID, float time, bool withCommonCD)
        {
            // Only the common cooldown is touched here; the per-skill cooldown was set at START. A
            // time of exactly 0 also resets the normal-attack queue for this skill.
            // CommandServerSkill passes Time.unscaledTime.
            if (mSkillModule == null)
                return;
            SkillUsage skillUsage = null;
            if (mSkillModule.SkillUseInfo.TryGetValue(ID, out skillUsage))
            {
                if (withCommonCD)
                {
                    mSkillModule.SetLastUseTime(time);
                }

                // 技能释放 发起时接口(发起前一才会有0.0f)
                if (time == 0.0f)
                {
                    mAttackModule.CheckAndResetNormalAttackQueue(ID);
                }
            }
        }

        /// <summary>
        /// No-op before the skill module exists.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void SetCommonCDOffset(float time)
        {
            if (mSkillModule != null)
            {
                mSkillModule.SetCommonCDOffset(time);
            }
        }
        #endregion

        #region NavMeshAnent And Move.

        [LuaInterface.NoToLuaAttribute]
        public NavMeshPathEx NavMeshPathEx
        {
            get
            {
                return m_NavMeshPathEx;
            }
        }

        /// <summary>
        /// Obstacle-avoidance helper, created together with m_NavMeshPathEx by InitNavMeshAgent.
        /// Null means neither exists yet.
        /// </summary>
        protected AvoidObstacleHelper m_avoidHelper;

        protected NavMeshPathEx m_NavMeshPathEx;

        /// <summary>
        /// Both helpers are created together, keyed on m_avoidHelper. Every navigation entry point
        /// calls this first, so callers need no separate setup.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void InitNavMeshAgent()
        {
            if (m_avoidHelper == null)
            {
                m_avoidHelper = new AvoidObstacleHelper(this);
                m_NavMeshPathEx = new NavMeshPathEx();
            }
        }

        /// <summary>
        /// Creates the helpers on demand and returns the helper's result with the free position and
        /// distance along the direction.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public AvoidResult AvoidObstacleOnDirection(Vector3 direction, out Vector3 position, out float distance)
        {
            InitNavMeshAgent();

            return m_avoidHelper.AvoidObstacleOnDirection(direction, out position, out distance);
        }

        /// <summary>
        /// 寻路到Target,将路线放到m_NavMeshPath.
        /// </summary>
        /// <param name="target"></param>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public bool FindPath(Vector3 target)
        {
            // The path is written into m_NavMeshPathEx.Path and ResetPath is called afterwards so
            // the walker starts at its first corner. The return value is CalculatePath's, which
            // RunWalkCommand uses to decide whether to start walking.
            InitNavMeshAgent();
            
            var result = NavMesh.CalculatePath(ThisTransform.position,target, NavMesh.AllAreas, m_NavMeshPathEx.Path);

            m_NavMeshPathEx.ResetPath();

            return result;
        }
        #endregion

        #region BehaviorTree
        /// <summary>
        /// Setups the behaviorTree.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public ActionManager InitialBehaviorTree(int count)
        {
            // A count <= 0 returns null and leaves the layers untouched. Otherwise a new array
            // replaces mCommandLayers, dropping any previous commands without OnStop. The main
            // ActionManager is added only once.
            if (count <= 0)
            {
                return null;
            }

            mCommandLayers = new Command[count];

            if (mMainActionManager == null)
            {
                mMainActionManager = gameObject.AddComponent<ActionManager>();
            }

            return mMainActionManager;
        }

        /// <summary>
        /// 战场主控制器
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool HasBehaviorTree()
        {
            // Reports only whether the main ActionManager component exists, not whether it is
            // running.
            if (mMainActionManager == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Missing behavior config logs and returns null. Otherwise the main manager is disabled
        /// before the common setup is applied, so no stale action keeps running with the new
        /// config. MainActionManager must already exist.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public ActionManager SetupActionManager(int btype, int behaviorid)
        {
            ActionSystemConfig asConfig = ActionSystemConfig.Instance();

            common_behavior_config commonConfig = asConfig.commonBehaviorConfig.Get(behaviorid);

            if (commonConfig == null)
            {
                UnityEngine.Debug.LogErrorFormat("unable to load behavoir {0} {1}", btype, behaviorid);
                return null;
            }

            ActionManager manager = MainActionManager;
            manager.DisableAction(false);

            ActionSystemConfig.SetupCommon(manager, commonConfig);

            return manager;
        }

        /// <summary>
        /// 使用Behavior Tree实施表演.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool DoBehavior(int btype, int behaviorid)
        {
            // Returns true whenever it returns. A missing config makes SetupActionManager return
            // null, and EnableAction is then called on that null.
            ActionManager manager = SetupActionManager(btype, behaviorid);
            manager.EnableAction();
            return true;
        }
        #endregion

        #region Commands

        #region Default
        /// <summary>
        /// Pool of extra ActionManager components handed out by GetRuntimeActionManager. It is
        /// created on first request and disabled as a group by DisableRuntimeActionManager.
        /// </summary>
        protected List<ActionManager> mRuntimeActionManager;

        #endregion
        /// <summary>
        /// One slot per command layer, indexed by eCommandLayer (main and move). While it is null,
        /// every Run, Stop and Update call on commands does nothing.
        /// </summary>
        protected Command[] mCommandLayers;

        public ActionManager MainActionManager
        {
            get { return mMainActionManager; }
        }

        /// <summary>
        /// Returns the main-layer command even when it has finished its active part.
        /// RunningMainCommand filters those out.
        /// </summary>
        public Command CurrentMainCommand
        {
            get
            {
                if (mCommandLayers == null)
                {
                    return null;
                }

                return mCommandLayers[(int) eCommandLayer.eMain];
            }
        }

        /// <summary>
        /// Null when nothing is running or the running main command is not a skill command.
        /// </summary>
        public CastSkillBase RunningSkillCommand
        {
            get
            {
                return RunningMainCommand as CastSkillBase;
            }
        }

        /// <summary>
        /// 返回正在执行的主命令.
        /// </summary>
        /// <value>The main command.</value>
        public override Command RunningMainCommand
        {
            // A command that reports IsReadyForNextCommand counts as not running. Walks, hit
            // reactions and override checks can therefore start while a skill is only in its
            // recovery phase.
            get
            {
                Command cmd = CurrentMainCommand;

                if (cmd == null)
                {
                    return null;
                }

                if (cmd.IsReadyForNextCommand)
                {
                    return null;
                }

                return cmd;
            }
        }

        /// <summary>
        /// Requires at least two layers. Unlike RunningMainCommand it returns the slot as is,
        /// without the ready-for-next filter.
        /// </summary>
        public Command RunningMoveCommand
        {
            get
            {
                if (mCommandLayers == null || mCommandLayers.Length <= 1)
                {
                    return null;
                }

                return mCommandLayers[(int) eCommandLayer.eMove];
            }
        }

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public bool IsRunningMainCommand
        {
            get
            {
                return RunningMainCommand != null;
            }
        }

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public bool IsRunningMoveCommand
        {
            get
            {
                return RunningMoveCommand != null;
            }
        }

        /// <summary>
        /// -1 means no main command is running; otherwise the command type is cast to int for Lua.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public int RunningMainCommandType
        {
            get
            {
                if (RunningMainCommand == null)
                {
                    return -1;
                }

                return (int) RunningMainCommand.CommandType;
            }
        }
        #endregion


        #region IPosition Impl.

        /// <summary>
        /// 获取身体transform
        /// </summary>
        /// <value></value>
        public override Transform BodyTransform
        {
            // Falls back to the creature's own transform when no actor model is attached.
            get
            {
                if (!m_hasActor)
                {
                    return ThisTransform;
                }

                return m_actor.GetBodyTransform();
            }
        }

        /// <summary>
        /// 返回骨骼绑定点的Transform,这个Transform缩放变换不受主骨骼影响.
        /// </summary>
        public override Transform ModelRoot
        {
            // Same fallback as BodyTransform when no actor is attached.
            get
            {
                if (!m_hasActor)
                {
                    return ThisTransform;
                }
                return m_actor.GetModelRoot();
            }
        }

        /// <summary>
        /// 获取模型头顶上
        /// </summary>
        /// <value>The bill board position.</value>
        public override Vector3 BillBoardPosition
        {
            // Uses the billboard attachment when present, else the top of the collider bounds. The
            // offset is added in both cases.
            get
            {
                if (mBillBoardNode == null)
                {
                    return GetBoundTop() + mBillBoardOffset;
                }
                return mBillBoardNode.position + mBillBoardOffset;
            }
        }

        /// <summary>
        /// 获取飘字位置
        /// </summary>
        /// <value>The bill board position.</value>
        public override Vector3 FloatingTextPosition
        {
            // Without a floating-text node it reuses BillBoardPosition, which already includes the
            // offset.
            get
            {
                if (mFloatingTextNode == null)
                {
                    return BillBoardPosition;
                }

                return mFloatingTextNode.position + mBillBoardOffset;
            }
        }
        #endregion

        #region Attr

        /// <summary>
        /// The record counts as current only when its skill id is non-zero and it is at most one
        /// second old. A hit recorded at t=10.0 is visible until t=11.0 and reads as null after
        /// that.
        /// </summary>
        [GroupAttribute("技能"), DescriptorAttribute(Name = "上一个在我身上使用的技能")]
        [InspectAttribute]
        [LuaInterface.NoToLuaAttribute]
        public SkillRecord LastSkillUseOnMe
        {
            get
            {
                if (mLastSkillUseOnMe != null)
                {
                    if (mLastSkillUseOnMe.skillID == 0)
                    {
                        return null;
                    }

                    if (Time.time - mLastSkillUseOnMe.timestamp > 1.0f)
                    {
                        return null;
                    }

                    return mLastSkillUseOnMe;
                }


                return null;
            }
        }

        //funcCall OnSkillRelease
        public void SetLastSkillUseOnMe(long h, int sid, int aid, float _x, float _z)
        {
            // Reuses the pooled record after the first hit instead of allocating a new one per
            // hit.
            if (mLastSkillUseOnMe == null)
            {
                mLastSkillUseOnMe = SkillRecord.Create(h, sid, aid, _x, _z);
            }
            else
            {
                mLastSkillUseOnMe.Set(h, sid, aid, _x, _z);
            }
        }

        /// <summary>
        /// Base values are zero. Subclasses with real stats override these, and CommonCD and
        /// IsSkillUsable read them.
        /// </summary>
        [HideInInspector]
        public virtual float AttackSpeed
        {
            get { return 0.0f; }
        }

        public virtual ulong HP
        {
            get { return 0; }
        }

        public virtual ulong MAXHP
        {
            get { return 0; }
        }

        public virtual uint MP
        {
            get { return 0; }
        }

        /// <summary>
        /// Division is done in double before narrowing, so large ulong HP values keep their
        /// precision.
        /// </summary>
        public virtual float HPRatio
        {
            get { return (float) ((double) HP/(double) MAXHP); }
        }

        public virtual int BodyID
        {
            get { return 0; }
        }

        protected long mLockTarget;

        protected float mAverageAffectRange;

        /// <summary>
        /// True from CommandDead until OnCommandDeadComplete, and cleared in OnRecycle.
        /// </summary>
        protected bool mIsDeadCommandRunning;

        protected float mDespawnTime;

        /// <summary>
        /// Current ground warning shape. The ShowAlarm* methods replace it, and HideAlarm puts it
        /// to sleep and clears the reference.
        /// </summary>
        protected GameEffects.EffectObjectBase mAlarmRegion;

        protected bool mSupportCameraAction;

        public bool SupportCameraAction
        {
            get { return mSupportCameraAction; } 
            set { mSupportCameraAction = value;}
        }

        /// <summary>
        /// TweenPunch does nothing while this is false.
        /// </summary>
        protected bool mSupportTweenPunch;

        /// <summary>
        /// Active punch tween. It is killed before a new punch starts, nulled when the tween
        /// completes and killed in OnDestroy.
        /// </summary>
        protected Tweener RootLocalMoveTweener;

        /// <summary>
        /// With no skill module this reports true, so a creature without skills always looks
        /// blocked by the common cooldown.
        /// </summary>
        public virtual bool IsInCommonCD()
        {
            if(mSkillModule == null)
                return true;
            return mSkillModule.IsInCommonCD(CommonCD);
        }

        /// <summary>
        /// Attack speed plus 0.01 seconds. An attack speed of 1.2 gives 1.21, and the base class
        /// value of 0 gives 0.01.
        /// </summary>
        public float CommonCD
        {
            get { return AttackSpeed + 0.01f; }
        }

        public virtual void SetCastBar(float timeout)
        {
        }

        #endregion

        #region Command Impl.

        /// <summary>
        /// The old command on the target layer is stopped first, with the new command passed as the
        /// one that stopped it. The new command is stored and then woken. The layer number is read
        /// from the command, so each command decides which slot it occupies.
        /// </summary>
        public virtual void RunCommand(Command command)
        {
            if (mCommandLayers == null)
            {
                return;
            }

            StopCommand(command.CommandLayer, command);

            if (command != null)
            {
                mCommandLayers[command.CommandLayer] = command;
                command.OnAwake();
            }
        }

        /// <summary>
        /// The path is searched to the terrain-projected point, but the command receives the
        /// original target. The animatorID argument is not forwarded; Run is always used with
        /// behavior 105.
        /// </summary>
        protected virtual bool RunWalkCommand(Vector3 target, int animatorID = (int)eAnimatorEnum.Run)
        {
            if (FindPath(PhysicsUtil.GetTerrainPosition(target)))
            {
                WalkNavMeshCommand cmd = WalkNavMeshCommand.Create();
                cmd.Init(this, 105, (int)eAnimatorEnum.Run, target);
                RunCommand(cmd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 更新所有层的命令, 结束的命令从层中移除.
        /// </summary>
        protected virtual void OnCommandUpdate()
        {
            // A finished command's slot is cleared before OnEnd, OnComplete and Despawn run. A
            // command started from one of those callbacks on the same layer is therefore kept, not
            // wiped. Only success or failure ends a command.
            if (mCommandLayers == null)
            {
                return;
            }

            for (int i = 0; i < mCommandLayers.Length; ++i)
            {
                Command cmd = mCommandLayers[i];

                if (cmd == null)
                {
                    continue;
                }

                eCommandState state = cmd.Update();

                if (state == eCommandState.eFail || state == eCommandState.eSuccess)
                {
                    mCommandLayers[i] = null;
                    cmd.OnEnd();
                    cmd.OnComplete();
                    cmd.Despawn();
                }
            }
        }

        /// <summary>
        /// Teleports only when GetKickable found a push position. The resulting x and z are written
        /// back through the ref arguments.
        /// </summary>
        public virtual bool CommandTeleportDistance(Vector3 dst, int skid, int bid, float kickout, ref float x, ref float z)
        {
            bool kickable = GetKickable(dst, kickout, ref x, ref z);
            if (kickable)
            {
                return CommandTeleport(x, z, skid, bid, -1, false);
            }
            return false;
        }

        /// <summary>
        /// Not kickable, or a failed push/pull query, returns false and leaves x and z unchanged.
        /// On success only x and z are replaced by the pushed position.
        /// </summary>
        public virtual bool GetKickable(Vector3 dst, float kickout, ref float x, ref float z)
        {
            if (IsKickable)
            {
                Vector3 pushPos;
                bool result = Helpers.MapHelper.PushOrPullPosition(ThisTransform.position, dst, kickout, true, out pushPos);
                if (!result)
                {
                    return false;
                }

                x = pushPos.x;
                z = pushPos.z;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the teleported flag first, which blocks CanWalk and CanUseSkill until
        /// OnCommandTeleportComplete clears it. Parameter y is used as the world z coordinate.
        /// </summary>
        public virtual bool CommandTeleport(float x, float y, int extraid, int bid, int dir, bool isTeleportPoint)
        {
            SetAbnormalCondition(eAbnormalConditions.eTeleported, true, true);

            TeleportCommand cmd = TeleportCommand.Create();
            cmd.Init(this, bid, 0, new Vector3(x, 0, y), extraid, dir, isTeleportPoint);
            RunCommand(cmd);
            return true;
        }

        /// <summary>
        /// killTime is not used; the command runs with the given behavior id only.
        /// </summary>
        public virtual bool CommandBeCapture(int bid, float killTime = 1.0f)
        {
            AnyCommand cmd = AnyCommand.Create();
            cmd.Init(this, bid, 0, 0);
            RunCommand(cmd);
            return true;
        }

        /// <summary>
        /// Marks the story step as succeeded and lifts the teleport lock set by CommandTeleport.
        /// </summary>
        public virtual void OnCommandTeleportComplete()
        {
            StorySystem.Instance.SetStoryState(StorySystem.eStoryState.eSuccess);
            SetAbnormalCondition(eAbnormalConditions.eTeleported, false, true);
        }

        /// <summary>
        /// Snaps y to the ground at x and z before walking, so callers may pass any height.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public eWalkCommandResult CommandWalkXZ(float x, float y, float z, int animatorID = (int)eAnimatorEnum.Run)
        {
            GridMap.Instance.DetectGround(x, z, ref y);
            return CommandWalk(new Vector3(x, y, z), animatorID);
        }

        /// <summary>
        /// 是否正在走向指定位置.
        /// </summary>
        public bool IsWalkingTo(Vector3 pos, float srqMagnitude = 0.625f)
        {
            // True only when the move layer holds a navmesh walk whose target lies within the
            // given 2D tolerance of pos.
            WalkNavMeshCommand cmd = RunningMoveCommand as WalkNavMeshCommand;
            if (cmd != null)
            {
                return EntityDefines.Position2DEquals(pos, cmd.TargetPosition, srqMagnitude);
            }
            return false;
        }

        /// <summary>
        /// Both a newly started walk and "already there" count as success.
        /// </summary>
        public bool Walk(Vector3 pos, int animatorID = (int)eAnimatorEnum.Run)
        {
            eWalkCommandResult result = CommandWalk(pos, animatorID);
            return result == eWalkCommandResult.eOK || result == eWalkCommandResult.eArrived;
        }

        /// <summary>
        /// The checks run in this order: already at pos and not moving gives Arrived; an existing
        /// walk to the same spot gives OK; then death, CanWalk, a skill still in its active part
        /// (BlockBySkill), a skill that forbids walking (stopped), and any other running main
        /// command with priority above 1 (Error). Zero move speed also fails. For example, a skill
        /// in recovery that allows walking keeps running while the walk starts on the move layer.
        /// </summary>
        public virtual eWalkCommandResult CommandWalk(Vector3 pos, int animatorID = (int)eAnimatorEnum.Run)
        {
            if (Position2DEquals(pos) && !IsMoving)
            {
                return eWalkCommandResult.eArrived;
            }

            if (IsWalkingTo(pos, 0.625f))
            {
                return eWalkCommandResult.eOK;
            }

            if (IsDead)
            {
                return eWalkCommandResult.eError;
            }

            if (!CanWalk)
            {
                return eWalkCommandResult.eError;
            }

            if (CurrentMainCommand != null)
            {
                CastSkillBase skill_cmd = CurrentMainCommand as CastSkillBase;
                if (skill_cmd != null)
                {
                    if (!skill_cmd.IsReadyForNextCommand)
                    {
                        return eWalkCommandResult.eBlockBySkill;
                    }

                    if (!skill_cmd.CanWalk)
                    {
                        StopMainCommand();
                    }
                }
                else if (RunningMainCommand != null && 1 < RunningMainCommand.GetPriority())
                {
                    return eWalkCommandResult.eError;
                }
            }

            if (MoveSpeed == 0.0f)
            {
                return eWalkCommandResult.eError;
            }

            if (RunWalkCommand(pos, animatorID))
            {
                return eWalkCommandResult.eOK;
            }

            return eWalkCommandResult.eError;
        }

        /// <summary>
        /// The server-driven variants ignore the animator and direction arguments and always run
        /// ServerMove.
        /// </summary>
        public virtual bool CommandServerWalk(Vector3 pos, int animatorID = (int)eAnimatorEnum.Run, bool IsDirectional = false)
        {
            return ServerMove(pos);
        }

        public virtual bool CommandServerShiftMove(Vector3 pos, int animatorID = (int)eAnimatorEnum.Run, bool IsDirectional = false)
        {
            return ServerMove(pos);
        }

        /// <summary>
        /// Stops the move command, then ends an active move tween unless told not to.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void StopMove(bool restoreIdle, bool stopTween = true)
        {
            StopMoveCommand(restoreIdle);

            if (stopTween && mMoveTweener != null)
            {
                EndMoveTween(false);
            }
        }

        /// <summary>
        /// Idle is restored only if requested, alive, with no main command and an animation
        /// currently playing, so a main command keeps its own animation.
        /// </summary>
        protected virtual void StopMoveCommand(bool restoreIdle = false)
        {
            StopCommand((int)eCommandLayer.eMove, null);

            if (restoreIdle && !IsDead && CurrentMainCommand == null && CurrentAnimationID > 0)
            {
                RunAnimator((int)eAnimatorEnum.Idle, false, 1.0f);
            }
        }

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void StopMainCommand()
        {
            StopCommand((int)eCommandLayer.eMain, null);
        }

        /// <summary>
        /// The main layer is cleared before the move layer, so StopMove's idle restore sees no main
        /// command.
        /// </summary>
        public void StopAllCommands()
        {
            StopMainCommand();
            StopMove(true, true);
        }

        /// <summary>
        /// Layers beyond the array are ignored. The slot is cleared before OnStop, OnComplete and
        /// Despawn, the same order rule as OnCommandUpdate, but this path calls OnStop instead of
        /// OnEnd.
        /// </summary>
        public virtual void StopCommand(int commandLayer, Command stopByCommand = null)
        {
            if (mCommandLayers == null)
            {
                return;
            }

            if (commandLayer >= mCommandLayers.Length)
            {
                return;
            }

            Command cmd = mCommandLayers[commandLayer];

            if (cmd != null)
            {
                mCommandLayers[commandLayer] = null;
                cmd.OnStop(stopByCommand);
                cmd.OnComplete();
                cmd.Despawn();
            }
        }

        /// <summary>
        /// Base implementation accepts without running anything. RunUsableSkill then still records
        /// the skill as used.
        /// </summary>
        public virtual bool CommandSkill(int skillID, int skillLevel, bool isChainSkill, long targetHandle = 0, float targetX = -1, float targetZ = -1)
        {
            return true;
        }

        public virtual bool CommandSwitchWeapon()
        {
            return false;
        }

        /// <summary>
        /// 服务器驱动的技能释放.
        /// </summary>
        public virtual bool CommandServerSkill(int skillID, int skillLevel, long targetHandle = 0, float moveX = 0, float moveZ = 0, float chargeTime = 0, byte moveType = 0)
        {
            // Unknown skills log and fail. Triggered skills run outside the layers: they are woken
            // directly and not stored. A charge skill already on the main layer only receives its
            // end position. Otherwise the move stops unless moveCast is set or the creature is a
            // pet, the common cooldown is refreshed and a fresh cast command is run.
            skillconfig config = SkillModel.Instance().GetSkill(skillID, true);

            if (config == null)
            {
                UnityEngine.Debug.LogError("技能ID 未配置ID=" + skillID);
                return false;
            }

            if (config.triggeredSkillBehavior != 0)
            {
                if (config.moveCast == 0)
                {
                    StopMove(false);
                }

                CastTriggeredSkill triggered = CastTriggeredSkill.Create();
                triggered.Init(this, skillID, skillLevel, targetHandle, moveX, moveZ);
                triggered.OnAwake();
                return true;
            }

            if (CurrentMainCommand != null && CurrentMainCommand.CommandTag == eCommandTag.eChargeSkill)
            {
                PlayerSkillCharged charged = CurrentMainCommand as PlayerSkillCharged;
                if (charged != null)
                {
                    charged.ServerChargeEnd(moveX, moveZ);
                    return true;
                }
            }

            if (config.moveCast == 0 && mEntityType != eEntityType.ePet)
            {
                StopMove(false);
            }

            OnSkillUse_END(skillID, Time.unscaledTime, true);

            CastSkillCommand cmd = CastSkillCommand.CreateSkillCommad(skillID, chargeTime);
            if (cmd == null)
            {
                return false;
            }

            cmd.Init(this, skillID, skillLevel, targetHandle, moveX, moveZ, moveType);
            RunCommand(cmd);
            return true;
        }

        /// <summary>
        /// 客户端驱动的技能释放.
        /// </summary>
        public virtual bool CommandClientSkill(int skillID, int skillLevel, bool isChainSkill, long targetHandle = 0, float targetX = 0, float targetZ = 0, float chargeTime = 0)
        {
            // A non-chain skill with no usage entry returns true without casting, while one that
            // fails IsSkillUsable returns false; player avatars also get the banner message. Chain
            // skills skip both checks. The move layer is stopped for skills that cannot be cast
            // while moving.
            SkillUsage skillUsage = FindUsableSkill(skillID);
            skillconfig config = SkillModel.Instance().GetSkill(skillID, true);

            if (!isChainSkill)
            {
                if (skillUsage == null)
                {
                    return true;
                }

                if (!IsSkillUsable(skillUsage, mEntityType == eEntityType.ePlayerAvatar))
                {
                    return false;
                }
            }

            if (config.moveCast == 0)
            {
                StopCommand((int)eCommandLayer.eMove, null);
            }

            CastSkillCommand cmd = CastSkillCommand.CreatePlayerSkillCommad(skillID, true);
            if (cmd == null)
            {
                return false;
            }

            cmd.Init(this, skillID, skillLevel, targetHandle, targetX, targetZ, 0);
            RunCommand(cmd);
            return true;
        }

        /// <summary>
        /// Chooses the disappear or normal death behavior. The kick argument is not used.
        /// </summary>
        protected virtual void DoNormalCommandDead(int kick, bool dispear, bool isBaiShi, float delayRemove, long killer)
        {
            DeadCommand cmd = DeadCommand.Create();
            int behavior = dispear ? mDisappearBehavior : mDeadBehavior;
            cmd.Init(this, behavior, 8, 0, 0, 0, 0, isBaiShi, delayRemove, killer);
            RunCommand(cmd);
        }

        /// <summary>
        /// The HUD is hidden and movement stopped before the death command starts. The running flag
        /// and shadow are set after RunCommand.
        /// </summary>
        public virtual bool CommandDead(int kick, bool dispear, long killer)
        {
            SetHUDVisible(false);
            StopMove(false);
            DoNormalCommandDead(kick, dispear, false, 0.0f, killer);
            mIsDeadCommandRunning = true;
            IsShadowNodeVisible = false;
            return true;
        }

        /// <summary>
        /// Clears the target through the handle overload (0 means none) and ends the dead-command
        /// flag.
        /// </summary>
        public virtual void OnCommandDeadComplete()
        {
            SetCurrentTarget(0L, true);
            mIsDeadCommandRunning = false;
        }

        public virtual void OnCommanBornComplete()
        {
        }

        /// <summary>
        /// Only shows the shadow again here. Any other revival work belongs in overrides.
        /// </summary>
        public virtual bool CommandRelive()
        {
            IsShadowNodeVisible = true;
            return true;
        }

        protected virtual void HandleCollectionState(uint curState, uint oldState)
        {
        }

        /// <summary>
        /// The collect command takes the action id as its behavior. Running it replaces whatever
        /// occupied its layer.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual void CommandCollection(int nActionID)
        {
            CollectCommand cmd = CollectCommand.Create();
            cmd.Init(this, nActionID, 0, 0);
            RunCommand(cmd);
        }

        public virtual bool CommandIdle()
        {
            return true;
        }

        public virtual bool CommandBorn()
        {
            return true;
        }

        /// <summary>
        /// Callbacks are attached only when supplied, so a null callback leaves the command's
        /// default in place.
        /// </summary>
        public virtual bool CommandAny(int id, int p, AnyCommand.UpdateCallback updatecallback = null, AnyCommand.CompleteCallback endcallback = null, AnyCommand.CompleteCallback completecallback = null)
        {
            AnyCommand cmd = AnyCommand.Create();
            cmd.Init(this, id, p, 0);

            if (updatecallback != null)
            {
                cmd.SetUpdateCallback(updatecallback);
            }

            if (endcallback != null)
            {
                cmd.SetEndCallback(endcallback);
            }

            if (completecallback != null)
            {
                cmd.SetCompleteCallback(completecallback);
            }

            RunCommand(cmd);
            return true;
        }

        public virtual void CommandAIChase()
        {
        }

        #endregion

        /// <summary>
        /// 播放受击动画
        /// </summary>
        public void DOHitReactAnimation(bool hitFlow = false)
        {
            // Plays animator 1040 at normal speed. The hitFlow argument is not used.
            RunAnimator(1040, false, 1.0f);
        }

        /// <summary>
        /// 处理普通受击指令
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual void CommandHitReact(bool hitFlow)
        {
            // A running main command is told about the damage and may react itself. Only when
            // nothing runs is a new hit-react command started on its layer.
            if (RunningMainCommand != null)
            {
                RunningMainCommand.OnCommandEvent(eCommandEvent.eReceiveDmg, 0);
            }
            else
            {
                AnyCommand cmd = HitReactCommand.Create();
                cmd.Init(this, (int)eSkillBehaviorID.eHitReact, 0, 0);
                cmd.SetCommandTag(eCommandTag.eHitReact);
                RunCommand(cmd);
            }
        }

        /// <summary>
        /// Uses CurrentMainCommand, so a command already in its recovery phase still receives the
        /// event. With no main command the result is false.
        /// </summary>
        public virtual bool OnCommandEvent(eCommandEvent eventType, int paramID)
        {
            if (CurrentMainCommand == null)
            {
                return false;
            }

            return CurrentMainCommand.OnCommandEvent(eventType, paramID);
        }

        /// <summary>
        /// 对所有在运行的Command进行消息分发.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <param name="id"></param>
        /// <param name="param"></param>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual void SendCommandMessage(eCommandType type, eCommandMessage msg, int id,int param)
        {
            // Every non-empty layer receives the message. Each command decides whether the type
            // and id concern it.
            if (mCommandLayers == null)
            {
                return;
            }

            for (int i = 0; i < mCommandLayers.Length; ++i)
            {
                Command cmd = mCommandLayers[i];

                if (cmd == null)
                {
                    continue;
                }

                cmd.SendMessage(msg, type, id,param);
            }
        }

        public void SetLocationXZ(float fx, float fz)
        {
            _SetLocationXZ(fx,fz);
        }

        /// <summary>
        /// The raw values are stored in the attribute's x and y, then scaled by 0.01 to world
        /// units. Inputs of 1234 and -50 place the creature at x 12.34, z -0.5.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void SetLocationXZCMeter(int nx, int nz)
        {
            mEntityAttr.x = nx;
            mEntityAttr.y = nz;
            float fx = mEntityAttr.x*0.01f;
            float fz = mEntityAttr.y*0.01f;

            _SetLocationXZ(fx,fz);
        }
        /// <summary>
        /// 停止在指定点.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        public void StopMoveAtXZByServer(float x, float z)
        {
            // Same steps as SetLocationXZByServer: movement stops with idle restored before the
            // position jumps.
            StopMove(true);
            _SetLocationXZ(x, z);
        }

        public void SetLocationXZByServer(float x, float z)
        {
            StopMove(true);
            _SetLocationXZ(x, z);
        }

        /// <summary>
        /// 透过指令进行移动.
        /// 具体走到什么位置在command判定里.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        protected virtual bool ServerMove(Vector3 pos)
        {
            // A skill command that allows walking keeps running alongside the move. Any other main
            // command is stopped. The move itself is an AnyCommandMove with the walk behavior,
            // which decides where it ends.
            CastSkillBase skill_cmd = CurrentMainCommand as CastSkillBase;
            if (skill_cmd != null)
            {
                if (skill_cmd.CanWalk == false)
                {
                    StopMainCommand();
                }
            }
            else
            {
                StopMainCommand();
            }

            AnyCommandMove cmd = AnyCommandMove.Create();
            cmd.Init(this, (int) eSkillBehaviorID.eWalk, (int) eAnimatorEnum.Run, pos);

            RunCommand(cmd);

            return true;
        }

        #region Distance

        /// <summary>
        /// 是否已经在当前技能使用范围内
        /// </summary>
        /// <returns></returns>
        public virtual bool IsInCastRange(Vector3 pos, float radius, out float dist)
        {
            // With no usable skill, dist is 0 and the result is false. Otherwise the 3D distance
            // is compared with cast range plus radius: range 3, radius 0.5 and distance 3.4 give
            // true. mSkillModule must exist.
            if (mSkillModule.UsableSkill == null)
            {
                dist = 0;
                return false;
            }
            dist = (ThisTransform.position - pos).magnitude;
            return mSkillModule.UsableSkill.CastRange + radius > dist;
        }

        /// <summary>
        /// Zero when no skill is selected. mSkillModule must exist.
        /// </summary>
        public virtual float UsableSkillCastRange()
        {
            if (mSkillModule.UsableSkill == null)
                return 0f;
            return mSkillModule.UsableSkill.CastRange;
        }

        #endregion
        #region Skill

        /// <summary>
        /// 获取可以使用的普通攻击技能
        /// </summary>
        /// <returns></returns>
        public virtual SkillUsage FindUsableAttack()
        {
            // Returns the usage for the attack module's next normal attack id without checking
            // cooldown or cost. Null means no attack module or no entry.
            if (mAttackModule == null)
                return null;
            int attackSkillId = mAttackModule.GetNormalAttackID();
            SkillUsage skill = FindUsableSkill(attackSkillId);
            return skill;
        }

        /// <summary>
        /// Ignored before the skill module exists.
        /// </summary>
        public virtual void SetUsableSkill(SkillUsage skillusage)
        {
            if (mSkillModule != null)
                mSkillModule.SetUsableSkill(skillusage);
        }

        public virtual void SetUsableAttack(SkillUsage skillusage)
        {
            SetUsableSkill(skillusage);
        }

        /// <summary>
        /// Plain lookup by id, with no usability check; null when absent. mSkillModule must exist.
        /// </summary>
        public virtual SkillUsage FindUsableSkill(int skillid)
        {
            SkillUsage skill = null;
            mSkillModule.SkillUseInfo.TryGetValue(skillid, out skill);
            return skill;
        }


        /// <summary>
        /// 在合体技状况下，判断使用合体技能的优先级.
        /// </summary>
        /// <param name="outskill"></param>
        /// <returns></returns>
        protected bool FindUsableSkillInOrder(out SkillUsage outskill)
        {
            // Scans from the current combo index to the end of the order, without wrapping, and
            // returns the first usable skill-slot entry. The index itself is not moved on success.
            // If nothing from the index onward is usable, the index resets to 0 and the next call
            // starts over. For example, with order [5,6,7] at index 2 and skill 7 on cooldown, it
            // fails and the next search starts at 5.
            Dictionary<int, SkillUsage> dict = mSkillModule.SkillUseInfo;
            int[] order = mSkillModule.UseSkillInOrder;

            int startIdx = mSkillModule.UseSkillInOrderIndex;

            for (int i = startIdx; i < order.Length; ++i)
            {
                SkillUsage skill;
                if (dict.TryGetValue(order[i], out skill))
                {
                    if (skill.slotType == SkillSlotType.eSkill && IsSkillUsable(skill))
                    {
                        outskill = skill;
                        return true;
                    }
                }
            }

            mSkillModule.UseSkillInOrderIndex = 0;

            outskill = null;

            return false;
        }

        /// <summary>
        /// 获取可用技能 包括使用技能不满足条件的可以返回null
        /// </summary>
        /// <returns></returns>
        public SkillUsage FindSkillByTags(int[] skillTags)
        {

            // Unlike FindUsableSkillByTags it ignores cooldown and cost. Tags are tried in array
            // order, and within a tag the first matching skill-slot entry in dictionary order
            // wins.
            if (!CanUseSkill)
                return null;

            if (mSkillModule == null)
                return null;

            float curTime = Time.time;

            SkillModel model = SkillModel.Instance();
            List<SkillUsage> rangeList = new List<SkillUsage>();
            Dictionary<int, SkillUsage> dict = mSkillModule.SkillUseInfo;

            for (int i = 0; i < skillTags.Length; ++i)
            {
                int tag = skillTags[i];

                Dictionary<int, SkillUsage>.Enumerator it = dict.GetEnumerator();

                while (it.MoveNext())
                {
                    SkillUsage skill = it.Current.Value;

                    if (skill.slotType != SkillSlotType.eSkill)
                        continue;

                    if (skill.AITags.Contains(skillTags[i]))
                    {
                        return skill;
                    }

                }
            }
            return null;
        }

        //sub method on DetectEnemy

        /// <summary>
        /// 寻找能够使用的技能
        /// </summary>
        /// <param name="skillTags"></param>
        /// <param name="outskill"></param>
        /// <param name="random">降序排序</param>
        /// <param name="inOrder"></param>
        /// <returns></returns>
        protected virtual bool FindUsableSkillByTags(int[] skillTags, out SkillUsage outskill, bool random, bool inOrder = true)
        {
            // In ordered combo mode the tags are ignored and FindUsableSkillInOrder decides.
            // Otherwise every usable skill-slot entry is collected once per matching tag, so a
            // skill carrying two requested tags appears twice and is twice as likely under random
            // choice. Without random, the list is sorted by SkillUsage's own ordering and the
            // first entry is taken.
            if (!CanUseSkill)
            {
                outskill = null;
                return false;
            }

            if (mSkillModule == null)
            {
                outskill = null;
                return false;
            }

            if (mSkillModule.UseSkillInOrder != null && inOrder)
            {
                return FindUsableSkillInOrder(out outskill);
            }

            float curTime = Time.time;

            SkillModel model = SkillModel.Instance();

            List<SkillUsage> rangeList = new List<SkillUsage>();

            Dictionary<int, SkillUsage> dict = mSkillModule.SkillUseInfo;

            for (int i = 0; i < skillTags.Length; ++i)
            {
                int tag = skillTags[i];

                Dictionary<int, SkillUsage>.Enumerator it = dict.GetEnumerator();

                while (it.MoveNext())
                {
                    SkillUsage skill = it.Current.Value;

                    if (skill.slotType != SkillSlotType.eSkill)
                        continue;

                    if (!IsSkillUsable(skill))
                    {
                        continue;
                    }

                    if (skill.AITags.Contains(skillTags[i]))
                    {                        
                        rangeList.Add(skill);
                    }
                }
            }

            if (rangeList.Count == 0)
            {
                outskill = null;
                return false;
            }

            if (random)
            {
                outskill = rangeList[UnityEngine.Random.Range(0, rangeList.Count)];
            }
            else
            {
                rangeList.Sort();
                outskill = rangeList[0];
            }

            return true;
        }


        /// <summary>
        /// 技能是否可用
        /// </summary>
        /// <param name="skill"></param>
        /// <param name="logError"></param>
        /// <returns></returns>
        public virtual bool IsSkillUsable(SkillUsage skill,bool logError = false)
        {
            // The checks run in this order: enabled, HP cost, MP cost, cooldown against unscaled
            // time, and walking for skills that move. Then forbid-move, dizzy and silence add
            // their flags into cond. With none of them the skill is usable; otherwise the skill's
            // specialBuffCond must share at least one flag, so a silenced creature can use only
            // skills that list the silence flag. The skill config is assumed to exist.
            SkillModel model = SkillModel.Instance();
            skillconfig skillconfig = model.GetSkill(skill.ID, true);

            eCastSkillCondition condResult = skillconfig.CheckCost(skill.Level, HP, MP);

            if (!skill.enabled) 
            {
                if (logError)
                {
                    MsgDispatcher.SendMessage(GlobalEventType.BANNER_MESSAGE, string.Format(Language.Get("skillUse_cantUse"), skillconfig.name));
                }
                
                return false;
            }

            if (condResult == eCastSkillCondition.eHPPercent || condResult == eCastSkillCondition.eHPValue)
            {
                if (logError)
                {
                    MsgDispatcher.SendMessage(GlobalEventType.BANNER_MESSAGE, Language.Get("skillUse_NoHP"));
                }
                return false;
            }

            if (condResult == eCastSkillCondition.eMPPercent || condResult == eCastSkillCondition.eMPValue)
            {
                if (logError)
                {
                    MsgDispatcher.SendMessage(GlobalEventType.BANNER_MESSAGE, Language.Get("skillUse_NoMP"));
                }
                return false;
            }

            //技能CD中
            if (skill.IsInCoolDown(Time.unscaledTime))
            {
                if (logError)
                {
                    MsgDispatcher.SendMessage(GlobalEventType.BANNER_MESSAGE, Language.Get("skillUse_CoolDown"));
                }
                return false;
            }

            if (skillconfig.moveDis > 0 && !CanWalk)
            {
                if (logError)
                {
                    MsgDispatcher.SendMessage(GlobalEventType.BANNER_MESSAGE, Language.Get("skillUse_cantMove"));
                }
                return false;
            }

            int cond = 0;

            if (mAbnormalConditions[(int)eAbnormalConditions.eForbidMove])
                cond += (int)eSkillSpecialBuffCond.eMoveForbid;

            if (mAbnormalConditions[(int)eAbnormalConditions.eDizzy])
                cond += (int)eSkillSpecialBuffCond.eFrozen;

            if (mAbnormalConditions[(int)eAbnormalConditions.eSlient])
                cond += (int)eSkillSpecialBuffCond.eSilence;

            if (cond == 0)
                return true;

            if ((cond & skillconfig.specialBuffCond) == 0)
            {
                if (logError)
                {
                    MsgDispatcher.SendMessage(GlobalEventType.BANNER_MESSAGE, Language.Get("skillUse_cantUse"));
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Null is returned both when nothing matches and when the search was blocked.
        /// </summary>
        public virtual SkillUsage GetUsableSkillByTags(int[] skillTypes, bool random = false, bool inOrder = true)
        {
            SkillUsage result = null;
            bool bRe = FindUsableSkillByTags(skillTypes, out result, random, inOrder);
            if (bRe)
            {
                return result;
            }
            return null;
        }


        public virtual bool CommandCondition()
        {
            return true;
        }
        #endregion


        /// <summary>
        /// 由EntityEvent调用.
        /// 启用当前技能.
        /// Player调用该接口传入targetpos随技能类型需要传入
        /// </summary>
        /// <param name="targetX"></param>
        /// <param name="targetZ"></param>
        /// <returns></returns>
        public virtual bool RunUsableSkill(float targetX = -1, float targetZ=-1)
        {
            // The selected skill is cleared whether or not the cast succeeded, so AI must select
            // again for the next attempt. Cooldowns start only on success. The joystick walk angle
            // is reset so manual movement does not resume with a stale direction.
            if (UsableSkill != null)
            {
                bool success = CommandSkill(UsableSkill.ID, 0, false, CurrentTargetHandle,targetX, targetZ);

                if (success)
                {
                    this.OnSkillUse_START(this.UsableSkill.ID, Time.unscaledTime, true);

                    if (PlayerAvatarControl.IsJoyMove)
                    {
                        PlayerAvatarControl.ResetWalkToAngleSet();
                    }
                }

                SetUsableSkill(null);

                return success;
            }
            return false;
        }

        /// <summary>
        /// 异常状态需要结束某些行为
        /// </summary>
        public void OnAbnormalConditionChanged()
        {
            //怪物死亡的时候不走这个退出流程
            if (IsDead)
            {
                return;
            }

            // Moves stop when walking is no longer allowed. A main command is stopped only when it
            // is a skill and skills are no longer allowed, so other main commands survive.
            if (!CanWalk)
            {
                StopMoveCommand();
            }

            if (!CanUseSkill)
            {
                CastSkillBase skill_base = CurrentMainCommand as CastSkillBase;
                if (skill_base != null)
                {
                    StopMainCommand();
                }
            }
        }

        /// <summary>
        /// 修改模型.
        /// </summary>
        public virtual void ChangeBodyOnUpdateBuffer(otherPlayerbufferStruct buff)
        {
        }

        /// <summary>
        /// 修改模型.
        /// </summary>
        public virtual void ChangeBodyOnRemoveBuffer(otherPlayerbufferStruct buff)
        {
        }

        /// <summary>
        /// The previous warning is hidden first, so only one warning shape exists at a time. The
        /// shape takes the creature's current rotation.
        /// </summary>
        public void ShowAlarmFan(Vector3 basePos, float radius, int angle)
        {
            HideAlarm();
            mAlarmRegion = UnityCommon.SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.CreateAlarmFan(basePos, radius, angle,1);
            mAlarmRegion.transform.eulerAngles = ThisTransform.eulerAngles;
        }

        public void ShowAlarmRect(Vector3 basePos, float width, float height)
        {
            HideAlarm();
            mAlarmRegion = UnityCommon.SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.CreateAlarmRect(basePos, width, height, 1);
            mAlarmRegion.transform.eulerAngles = ThisTransform.eulerAngles;
        }

        public void ShowAlarmCircle(Vector3 basePos, float radius, int color=1)
        {
            HideAlarm();

            mAlarmRegion = UnityCommon.SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.CreateAlarmCircle(basePos, radius, color);
            mAlarmRegion.transform.eulerAngles = ThisTransform.eulerAngles;
        }

        /// <summary>
        /// Puts the effect to sleep rather than destroying it, and drops the reference so a second
        /// call does nothing.
        /// </summary>
        public void HideAlarm()
        {
            if (mAlarmRegion != null)
            {
                mAlarmRegion.RequestSleep(true);
                mAlarmRegion = null;                
            }
        }

        #region Method for Lua usage

        /// <summary>
        /// Collider radius, or 1 when no capsule exists.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public override float GetBoundWidth()
        {
            if (_mCharacterController != null)
            {
                return _mCharacterController.radius;
            }
            return 1f;
        }

        /// <summary>
        /// Collider height, or 1 when no capsule exists.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public float GetBoundHeight()
        {
            if (_mCharacterController != null)
            {
                return _mCharacterController.height;
            }
            return 1f;
        }
        

        /// <summary>
        /// The transform position raised by the capsule height, or the bare position without a
        /// capsule. BillBoardPosition uses this when no billboard node exists.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public override Vector3 GetBoundTop()
        {
            Vector3 top = ThisTransform.position;

            if (_mCharacterController != null)
            {
                top.y += _mCharacterController.height;
            }

            return top;
        }

        #endregion

        #region Method for Physical Detect

        /// <summary>
        /// The own capsule is disabled during the overlap test so it does not find itself. The
        /// normalised away-directions from each overlapping actor are summed; if the horizontal sum
        /// is zero, a random direction is used. The result is a horizontal offset of length dest
        /// from the creature, not a world position. With no overlap it returns false and zero.
        /// </summary>
        public bool GetEscapePos(out Vector3 EscapePos, float dest=5.0f)
        {

            Vector3 org = ThisTransform.position;
            float radius = CollisionRadius;

            if (_mCharacterController)
            {
                _mCharacterController.enabled = false;
                org += _mCharacterController.center;
                radius = _mCharacterController.radius;
            }

            Collider[] colliders = Physics.OverlapSphere(org, radius, 1 << SceneDefault.LAYER_ACTOR);

            if (_mCharacterController)
            {
                _mCharacterController.enabled = true;
            }

            if (colliders != null && colliders.Length > 0)
            {

                Vector3 dir = Vector3.zero;
                for( int i = 0; i < colliders.Length; i++ )
                {
                    Vector3 pdir = org - colliders[i].transform.position;
                    dir += pdir.normalized;
                }

                dir = dir.normalized;

                if (dir.x == 0 && dir.z == 0)
                {
                    dir = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0, UnityEngine.Random.Range(-1.0f, 1.0f));
                    
                }

                dir.y = 0;
                EscapePos = dir.normalized*dest;
                return true;
            }

            EscapePos = Vector3.zero;
            return false;
        }

        /// <summary>
        /// With a zero offset option, the hit point itself is used. Otherwise the point is pulled
        /// back toward the creature by the offset: a hit 5 away with offset 0.5 yields a point 4.5
        /// along the same line. A hit no farther than the offset fails with zero outputs. The
        /// radius argument is not used.
        /// </summary>
        private bool CaculateMovePos(ref RaycastHit hitInfo, float radius, out float x, out float z)
        {
            var offset = Framework.OptionInterface.Physics_CastForwardRadiusOffset;

            if (offset == 0.0f)
            {
                x = hitInfo.point.x;
                z = hitInfo.point.z;
                return true;
            }

            var toHit = hitInfo.point - this.ThisTransform.position;
            var toHitDist = toHit.magnitude;

            if (toHitDist > offset)
            {
                var dir = toHit.normalized * (toHitDist - offset);

                var from = this.ThisTransform.position;

                x = from.x + dir.x;
                z = from.z + dir.z;
                return true;
            }
            else
            {
                x = 0;
                z = 0;
                return false;
            }
        }

        /// <summary>
        /// Sphere-casts along the forward direction from the capsule centre with its own collider
        /// disabled, looking only for the given target. A target hit beyond one radius gives a stop
        /// point short of it. A target touching within one radius fails. Not hitting the target
        /// returns true with x and z untouched.
        /// </summary>
        public bool RayCastForwardButTarget(long targetHandle, Vector3 forward, float maxDistance, ref float x, ref float z)
        {
            Ray ray;
            ray = new Ray();
            Vector3 org = ThisTransform.position;
            float radius = CollisionRadius;
            if (_mCharacterController)
            {
                _mCharacterController.enabled = false;
                org += _mCharacterController.center;
                radius = _mCharacterController.radius;
            }
            ray.origin = org;
            ray.direction = forward;
            RaycastHit[] hitTargets = Physics.SphereCastAll(ray, radius, maxDistance, 1 << SceneDefault.LAYER_ACTOR);
            if (_mCharacterController)
            {
                _mCharacterController.enabled = true;
            }
            if (hitTargets != null && hitTargets.Length > 0)
            {
                for (int i = 0; i < hitTargets.Length; i++)
                {
                    RaycastHit hitInfo = hitTargets[i];
                    Creature creature = hitInfo.transform.GetComponent<Creature>();
                    if (creature.Handle == targetHandle)
                    {
                        if (hitInfo.distance > radius)
                        {
                            return CaculateMovePos(ref hitInfo, radius, out x, out z);
                        }
                        else
                        {
                            x = 0;
                            z = 0;
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fails immediately if the start sphere already overlaps an actor, restoring the capsule
        /// before returning. A hit within one radius also fails. A farther hit gives a stop point
        /// through CaculateMovePos. No hit returns true and keeps the caller's x and z.
        /// </summary>
        public override bool RayCastForward(Vector3 forward, float maxDistance, ref float x, ref float z)
        {
            Ray ray;
            ray = new Ray();
            Vector3 org = ThisTransform.position;
            float radius = CollisionRadius;
            if (_mCharacterController)
            {
                _mCharacterController.enabled = false;
                org += _mCharacterController.center;
                radius = _mCharacterController.radius;
            }
            ray.origin = org;
            ray.direction = forward;
            if (Physics.CheckSphere(org, radius, 1 << SceneDefault.LAYER_ACTOR))
            {
                x = 0;
                z = 0;
                if (_mCharacterController)
                {
                    _mCharacterController.enabled = true;
                }
                return false;
            }

            // sphere cast it is.
            RaycastHit hitInfo;
            bool bResult = Physics.SphereCast(ray, radius, out hitInfo, maxDistance, 1 << SceneDefault.LAYER_ACTOR);
            if (_mCharacterController)
            {
                _mCharacterController.enabled = true;
            }
            if (bResult)
            {
                if (hitInfo.distance > radius)
                {
                    return CaculateMovePos(ref hitInfo, radius, out x, out z);
                }
                else
                {
                    x = 0;
                    z = 0;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Casts downward from y=65535 over 131070 units, which covers heights down to -65535, and
        /// returns the first actor with a Creature component under the point. The own capsule is
        /// disabled so the caster cannot find itself.
        /// </summary>
        public virtual Creature RayCastPosition(Vector3 target)
        {
            Ray ray;
            ray = new Ray();
            target.y = 65535;
            ray.origin = target;
            ray.direction = Vector3.down;
            if (_mCharacterController)
            {
                _mCharacterController.enabled = false;
            }
            //著地限制
            RaycastHit hitInfo;
            bool bResult = Physics.SphereCast(ray, CollisionRadius, out hitInfo, 131070, 1 << SceneDefault.LAYER_ACTOR);
            if (_mCharacterController)
            {
                _mCharacterController.enabled = true;
            }
            if (bResult)
            {
                Creature creature = hitInfo.collider.gameObject.GetComponent<Creature>();
                if (creature != null)
                {
                    return creature;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 当实体状态发生变化时被调用.(通知了NetObject,发送了状态事件)
        /// </summary>
        /// <param name="new_value"></param>
        /// <param name="old_value"></param>
        public override void OnStateChange(uint new_value, uint old_value)
        {
            // Two state bits drive two flags: the skip-locating bit sets IsRestats and the
            // can-be-freeze bit sets IsKickable. Each is written only when it differs, so events
            // fire only on real changes.
            bool a = ((new_value & (uint)eEntityState.eEntityState_SkipLocating) != 0);
            bool b = ((new_value & (uint)eEntityState.eEntityState_CanBeFreeze) != 0);

            if (IsRestats != a)
            {
                IsRestats = a;
            }

            if (IsKickable != b)
            {
                IsKickable = b;
            }
        }

        /// <summary>
        /// 实体受到伤害时被调用.
        /// </summary>
        /// <param name="damage"></param>
        public override void OnRecvDamage(int damage)
        {
            // Marks HP for display. A creature with the restats flag also plays the hit-react
            // command.
            mMarkDisplayHP = true;
            if (IsRestats)
            {
                CommandHitReact(false);
            }
        }

        /// <summary>
        /// The index must be a valid eAbnormalConditions value; no range check is done.
        /// </summary>
        public bool GetAbnormalCondition(int cond)
        {
            return mAbnormalConditions[cond];
        }

        /// <summary>
        /// The event fires only when requested and the value actually changed. Setting a flag to
        /// its current value is silent.
        /// </summary>
        public void SetAbnormalCondition(int cond, bool v, bool shootEvent)
        {
            bool old = mAbnormalConditions[cond];
            mAbnormalConditions[cond] = v;
            if (shootEvent && (old != v) )
            {
                OnAbnormalEvent(cond, v);
            }
        }

        public void SetAbnormalCondition(eAbnormalConditions cond, bool v, bool shootEvent = true)
        {
            SetAbnormalCondition((int)cond, v, shootEvent);
        }

        #region AI

        /// <summary>
        /// Returns the current manager index while AI is enabled, otherwise -1. It reads mAIState
        /// without the mHasAIState check.
        /// </summary>
        public int HasAIModuleRunning()
        {
            if (mAIState.enabled)
            {
                return mAIState.CurrentAIManagerIndex;
            }
            return -1;
        }

        #endregion

        #region Debug

        /// <summary>
        /// Each active command draws its own gizmos. The AI's aware range is drawn as a white
        /// circle, and the last reset position as a yellow cube.
        /// </summary>
        protected virtual void OnDrawGizmosSelected()
        {
            if (mCommandLayers == null)
            {
                return;
            }

            for (int i = 0; i < mCommandLayers.Length; ++i)
            {
                Command cmd = mCommandLayers[i];

                if (cmd != null)
                {
                    cmd.OnDrawGizmosSelected();
                }
            }

            if (mAIState != null && mAIState.CurrentAIManager != null)
            {
                DebugExtension.DrawCircle(gameObject.transform.position, Color.white, mAIState.CurrentAIManager.AverageAwareRange);
            }

            if (!LastResetPosition.Equals(Vector3.zero))
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawCube(LastResetPosition, Vector3.one);
            }
        }

        #endregion

        #region Entity

        /// <summary>
        /// Compares against the object type stored by OnCreate.
        /// </summary>
        public bool IsEntityOf(eEntityType et)
        {
            return this.mObjectType == (int)et;
        }

        /// <summary>
        /// 初始化各大组件...
        /// </summary>
        /// <param name="behaviorCount"></param>
        /// <param name="collider2D"></param>
        /// <param name="collider3D"></param>
        public override void InitComponents(int behaviorCount, bool collider2D, bool collider3D)
        {
            // Each part is created only when requested, so a creature can exist without command
            // layers or colliders.
            if (behaviorCount > 0)
            {
                InitialBehaviorTree(behaviorCount);
            }

            if (collider2D)
            {
                InitActorEasyCollider2D();
            }

            if (collider3D)
            {
                InitCharacterController();
            }
        }



        /// <summary>
        /// Starts from an empty attribute block. InitWithAttr or later network data fills it.
        /// </summary>
        public void InitActor(Actor input_actor)
        {
            actor = input_actor;
            mEntityAttr = new entity_attr();
        }

        /// <summary>
        /// A creature that was already moving when created resumes walking toward its target. The
        /// target coordinates are scaled by 0.01, and y is left at 0.
        /// </summary>
        public override void InitFinish()
        {
            if (mEntityAttr.IsMoving())
            {
                CommandServerWalk(new Vector3(mEntityAttr.tx * 0.01f, 0, mEntityAttr.ty * 0.01f), (int)eAnimatorEnum.Run);
            }
        }

        /// <summary>
        /// 计算技能数据
        /// </summary>
        public void InitWithNetSkillList(object[] datalist, SkillInitFlag refresh)
        {
            // Both modules are rebuilt from scratch. Each network entry updates one usage:
            // attack-slot skills join the normal-attack list and the awake-enter skill is
            // remembered. With the refresh flag, the previous skill module is merged into the new
            // one before both modules initialise.
            SkillModule skillBuckup = null;

            if (refresh == SkillInitFlag.eRefresh)
            {
                skillBuckup = mSkillModule;
            }

            mAttackModule = new EntityModule.AttackModule();
            mSkillModule = new EntityModule.SkillModule();
            //参数0 skilID
            //参数1 level
            //参数2 cdtime(收到的是毫秒，走DeltaTime后就是MFSM的BehaviorsTimer需要的秒了)


            for (int i = 0; i < datalist.Length; i++)
            {
                object[] info = (object[])datalist[i];

                SkillUsage skill = SkillInterface.UpdateEntitySkill(this, info);

                switch (skill.slotType)
                {
                    case SkillSlotType.eAttack:
                        mAttackModule.mNormalAttackIDList.Add((int)skill.ID);
                        break;
                    case SkillSlotType.eAwakeEnter:
                        mSkillModule.AwakeEnterSkillId = skill.ID;
                        break;
                    default: break;
                }
            }

            if(refresh == SkillInitFlag.eRefresh && skillBuckup != null)
            {
                mSkillModule.Merge(skillBuckup);
            }

            mAttackModule.Initialize();
            mSkillModule.Initialize();
        }



        /// <summary>
        /// 设置技能合体(连招)
        /// </summary>
        /// <param name="order">连招方式</param>
        /// <param name="index">请求的连招方式第几个技能index</param>
        public void SetUseSkillInOrder(int[] order, int index)
        {
            // Enters ordered combo mode at the given start index. Ignored before the skill module
            // exists.
            if (mSkillModule != null)
            {
                mSkillModule.UseSkillInOrder = order;
                mSkillModule.UseSkillInOrderIndex = index;
            }
        }

        /// <summary>
        /// 设置连招的index
        /// </summary>
        /// <param name="index"></param>
        public void SetUseSkillInOrderIndex(int index)
        {
            // Moves the combo position without changing the order array.
            if (mSkillModule != null)
            {
                mSkillModule.UseSkillInOrderIndex = index;
            }
        }

        /// <summary>
        /// Skipped when punching is off, when there is no actor, or when the model root is already
        /// displaced past the configured limit on x or y. The attacker's forward is turned into the
        /// root's local space and flattened, and a running punch is killed before the new one
        /// starts.
        /// </summary>
        public void TweenPunch(Creature src)
        {
            if (mSupportTweenPunch == false || m_hasActor == false)
                return;
            Transform root = m_actor.GetModelRoot();

            Vector3 cur = root.transform.localPosition;

            var xAdj = Framework.OptionInterface.SkillEffects_PunchMaxDistance;
            var yAdj = Framework.OptionInterface.SkillEffects_PunchMaxDistance;

            if (cur.x > xAdj || cur.y > yAdj)
            {
                return;
            }

            Vector3 dir = (root.worldToLocalMatrix*src.transform.forward).normalized;
            
            if (RootLocalMoveTweener != null)
                RootLocalMoveTweener.Kill(false);

            {
                dir *= Framework.OptionInterface.SkillEffects_PunchPower;
                var duration = Framework.OptionInterface.SkillEffects_PunchDuration;
                var vibration = Framework.OptionInterface.SkillEffects_PunchVibrato;
                var elasticity = Framework.OptionInterface.SkillEffects_PunchPower;
                dir.y = 0;
                RootLocalMoveTweener = root.DOPunchPosition(dir, duration, vibration, elasticity, false).OnComplete(EndOFLocalMoveTweener);
            }

        }

        /// <summary>
        /// Resets the model root's x and z to zero but keeps its height, so the punch leaves no
        /// horizontal drift.
        /// </summary>
        private void EndOFLocalMoveTweener()
        {
            RootLocalMoveTweener = null;
            Transform root = m_actor.GetModelRoot();
            float oldy = root.localPosition.y;
            root.localPosition = new Vector3(0.0f, oldy, 0.0f);
        }

        #endregion

        #region Command Logic

        /// <summary>
        /// Unlike InitialBehaviorTree it keeps an existing command array, so running commands
        /// survive. The main manager is added only if missing.
        /// </summary>
        public void CreateMainActionManagerInRuntime(int count)
        {
            if (mCommandLayers == null)
            {
                mCommandLayers = new Command[count];
            }

            if (mMainActionManager == null)
            {
                mMainActionManager = gameObject.AddComponent<ActionManager>();
            }
        }

        /// <summary>
        /// Disables all runtime action manager.
        /// </summary>
        public void DisableRuntimeActionManager()
        {
            // Disables every runtime manager without removing it, so GetRuntimeActionManager can
            // reuse them.
            if (mRuntimeActionManager == null)
            {
                return;
            }

            for (int i = 0; i < mRuntimeActionManager.Count; i++)
                mRuntimeActionManager[i].DisableAction(false);
        }

        /// <summary>
        /// Gets the runtime action manager.
        /// </summary>
        /// <returns>The runtime action manager.</returns>
        /// <param name="tag">Tag.</param>
        public ActionManager GetRuntimeActionManager(int tag = 0)
        {
            // The first call creates the list with one manager. Later calls return the first
            // manager that is not running. If all are running, a new one is added while the count
            // is still <= 3; at four managers the one with the earliest EnableTime is disabled and
            // reused. The tag is stamped only on newly created or reused-oldest managers, not on
            // an idle one that is returned early.
            ActionManager mgr = null;

            if (mRuntimeActionManager == null)
            {
                mRuntimeActionManager = new List<ActionManager>();
                mgr = gameObject.AddComponent<ActionManager>();
                mRuntimeActionManager.Add(mgr);
            }
            else
            {
                ActionManager outmgr = null;

                float tm = float.MaxValue;

                #region 找一个运行结束的,作为返回值

                for (int i = 0; i < mRuntimeActionManager.Count; i++)
                {
                    mgr = mRuntimeActionManager[i];

                    if (mgr.CurrentActionStatus != ActionStatus.Running)
                    {
                        return mgr;
                    }

                    if (mgr.EnableTime < tm)
                    {
                        tm = mgr.EnableTime;
                        outmgr = mgr;
                    }
                }
                #endregion

                // if not enough
                if (mRuntimeActionManager.Count <= MaxRuntimeActionManagerCount)
                {
                    mgr = gameObject.AddComponent<ActionManager>();
                    mRuntimeActionManager.Add(mgr);
                }
                else
                {
                    // set too old to false and return . just choose aggressive
                    outmgr.DisableAction(false);
                    mgr = outmgr;
                }
            }

            mgr.CommandTag = tag;

            return mgr;
        }

        /// <summary>
        /// 判断当前是否可以更改command. p为command指令的优先级
        /// 这个接口会被策划AI表中的命令执行频繁调用。
        /// </summary>
        public bool CanOverrideCommand(int p)
        {
            // Only an active main command with a higher priority blocks. With a running priority
            // of 5, p=4 is refused and p=5 is allowed. A command in its recovery phase never
            // blocks.
            if (RunningMainCommand != null)
            {
                if (!RunningMainCommand.IsReadyForNextCommand)
                {
                    if (p < RunningMainCommand.GetPriority())
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// 获取AI状态.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GameState.AI.AIStateManager.eAIExectureState GetAIExectureState(out int index)
        {
            // Not running, with index -1, when there is no AI, AI is disabled or no manager is
            // current. Otherwise the index and that manager's execute state are returned.
            if (mHasAIState == false || mAIState.enabled == false)
            {
                index = -1;
                return GameState.AI.AIStateManager.eAIExectureState.eNotRunning;
            }

            if (mAIState.CurrentAIManager == null)
            {
                index = -1;
                return GameState.AI.AIStateManager.eAIExectureState.eNotRunning;
            }

            index = mAIState.CurrentAIManagerIndex;
            return mAIState.CurrentAIManager.AIExectureState;
        }

        /// <summary>
        /// 设置怪物阵营值，并设置为选中特效状态(仅在怪物类型load过程中调用)
        /// </summary>
        public override void SetCampValue(int val)
        {
            // The 2D collider flag combines the camp value with a bit chosen by the entity type.
            // The selection colour is then set from the local player's view: friendly 2, enemy 1,
            // neutral 3. A creature the player has selected is re-selected so the colour change
            // shows.
            _mCampValue = val;
            //魔阵关系
            SetCollider2DFlag(_mCampValue | 1 << (int)mEntityAttr.type);
            //根据阵营变化选中特效
            PlayerAvatar player = GameState.PlayerAvatarControl.PlayerAvatar;
            if (player != null && player != this)
            {
                //判断角色和怪物的阵营关系并设置怪物选中特效色
                if (player.IsFriendly(this))
                {
                    //怪物为友方, 选中特效为绿色
                    SelectEffectType = 2;
                }
                else if (player.IsEnemy(this))
                {
                    //怪物为敌方, 选中特效为红色
                    SelectEffectType = 1;
                }
                else
                {
                    //是中立NPC, 不能选中主角选中特效色为蓝色
                    SelectEffectType = 3;
                }

                if (GameState.PlayerAvatarControl.IsSelected(this))
                {
                    GameState.PlayerAvatarControl.ReSelect(this);
                }
            }
        }

        /// <summary>
        /// AI相关功能.
        /// 服务器信息驱动客户端AI.相关更新
        /// </summary>
        /// <param name="AIType"></param>
        /// <param name="target"></param>
        /// <param name="extra0"></param>
        public virtual void EnterServerAIState(byte AIType, long target, int extra0)
        {
        }

        /// <summary>
        /// Hook for server-driven AI; empty here.
        /// </summary>
        public virtual void LeaveServerAIState(byte AIType)
        {
        }

        /// <summary>
        /// 上次使用攻击性技能
        /// </summary>
        /// <returns></returns>
        public virtual bool LastSkillIsAttack()
        {
            // Any id <= 0 counts as "no skill yet". mAttackModule must exist for positive ids.
            if (LastUsedSkillID <= 0)
            {
                return false;
            }
            return mAttackModule.IsAttack(LastUsedSkillID);
        }

        /// <summary>
        /// 动画是否在逻辑上处于忙碌状态
        /// </summary>
        /// <param name="checkFlag"></param>
        /// <returns></returns>
        public bool IsAnimatorLogicallyBusy(int checkFlag = 1)
        {
            // flag bit 1 (value 1) adds the mount check. Bit 2 (value 2) counts only a running
            // main command; without it, any main command counts. Moving, or any set abnormal flag,
            // is always busy. With the default of 1, a command in recovery still counts as busy.
            if (IsMoving)
                return true;

            bool checkMount = (1 & checkFlag) != 0;
            if (checkMount && IsMounting())
            {
                return true;
            }

            bool checkCommand = (2 & checkFlag) != 0;
            if (checkCommand)
            {
                if (IsRunningMainCommand)
                    return true;
            }
            else
            {
                if (CurrentMainCommand != null)
                {
                    return true;
                }
            }

            for (int i = 0; i < mAbnormalConditions.Length; ++i)
            {
                if (mAbnormalConditions[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mounting is refused when already mounted or while a main command is active.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public bool CanLogicallyMount()
        {
            if (IsMounting()) // 骑乘状态
                return false;

            if (IsRunningMainCommand) //或者在运行状态
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires the HUD to have been created.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void SetMonDelayTime(int sec)
        {
            _mHudHP.SetDelayTime(sec);
        }

        #region Lua obejct
        /// <summary>
        /// Freezes or resumes the actor's animator by setting its speed to 0 or 1; without an actor
        /// it does nothing.
        /// </summary>
        public void PauseAnimator(bool value)
        {
            if (m_hasActor)
            {
                actor.SetAnimatorSpeed(value ? 0.0f : 1.0f);
            }
        }

        /// <summary>
        /// Any non-zero mount id counts as mounted.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public bool IsMounting()
        {
            return mMountID != 0;
        }

        /// <summary>
        /// 设置骑乘(骑上或者下去)
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual void Mount(int id)
        {
            // The id is always recorded. A visible creature mounts unless the mount-hidden flag is
            // set. An invisible one with a non-zero id drops the mount model, and OnVisible mounts
            // it again using the stored id when the creature reappears.
            mMountID = id;

            if (IsVisible)
            {
                if (GetAbnormalCondition((int)eAbnormalConditions.eMountHidden) == false)
                {
                    m_actor.Mount(id, !IsVisible);
                }
            }
            else
            {
                if (mMountID != 0)
                {
                    m_actor.UnMount(false);
                }
            }
        }

        /// <summary>
        /// 设置骑乘(骑上或者下去)
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual void UnMount( bool isRestoreWeanpon = false)
        {
            // The id is cleared first. The model and shadow are touched only when the mount-hidden
            // flag is off: the shadow stops following rotation and returns to its normal scale.
            // The restore flag is not used.
            mMountID = 0;

            if (GetAbnormalCondition((int)eAbnormalConditions.eMountHidden) == false)
            {
                if (mShadowNode)
                {
                    mShadowNode.withRotation = false;
                    mShadowNode.transform.localScale = new Vector3(mShadowScale, mShadowScale, mShadowScale);
                }

                m_actor.UnMount(false);
            }
        }

        /// <summary>
        /// Shows or hides the mount model without changing mMountID, so the mount can be restored
        /// later.
        /// </summary>
        public void ShowMount(bool show)
        {
            if (show)
            {
                if (mMountID != 0)
                {
                    m_actor.Mount(mMountID, !IsVisible);
                }
            }
            else
            {
                m_actor.UnMount(false);
            }
        }

        /// <summary>
        /// Entering a train sets the on-train flag, which blocks walking, then hides the mount,
        /// followers and HUD. Leaving reverses all four.
        /// </summary>
        public virtual void EnableTrain(bool train)
        {
            if (train)
            {
                SetAbnormalCondition(eAbnormalConditions.eOnTrain, true);

                ShowMount(false);

                EnableAllFollow(false);
                SetHUDVisible(false);

            }
            else
            {
                SetAbnormalCondition(eAbnormalConditions.eOnTrain, false);
                ShowMount(true);

                EnableAllFollow(true);
                SetHUDVisible(true);
            }
        }
        #endregion

        #region Buffer

        /// <summary>
        /// Returns the attribute block's own buff list, so changes made through it change the
        /// network data. It is null until an attribute block exists.
        /// </summary>
        [GroupAttribute("网络数据"), DescriptorAttribute(Name = "身上的Buff")]
        [LuaInterface.NoToLuaAttribute]
        public List<otherPlayerbufferStruct> NetBufferInfo
        {
            get
            { 
                if (mEntityAttr == null)
                {
                    return null;
                }

                return mEntityAttr.buffs; 
            }
        }

        /// <summary>
        /// 创建BufferBit时调用(由netobject设置值)
        /// </summary>
        /// <param name="attr"></param>
        public override void InitWithAttr(entity_attr attr)
        {
            // Buff conditions are derived only when the incoming attributes already carry buffs.
            base.InitWithAttr(attr);

            if (mEntityAttr.buffs.Count > 0)
            {
                UpdateBuffer();
            }
        }

        /// <summary>
        /// 根据buff效果更新角色状态
        /// 创建BufferBit时进入这里
        /// </summary>
        /// <returns></returns>
        private void UpdateBufferNOAI()
        {
            // Without AI state, only the super effect is applied: the creature becomes
            // unselectable and is dropped as the player's target. No other abnormal flags are set
            // here.
            for (int i = 0; i < NetBufferInfo.Count; i++)
            {
                otherPlayerbufferStruct buffer = NetBufferInfo[i];

                for (int j = 0; j < buffer.effects.Count; j++)
                {
                    otherPlayerbufferStruct_Effect effect = buffer.effects[j];

                    eBufferEffect btype = (eBufferEffect)effect.type;
                    if (btype == eBufferEffect.bSuper)
                    {
                        mIsSelectable = false;
                        if (PlayerAvatarControl.HasPlayer)
                        {
                            if (PlayerAvatarControl.PlayerAvatar.CurrentTarget == this)
                            {
                                PlayerAvatarControl.PlayerAvatar.SetCurrentTarget(null as Creature);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every buff-driven flag is first cleared, then re-derived from all current buffs. A flag
        /// that stays set therefore fires two events, one off and one on. Frozen sets forbid-jump,
        /// weak sets unable-skill, and ice block sets five flags. Afterwards, running commands are
        /// checked, and a change of frozen-motion pauses the animator, or resumes it and returns to
        /// idle.
        /// </summary>
        private void UpdateBufferWithAI()
        {
            bool oldIcefroze = GetAbnormalCondition((int)eAbnormalConditions.eFrozenMotion);

            // 每次把所有状态同buff效果脱节
            SetAbnormalCondition(eAbnormalConditions.eSlient, false, true);
            SetAbnormalCondition(eAbnormalConditions.eDizzy, false, true);
            SetAbnormalCondition(eAbnormalConditions.eFear, false, true);
            SetAbnormalCondition(eAbnormalConditions.eForbidMove, false, true);
            SetAbnormalCondition(eAbnormalConditions.eForbidJump, false, true);
            SetAbnormalCondition(eAbnormalConditions.eSkillNoCD, false, true);
            SetAbnormalCondition(eAbnormalConditions.eUnableSkill, false, true);
            SetAbnormalCondition(eAbnormalConditions.eFrozenMotion, false, true);
            SetAbnormalCondition(eAbnormalConditions.eForbidTurnDir, false, true);
            SetAbnormalCondition(eAbnormalConditions.eForbidAwake, false, true);

            for (int i = 0; i < NetBufferInfo.Count; i++)
            {
                otherPlayerbufferStruct buffer = NetBufferInfo[i];
                for (int j = 0; j < buffer.effects.Count; j++)
                {
                    otherPlayerbufferStruct_Effect effect = buffer.effects[j];

                    eBufferEffect btype = (eBufferEffect)effect.type;

                    switch (btype)
                    {
                        case eBufferEffect.bSilence:
                            SetAbnormalCondition(eAbnormalConditions.eSlient, true, true);
                            break;
                        case eBufferEffect.bDizzy:
                            SetAbnormalCondition(eAbnormalConditions.eDizzy, true, true);
                            break;
                        case eBufferEffect.bFear:
                            SetAbnormalCondition(eAbnormalConditions.eFear, true, true);
                            break;
                        case eBufferEffect.bMoveForbid:
                            SetAbnormalCondition(eAbnormalConditions.eForbidMove, true, true);
                            break;
                        case eBufferEffect.bSuper:
                            mIsSelectable = false;
                            if (PlayerAvatarControl.HasPlayer)
                            {
                                if (PlayerAvatarControl.PlayerAvatar.CurrentTarget == this)
                                {
                                    PlayerAvatarControl.PlayerAvatar.SetCurrentTarget(null as Creature);
                                }
                            }
                            break;
                        case eBufferEffect.bFrozen:
                            SetAbnormalCondition(eAbnormalConditions.eForbidJump, true, true);
                            break;
                        case eBufferEffect.bSkillNoCd:
                            SetAbnormalCondition(eAbnormalConditions.eSkillNoCD, true, true);
                            break;
                        case eBufferEffect.bWeak:
                            SetAbnormalCondition(eAbnormalConditions.eUnableSkill, true, true);
                            break;
                        case eBufferEffect.bIceBlock:
                            SetAbnormalCondition(eAbnormalConditions.eForbidMove, true, true);
                            SetAbnormalCondition(eAbnormalConditions.eUnableSkill, true, true);
                            SetAbnormalCondition(eAbnormalConditions.eFrozenMotion, true, true);
                            SetAbnormalCondition(eAbnormalConditions.eForbidTurnDir, true, true);
                            SetAbnormalCondition(eAbnormalConditions.eForbidAwake, true, true);
                            break;
                    }
                }
            }

            OnAbnormalConditionChanged();

            bool newIcefroze = GetAbnormalCondition((int)eAbnormalConditions.eFrozenMotion);

            if (newIcefroze != oldIcefroze)
            {

                if (newIcefroze)
                {
                    PauseAnimator(true);
                }
                else
                {
                    PauseAnimator(false);
                    RunAnimatorIdle();
                }
            }
        }

        /// <summary>
        /// Selectability is restored first so that removing the last super buff makes the creature
        /// selectable again; the derive step clears it if a super buff remains.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void UpdateBuffer()
        {
            mIsSelectable = true;

            if (mHasAIState)
            {
                UpdateBufferWithAI();
            }
            else
            {
                UpdateBufferNOAI();
            }
        }

        /// <summary>
        /// 增加一个Buffer,返回1时表示添加失败，buff已经被server删掉了。
        /// </summary>
        /// <param name="buff"></param>
        [LuaInterface.NoToLuaAttribute]
        public virtual int AddBuffer(otherPlayerbufferStruct buff)
        {
            // While the stealth effect is active the buff is only recorded and 1 is returned, with
            // no effects or events. A buff whose handle already exists replaces the old entry and
            // raises an update. A new buff re-derives conditions before its config is checked;
            // missing config returns 0 with the buff still stored. Effects start only while
            // visible.
            if (IsStealthEffectActive == true)
            {
                NetBufferInfo.Add(buff);
                return 1;
            }

            BufferModel model = BufferModel.Instance();

            for (int i = 0; i < NetBufferInfo.Count; i++)
            {
                if (NetBufferInfo[i].buff_handle == buff.buff_handle)
                {
                    otherPlayerbufferStruct oldBuff = NetBufferInfo[i];
                    NetBufferInfo[i] = buff;
                    OnUpdateBuff(buff);
                    return 1;
                }
            }

            NetBufferInfo.Add(buff);
            UpdateBuffer();

            ConfigData.buffconfig config = BufferModel.Instance().GetBuffer(buff.id);
            if (config == null)
            {
                UnityEngine.Debug.LogErrorFormat("无法找Buffer配置 {0}", buff.id);
                return 0;
            }

            OnAddBuff(buff);

            ChangeBodyOnUpdateBuffer(buff);


            if (IsVisible)
            {
                stateEffect.StartBuff(buff.buff_handle, config, true, -1, 0, 0);
            }

            return 0;
        }

        /// <summary>
        /// 删除指定的buffer
        /// </summary>
        /// <param name="handle"></param>
        [LuaInterface.NoToLuaAttribute]
        public virtual void RemoveBuffer(long handle)
        {
            // Under the stealth effect the entry is just removed, with no effect cleanup,
            // condition update or events. Otherwise the effect ends, the entry is removed, and
            // conditions are re-derived even when the handle was not found; body change and
            // removal events follow only for a found buff.
            if (IsStealthEffectActive == true)
            {
                otherPlayerbufferStruct temp = null;
                for (int i = 0; i < NetBufferInfo.Count; i++)
                {
                    if (NetBufferInfo[i].buff_handle == handle)
                    {
                        temp = NetBufferInfo[i];
                        NetBufferInfo.RemoveAt(i);
                        return;
                    }
                }
            }
            else
            {

                otherPlayerbufferStruct buff = null;

                for (int i = 0; i < NetBufferInfo.Count; i++)
                {
                    if (NetBufferInfo[i].buff_handle == handle)
                    {
                        buff = NetBufferInfo[i];
                        DoRemoveBuffer(buff);
                        NetBufferInfo.RemoveAt(i);
                        break;
                    }

                }

                this.UpdateBuffer();


                if (buff != null)
                {
                    ChangeBodyOnRemoveBuffer(buff);
                    OnRemoveBuff(buff);
                }
            }
        }

        /// <summary>
        /// 按类型删除buffer，bufferType对应于表格shuaxin中的最后一列。
        /// </summary>
        /// <param name="bufferType">Buffers.</param>
        [LuaInterface.NoToLuaAttribute]
        public void RemoveOneTypeBuffer(int bufferType)
        {
            // Iterates backward because RemoveBuffer removes entries from the same list. Each
            // buff's config is assumed to exist.
            BufferModel model = BufferModel.Instance();

            for (int i = NetBufferInfo.Count - 1; i >= 0; i--)
            {
                otherPlayerbufferStruct bufferStruct = NetBufferInfo[i];

                ConfigData.buffconfig config = BufferModel.Instance().GetBuffer(bufferStruct.id);
                if (config.buffType == bufferType)
                {
                    RemoveBuffer(bufferStruct.buff_handle);
                }
            }
        }

        /// <summary>
        /// Restarts the visual effect of every current buff from the last entry to the first. With
        /// replace, existing effects are replaced.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        protected void RebuildEffectState(bool replace = false)
        {
            if (NetBufferInfo == null || NetBufferInfo.Count == 0)
            {
                return;
            }

            BufferModel model = BufferModel.Instance();

            for (int i = NetBufferInfo.Count - 1; i >= 0; i--)
            {
                otherPlayerbufferStruct buffer = NetBufferInfo[i];
                ConfigData.buffconfig config = model.GetBuffer(buffer.id);
                stateEffect.StartBuff(buffer.buff_handle, config, replace, -1, 0, 0);
            }
        }

        /// <summary>
        /// Stops the all buffer effect.
        /// </summary>
        public void StopAllBufferEffect()
        {
            // Stops the effects only; the buff list and conditions stay as they are.
            stateEffect.StopAllEffect();
        }


        /// <summary>
        /// Removes the all buffer.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void RemoveAllBuffer(bool flag)
        {
            // Ends each buff's effect, then clears the list once, re-derives conditions and raises
            // a single clear event. An empty list raises nothing.
            bool removed = NetBufferInfo.Count > 0;

            for (int i = 0; i < NetBufferInfo.Count; i++)
            {
                otherPlayerbufferStruct buff = NetBufferInfo[i];
                DoRemoveBuffer(buff);
            }

            if (removed)
            {
                NetBufferInfo.Clear();
                UpdateBuffer();

                OnClearBuff(flag);
            }
        }

        /// <summary>
        /// 删除指定的buffer (删除Effect)
        /// </summary>
        /// <param name="buff"></param>
        private bool DoRemoveBuffer(otherPlayerbufferStruct buff)
        {
            // Missing config logs and returns false without touching effects. Effects end only
            // while visible, since OnInVisible already stopped them.
            ConfigData.buffconfig config = BufferModel.Instance().GetBuffer(buff.id);
            if (config == null)
            {
                UnityEngine.Debug.LogErrorFormat("无法找Buffer配置 {0}", buff.id);
                return false;
            }

            if (IsVisible)
            {
                stateEffect.EndBuff(buff.buff_handle);
            }

            return true;
        }

        public void RevisitBuffer()
        {
            RevisitBuffer_Impl(false);
        }

        /// <summary>
        /// Effects are always rebuilt. Conditions are re-derived only outside the born path, which
        /// OnBodyPartChanged uses.
        /// </summary>
        protected void RevisitBuffer_Impl(bool IsCallFromBorn)
        {
            RebuildEffectState();
            if (IsCallFromBorn == false)
            {
                UpdateBuffer();
            }
        }

        /// <summary>
        /// Scratch list shared by every creature. GetAllBuffInfo clears it on each call and returns
        /// a copy, so results do not alias between calls.
        /// </summary>
        static private List<int> s_bufferRetForScript = new List<int>();

        /// <summary>
        /// 获取身上的buff信息.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public int[] GetAllBuffInfo(int id)
        {
            // Returns layer and reset time as flat pairs, one pair per matching buff. Two stacks
            // of the same id give [layer1, reset1, layer2, reset2], and no match gives an empty
            // array.
            s_bufferRetForScript.Clear();
            for (int i = 0; i < NetBufferInfo.Count; i++)
            {
                if (NetBufferInfo[i].id == id)
                {
                    s_bufferRetForScript.Add(NetBufferInfo[i].layer);
                    s_bufferRetForScript.Add(NetBufferInfo[i].reset_time);
                }
            }
            return s_bufferRetForScript.ToArray();
        }


        /// <summary>
        /// 获取身上的buff信息.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public int GetBuffInfo(int id, out int layer)
        {
            // Only the first matching buff is reported. No match returns -1 with a layer of 0.
            s_bufferRetForScript.Clear();
            for (int i = 0; i < NetBufferInfo.Count; i++)
            {
                if (NetBufferInfo[i].id == id)
                {
                    layer = NetBufferInfo[i].layer;
                    return NetBufferInfo[i].reset_time;
                }
            }
            layer = 0;
            return -1;
        }
        #endregion

        /// <summary>
        /// StateEffect.
        /// </summary>
        /// <value></value>
        [LuaInterface.NoToLuaAttribute]
        public StateEffectManager stateEffect
        {
            // Created and registered on first access, so recycling reaches it. Merely reading
            // stateEffect creates the manager.
            get
            {
                if (mStateEffect == null)
                {
                    mStateEffect = new StateEffectManager();
                    mStateEffect.OnAwake(this, true);
                    mEntityModules.Add(mStateEffect);
                }
                return mStateEffect;
            }
        }

        #region IObjectLookupItem Impl.

        /// <summary>
        /// Looks up by lookup id in the shared table that Awake and OnRespawn register with.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public static bool GetObject(int id, out Creature result)
        {
            IObjectLookupItem item;
            if (sLookup.Get(id, out item))
            {
                result = (Creature) (object) item;
                return true;
            }
            result = null;
            return false;
        }

        [LuaInterface.NoToLuaAttribute]
        public int objectLookupID { get; set; }

        /// <summary>
        /// Shared across all creatures. Awake and OnRespawn register instances, and OnDestroy
        /// removes them.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        private static Common.ObjectLookup sLookup = new Common.ObjectLookup();

        [HideInInspector]
        [LuaInterface.NoToLuaAttribute]
        public CreaturePtr ThisWeakPtr
        {
            get
            {
                return _mWeakPtr;
            }
        }

        #endregion
        protected Loaders.AssetMultiGameObjectRefLoaderMono m_gameObjectLoader;

        /// <summary>
        /// Adds the loader component on first access. OnRespawn and OnRecycle call into it only if
        /// it was ever created.
        /// </summary>
        protected Loaders.AssetMultiGameObjectRefLoaderMono gameObjectLoader
        {
            get
            {
                if (m_gameObjectLoader == null)
                {
                    m_gameObjectLoader = this.gameObject.AddComponent<Loaders.AssetMultiGameObjectRefLoaderMono>();
                }

                return m_gameObjectLoader;
            }
        }

        #region Lua Event Notifier

        /// <summary>
        /// The buff manager is always notified. The Lua call follows only when a method table
        /// exists and the script options accept this buff. The arguments are self, the add code,
        /// the handle as a string, the id, the count and the reset time.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void OnAddBuff(otherPlayerbufferStruct buf)
        {
            UnityCommon.SharedSingletonBehaviour<EntityBuffManager>.Instance.OnAddBuff(this, buf);
            if (_luaMethodTable == null)
            {
                return;
            }

            if (!entityScriptOptions.CheckToLua(buf))
            {
                return;
            }

            LuaInterface.LuaFunction func = _luaMethodTable.GetMethod(2);

            if (func == null)
            {
                return;
            }

            LuaInterface.LuaTable self = _luaMethodTable.GetLuaTable();
            LuaInterface.LuaState state = LuaClient.GetMainState();

            func.BeginPCall();
            func.Push(self);
            func.Push(BUFF_EVT_LUA_ADD);
            func.Push(buf.buff_handle.ToString());
            func.Push(buf.id);
            func.Push((int)buf.count);
            func.Push(buf.reset_time);

            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Same arguments as OnAddBuff with the update code. Here the script filter runs before the
        /// table check.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void OnUpdateBuff(otherPlayerbufferStruct buf)
        {
            UnityCommon.SharedSingletonBehaviour<EntityBuffManager>.Instance.OnUpdateBuff(this, buf);

            if (entityScriptOptions.CheckToLua(buf) == false)
            {
                return;
            }

            if (_luaMethodTable == null)
            {
                return;
            }

            LuaInterface.LuaFunction func = _luaMethodTable.GetMethod(2);

            if (func == null)
            {
                return;
            }

            LuaInterface.LuaTable self = _luaMethodTable.GetLuaTable();
            LuaInterface.LuaState state = LuaClient.GetMainState();

            func.BeginPCall();
            func.Push(self);
            func.Push(BUFF_EVT_LUA_UPDATE);
            func.Push(buf.buff_handle.ToString());
            func.Push(buf.id);
            func.Push((int)buf.count);
            func.Push(buf.reset_time);

            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// The remove call carries only the code, handle string and id, with no count or reset
        /// time.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void OnRemoveBuff(otherPlayerbufferStruct buf)
        {
            UnityCommon.SharedSingletonBehaviour<EntityBuffManager>.Instance.OnRemoveBuff(this, buf);

            if (_luaMethodTable == null)
            {
                return;
            }

            if (!entityScriptOptions.CheckToLua(buf))
            {
                return;
            }



            _luaMethodTable.Call<int, string, int>(2, BUFF_EVT_LUA_REMOVE, buf.buff_handle.ToString(), buf.id);
        }

        /// <summary>
        /// One clear event carries only the flag, not the individual buffs.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void OnClearBuff(bool flag)
        {
            UnityCommon.SharedSingletonBehaviour<EntityBuffManager>.Instance.OnClearBuff(this, flag);

            if (_luaMethodTable == null)
            {
                return;
            }

            _luaMethodTable.Call<int, bool>(2, BUFF_EVT_LUA_CLEAR, flag);
        }

        #endregion

        #region Method For Lua usage

        /// <summary>
        /// These getters forward straight to the attribute block, so they require mEntityAttr to
        /// exist.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public int GetAttrInt(int key)
        {
            return mEntityAttr.GetInt(key);
        }

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public uint GetAttrUInt(int key)
        {
            return mEntityAttr.GetUInt(key);
        }

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public float GetAttrFloat(int key)
        {
            return mEntityAttr.GetFloat(key);
        }

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public long GetAttrLong(int key)
        {
            return mEntityAttr.GetLong(key);
        }

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public ulong GetAttrULong(int key)
        {
            return mEntityAttr.GetULong(key);
        }

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public string GetAttrString(int key)
        {
            return mEntityAttr.GetString(key);
        }

        // for cmd eSetStealth 
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public virtual void SetStealth(bool flag, bool isSelf)
        {
            // Stealth is shown by hiding the creature with its shadow and HUD and deselecting it.
            // The isSelf flag is not used.
            SetVisible(!flag, true, true, true);
        }

        #endregion

        /// <summary>
        /// Will be override by CameraAction or TimeLine.
        /// </summary>
        /// <value></value>
        public Framework.IEntityWorld entityWorld { get; set; }

        /// <summary>
        /// 关闭effect，方便时间线使用.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool disableEffect { get; set; }
        
        /// <summary>
        /// 判断index是否为可见装备
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [LuaInterface.NoToLuaAttribute]
        public bool IsOutfitVisible(int index)
        {
            // With no hidden list every outfit is visible. Otherwise an index is visible unless it
            // is listed.
            if (m_invisbleOutfit == null)
            {
                return true;
            }

            return m_invisbleOutfit.Contains(index) == false;
        }





        /// <summary>
        /// Outfit Visibile Impl.
        /// </summary>
        protected List<int> m_invisbleOutfit;

        /// <summary>
        /// The caller's list is stored as is. Non-negative entries remove that body part now, while
        /// negative entries are markers: no flow, no halo or no rune. Flow is enabled unless the
        /// no-flow marker is present, and a null list re-enables it.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void SetOutfitInVisible(List<int> input, bool refresh)
        {
            m_invisbleOutfit = input;
            bool showFlow = true;

            // remove dest
            if (input != null)
            {
                for (int i = 0; i < input.Count; ++i)
                {
                    int index = input[i];

                    if (index >= 0)
                    {
                        eBodyParts bp = (eBodyParts)index;
                        RemoveBodyPart(bp);
                    }
                    else if (index == (int)GameDefine.eOutfit.eNoFlow)
                    {
                        showFlow = false;
                    }
                    else if (index == (int)GameDefine.eOutfit.eNoHalo)
                    {
                        haloModule.ClearHalo();
                    }
                    else if (index == (int)GameDefine.eOutfit.eNoRune)
                    {
                        runeModule.ClearRune();
                    }
                }
            }

            SetFlowEnabled(showFlow);

            if (refresh)
            {
                RefreshVisible();
            }
        }

        /// <summary>
        /// Empty hooks used by SetOutfitInVisible; overrides supply the behaviour.
        /// </summary>
        public virtual void RefreshVisible()
        {
        }

        public virtual void SetFlowEnabled(bool flag)
        {
        }

        /// <summary>
        /// Calls OnRecycle on each registered module without the rest of the creature's recycle
        /// steps.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void EntityModulesRecycle()
        {
            for (int i = 0; i < mEntityModules.Count; ++i)
            {
                mEntityModules[i].OnRecycle();
            }
        }

        /// <summary>
        /// 还HUD是否创建了，用于判断buff是否需要显示.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool HasHUD
        {
            get
            {
                return _mHasHUD;
            }
        }

        /// <summary>
        /// 是否在隐身效果字段内，用于buff加入作判断.
        /// </summary>
        public bool IsStealthEffectActive
        {
            // While true, AddBuffer and RemoveBuffer only edit the buff list and skip effects,
            // condition updates and events.
            get
            {
                return mIsStealthEffectActive;
            }
            set
            {
                mIsStealthEffectActive = value;
            }
        }

        /// <summary>
        /// 是否处于不可见状态.
        /// </summary>
        public bool IsHiding
        {
            // Hidden means culled or stealthed.
            get
            {
                return IsCulled || IsStealth;
            }
        }

        /// <summary>
        /// 是否被裁切
        /// </summary>
        public bool IsCulled
        {
            // The setter ignores the request when the value is unchanged, while stealthed, or
            // while a delayed cull is pending. It applies visibility immediately, without the fade
            // that SetCull uses.
            get { return mIsCulled; }
            set
            {
                if ((mIsCulled == value) || IsStealth || m_cullCoroutine != null)
                {
                    return;
                }

                mIsCulled = value;

                DOSetUnCull(!value);
            }
        }

        //裁切发生 => true/isImmediate || false
        public void SetCull(bool value, bool blockByLastCull = true, bool isImmediate = false)
        {
            // Same guards as the IsCulled setter, except that a pending cull blocks only when
            // blockByLastCull is true. The change goes through SetUnCull, so it fades unless
            // isImmediate is set.
            if ((mIsCulled == value) || IsStealth || (blockByLastCull && (m_cullCoroutine != null)))
            {
                return;
            }
            mIsCulled = value;

            SetUnCull(!value, isImmediate);
        }

        #region 可视相关
        /// <summary>
        /// Without a visibility module the creature counts as visible. Setting goes through
        /// SetVisible with shadow, HUD and deselect all on.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("Visibility")]
        public override bool IsVisible
        {
            get
            {
                if (mVisiblityModule == null)
                {
                    return true;
                }

                return mVisiblityModule.GetVisible();
            }
            set
            {
                SetVisible(value, true, true, true);
            }
        }

        /// <summary>
        /// Created and registered on first access, like visiblityModule.
        /// </summary>
        public EntityModule.HaloModule haloModule
        {
            get
            {
                if (mHaloModule == null)
                {
                    mHaloModule = new EntityModule.HaloModule(this);
                    mEntityModules.Add(mHaloModule);
                }
                return mHaloModule;
            }
        }

        public EntityModule.RuneModule runeModule
        {
            get
            {
                if (mRuneModule == null)
                {
                    mRuneModule = new EntityModule.RuneModule(this);
                    mEntityModules.Add(mRuneModule);
                }

                return mRuneModule;
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public void ChangeHalo(int haloID)
        {
            haloModule.SetHalo(haloID);
        }

        [LuaInterface.NoToLuaAttribute]
        public void ChangeRune(int runeID)
        {
            runeModule.SetRune(runeID);
        }

        /// <summary>
        /// Created and registered on first access. Many visibility calls therefore create it as a
        /// side effect.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public EntityModule.VisiblityModule visiblityModule
        {
            get
            {
                if (mVisiblityModule == null)
                {
                    mVisiblityModule = new EntityModule.VisiblityModule(this);
                    mEntityModules.Add(mVisiblityModule);
                }

                return mVisiblityModule;
            }
        }

        /// <summary>
        /// 反选角色
        /// </summary>
        protected void DeselectFromPlayerTarget()
        {
            // 判断角色是否存在
            if (!PlayerAvatarControl.HasPlayer)
            {
                return;
            }

            // Clears both the player's current target and preferred target when either is this
            // creature.
            var player = PlayerAvatarControl.PlayerAvatar;
            // 反选角色
            if (player.CurrentTarget == this)
            {
                player.SetCurrentTarget(null as Creature);
            }
            // 反选首选目标
            if (player.GetPreferredTarget() == this)
            {
                player.SetPreferredTarget(null);
            }
        }

        /// <summary>
        /// 设置模型的可见性(是否关闭所有Render)
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void SetRendererEnable(bool value, bool withShadow = true, bool withHUD = true, bool deselect = true)
        {
            // Renderers can be switched separately from shadow and HUD. Turning them off deselects
            // the creature unless told not to.
            var visiblity = visiblityModule;
            visiblity.SetRendererEnable(value);
            if (withShadow)
            {
                visiblity.SetShadowEnable(value);
            }
            if (withHUD)
            {
                visiblity.SetHUDEnable(value);
            }

            if (deselect && (!value))
            {
                DeselectFromPlayerTarget();
            }
        }

        /// <summary>
        /// Reads through visiblityModule, so it creates the module if needed.
        /// </summary>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public bool GetRendererEnable()
        {
            var visiblity = visiblityModule;
            return visiblity.GetRendererEnable();
        }

        /// <summary>
        /// 设置vis值 重写.
        /// </summary>
        /// <param name="value"></param>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void SetVisible(bool value, bool withShadow = true, bool withHUD = true, bool deselect = true)
        {
            // The previous visibility is captured first so OnVisible can tell whether the creature
            // just became visible. The result is read back from the module rather than assumed
            // from value.
            var visiblity = visiblityModule;
            var wasVisible = visiblity.GetVisible();
            visiblity.SetVisible(value);
            if (withShadow)
            {
                visiblity.SetShadowEnable(value);
            }
            if (withHUD)
            {
                visiblity.SetHUDEnable(value);
            }

            if (visiblity.GetVisible())
            {
                OnVisible(wasVisible);
            }
            else
            {
                OnInVisible(deselect);
            }
        }

        /// <summary>
        /// 设置是否可点击.  collider是否可用
        /// </summary>
        /// <param name="value"></param>
        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void SetSelectable(bool value)
        {
            // Clicking and selection depend on the capsule collider; without one this does
            // nothing.
            if (_mCharacterController != null)
            {
                _mCharacterController.enabled = value;
            }
        }

        /// <summary>
        /// 裁切相关逻辑.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isImmediate"></param>
        /// <returns></returns>
        public bool SetUnCull(bool value, bool isImmediate = false)
        {
            // Any pending delayed cull is cancelled first. Uncull applies at once and fades in
            // over 0.5 s. Cull is immediate when asked; otherwise it fades out over 0.75 s and
            // hides afterwards. On an inactive object only the fade starts and no delayed hide is
            // scheduled. Returns true in every case.
            if ( m_cullCoroutine != null )
            {
                this.StopCoroutine(m_cullCoroutine);
                m_cullCoroutine = null;
            }

            if (value)
            {
                DOSetUnCull(value);
                stateEffect.EnableFadeIn(0.5f, true);
            }
            else
            {
                if (isImmediate)
                {
                    DOSetUnCull(value);
                }
                else
                {
                    stateEffect.EnableFadeOut(0.75f, true);
                    if (this.gameObject.activeSelf == true)
                    {
                        m_cullCoroutine = this.StartCoroutine(DelaySetUnCull(0.75f, value));
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// Applies visibility through the module with a different second argument for hiding than
        /// for showing. It then runs the visible or invisible handler without deselecting.
        /// </summary>
        private void DOSetUnCull(bool value)
        {
            var visiblity = visiblityModule;
            var wasVisible = visiblity.GetVisible();
            if (value)
            {
                visiblity.SetVisible(value, false);
            }
            else
            {
                visiblity.SetVisible(value, true);
            }

            if (visiblity.GetVisible())
            {
                OnVisible(wasVisible);
            }
            else
            {
                OnInVisible(false);
            }
        }

        /// <summary>
        /// 延迟设置裁切.
        /// </summary>
        /// <param name="waitTime"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private IEnumerator DelaySetUnCull(float waitTime, bool value)
        {
            // Clears m_cullCoroutine only after the delayed hide, so IsCulled stays blocked for
            // the whole 0.75 s wait.
            yield return Yielders.GetWaitForSeconds(waitTime);
            DOSetUnCull(value);

            m_cullCoroutine = null;
        }

        /// <summary>
        /// Clears the flag and any pending delayed cull without touching visibility.
        /// </summary>
        public void ResetCulled()
        {
            mIsCulled = false;

            if (this.m_cullCoroutine != null)
            {
                this.StopCoroutine(m_cullCoroutine);
                m_cullCoroutine = null;
            }
        }

        /// <summary>
        /// Routes stealth changes through IsStealth so the abnormal event fires.
        /// </summary>
        protected virtual void OnStealthChange(bool newValue, bool oldValue)
        {
            IsStealth = newValue;
        }

        #endregion

        /// <summary>
        /// 供客户端驱动Drive的客户端角色,增加一个客户端Buff.
        /// </summary>
        public long AddClientBuff(int BuffID)
        {
            // Builds a buff with a client-generated handle and no effects, then adds it like a
            // network buff. The handle is returned for later RemoveBuffer calls.
            long bufferHandle = BufferControl.GeneraterClientBufferHandle();

            otherPlayerbufferStruct buff = new otherPlayerbufferStruct();
            buff.buff_handle = bufferHandle;
            buff.effects = new List<otherPlayerbufferStruct_Effect>();
            buff.id = BuffID;

            AddBuffer(buff);

            return bufferHandle;
        }

        /// <summary>
        /// Empty shader names return quietly and unknown shaders log a warning. Otherwise every
        /// renderer material of body attachments gets the shader and the configured colors and
        /// floats. Renderer.material returns per-renderer instances, so shared materials are not
        /// changed.
        /// </summary>
        protected void ReplaceShader_Impl( shaderconfig shaderCfg)
        {
            string request = shaderCfg.name;

            if (string.IsNullOrEmpty(request))
            {
                return;
            }

            var shader = CustomShaders.ShaderManager.Find(request);
            if (shader == null)
            {
                UnityEngine.Debug.LogWarningFormat("unable to find shader {0}", request);
                return;
            }

            // HERE WE NEED REF TO AVOID UPDATE BOUNDS.
            List<Material> mats = new List<Material>();

            actor.FilterAttachment(eRenderBody.eBody, (slot)=>
            {
                foreach (var i in slot.attachmentBehavior.RendererArray)
                {
                    var mat = i.material;
                    mats.Add(mat);
                }
            });

            var colors = shaderCfg.colors;
            var floats = shaderCfg.floats;

            for (int i = 0; i < mats.Count; ++i)
            {
                var mat = mats[i];
                mat.shader = shader;

                if (colors != null)
                {
                    for (int j = 0; j < colors.Count; ++j)
                    {
                        var current = colors[j];
                        mat.SetColor(current.hash, current.color);
                    }
                }


                if (floats != null)
                {
                    for (int j = 0; j < floats.Count; ++j)
                    {
                        var current = floats[j];
                        mat.SetFloat(current.hash, current.value);
                    }
                }
            }
        }

        /// <summary>
        /// Goes through the visibility module, which decides how shaders are applied.
        /// </summary>
        public void ReplaceShader(string shaderID)
        {
            visiblityModule.ReplaceShader(shaderID);
        }

        public void SetShadowVisible(bool isVisible)
        {
            visiblityModule.SetShadowEnable(isVisible);
        }

        /// <summary>
        /// Only on a change from hidden to visible: queued loads are flushed and buff effects
        /// replaced once the body is ready, a moving creature restarts its walk animation, and the
        /// mount model returns.
        /// </summary>
        protected void OnVisible(bool wasVisible)
        {
            if (!wasVisible && m_hasActor)
            {
                m_actor.FlushLoadQueue();

                if (m_actor.IsBodyReady())
                {
                    RebuildEffectState(true);
                }
            }

            if (!wasVisible && IsMoving)
            {
                GameState.Command.Command.RunWalkAnimator(this);
            }

            if (!wasVisible && mMountID != 0)
            {
                m_actor.Mount(mMountID, false);
            }
        }

        /// <summary>
        /// Deselects when asked, stops all buff effects, and drops the mount model while keeping
        /// the mount id.
        /// </summary>
        protected void OnInVisible(bool deselect)
        {
            if (deselect)
            {
                DeselectFromPlayerTarget();
            }

            StopAllBufferEffect();

            if (mMountID != 0)
            {
                actor.UnMount(true);
            }
        }

        #region Pool Object

        /// <summary>
        /// Re-registers with the lookup and creates a new weak pointer, since OnDestroy or
        /// recycling may have cleaned the old one.
        /// </summary>
        public override void OnRespawn()
        {
            if (m_gameObjectLoader != null)
            {
                m_gameObjectLoader.OnRespawn();
            }

            sLookup.OnAwake(this);

            base.OnRespawn();

            _mWeakPtr = new CreaturePtr(this);
        }

        /// <summary>
        /// Buffs, commands, movement and runtime managers are cleared first. The actor transforms,
        /// nodes, target, abnormal flags and modules are reset next. The loader despawns and the
        /// cull coroutine stops before base.OnRecycle, so the pooled object starts clean.
        /// </summary>
        public override void OnRecycle()
        {
            RemoveAllBuffer(true);
            NetBufferInfo.Clear();
            StopMainCommand();
            StopMoveCommand(false);

            mIsPosYLocked = false;

            StopMovement();

            DisableRuntimeActionManager();

            if (m_hasActor)
            {
                TransformUtil.Reset(m_actor.transform);
                TransformUtil.Reset(m_actor.GetModelRoot());
            }

            mBillBoardNode = null;
            mFloatingTextNode = null;
            mHitReactTimestamp = 0.0f;
            BodyMountInfo.Clear();
            mIsDeadCommandRunning = false;

            _mCurrentTarget = CreaturePtr.emptyptr;
            System.Array.Clear(mAbnormalConditions, 0, mAbnormalConditions.Length);

            for (int i = 0; i < mEntityModules.Count; ++i)
            {
                mEntityModules[i].OnRecycle();
            }
            
            if(m_gameObjectLoader != null)
            {
                m_gameObjectLoader.OnDespawn();
            }

            m_invisbleOutfit = null;
            disableEffect = false;

            if (m_cullCoroutine != null)
            {
                this.StopCoroutine(m_cullCoroutine);
            }

            m_cullCoroutine = null;

            base.OnRecycle();
        }

        #endregion

        /// <summary>
        /// Same blocks as CanWalk except on-train.
        /// </summary>
        public bool CanMount
        {
            get
            {
                if (!IsDead && !mAbnormalConditions[(int)eAbnormalConditions.eForbidMove]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eDizzy]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eRestats]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eTeleported]
                    && !mAbnormalConditions[(int)eAbnormalConditions.eFear])
                    return true;
                else
                    return false;
            }
        }

        [LuaInterface.NoToLuaAttribute]
        /// <summary>
        /// 自动战斗的时候没有对于命令衔接做优化，为了让战士使用普通攻击1-2-3-4-1的序列
        /// mAttackQueue 添加了最后一次攻击的历史序列, 注意 mAttackQueue 比较特殊,
        /// 他的数值是3意味着最后一次命令的行为是3号行为.
        /// 如果连击技和command之间会宗有Idle Command 本方法会返回true意味着上一次Command是收招的Idle(非Start)，AI允许使用新的一轮的连击技能.
        /// </summary>
        /// <returns>是否是普通攻击逻辑上的结束</returns>
        public bool IsNormalAttackComboComplete()
        {
            // Without an attack module the combo counts as complete. Otherwise it is complete when
            // the next attack index has wrapped to 0.
            if (mAttackModule == null)
            {
                return true;
            }
            return mAttackModule.GetNextAttackIndex() == 0;
        }

        /// <summary>
        /// Truncates the position to grid tiles; with a grid unit of 2, x 5.9 maps to tile 2.
        /// Negative coordinates truncate toward zero.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public int GetRegionIdx()
        {
            var pos = transform.position;

            var tileX = (int)(pos.x / GridMap.GRIDUNIT);
            var tileZ = (int)(pos.z / GridMap.GRIDUNIT);
            return GameState.SceneModel_M3.Instance().GetRegionIdx(tileX, tileZ);
        }

        /// <summary>
        /// 是否属于某一区域，客户端使用.
        /// </summary>
        /// <param name="etype"></param>
        /// <returns></returns>
        [LuaInterface.NoToLuaAttribute]
        public bool IsAreaType(ConfigData.eAreaAttribute etype)
        {
            // A positive region matches when its config lists the attribute. Region 0 or below
            // matches only attribute value 0.
            int RegionIdx = GetRegionIdx();
            
            if (RegionIdx > 0)
            {
                ConfigData.sceneareaconfig sceneareaconfig = GameState.SceneModel_M3.Instance().sceneAreaConfig.Get(RegionIdx);
                
                if (sceneareaconfig != null && sceneareaconfig.attributes.Contains((int)etype))
                {
                    return true;
                }
            }
            else
            {
                if (etype == (eAreaAttribute)0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 临时设置Skill的CD时间，客户端DEBUG指令使用.
        /// </summary>
        /// <param name="skillId"></param>
        /// <param name="cd"></param>
        public void SetSkillUsageCD(int skillId, float cd)
        {
            // LastUseTime is placed so that CDTime - cd seconds have already passed. With CDTime
            // 10, cd 3 and now 100, LastUseTime becomes 93, leaving 3 seconds. A cd of zero also
            // resets the normal-attack queue for that skill.
            if (mSkillModule == null)
            {
                return;
            }

            SkillUsage skillUsage;
            if (mSkillModule.SkillUseInfo.TryGetValue(skillId, out skillUsage))
            {
                skillUsage.LastUseTime = Time.unscaledTime - skillUsage.CDTime + cd;

                if (Mathf.Abs(cd) <= float.Epsilon)
                {
                    mAttackModule.CheckAndResetNormalAttackQueue(skillId);
                }
            }
        }

        /// <summary>
        /// Ignored before the skill module exists.
        /// </summary>
        public void SetUsableDartSkill(SkillUsage dartUsageSkill)
        {
            if (mSkillModule != null)
            {
                mSkillModule.UsableDartSkill = dartUsageSkill;
            }
        }

        /// <summary>
        /// Requires a target, a usable skill, a passing skill condition and a config. Distance is
        /// measured to the target's edge, never below 0, and compared with UsableSkill's cast range
        /// plus the dart's moveDis × 0.01. With range 2, moveDis 300 and edge distance 4.5 it
        /// fails. A navmesh ray that hits anything between the two also fails.
        /// </summary>
        public bool CheckUsageDartSkill(SkillUsage dartUsageSkill)
        {
            if (CurrentTarget == null)
            {
                return false;
            }

            if (!IsSkillUsable(dartUsageSkill))
            {
                return false;
            }

            if (!SkillCondition.CheckCondition(CurrentTarget, dartUsageSkill.ID))
            {
                return false;
            }

            skillconfig skillconf = SkillModel.Instance().GetSkill(dartUsageSkill.ID, true);
            if (skillconf == null)
            {
                return false;
            }

            Vector3 pos = ThisTransform.position;
            Vector3 targetPos = CurrentTarget.ThisTransform.position;
            float targetRadius = CurrentTarget.RadiusForSkillCollision;
            float dist = Mathf.Max((pos - targetPos).magnitude - targetRadius + 0.01f, 0);
            if ((UsableSkill.CastRange + skillconf.moveDis * 0.01f) < dist)
            {
                return false;
            }

            NavMeshHit hitInfo;
            bool hit = NavMesh.Raycast(pos, targetPos, out hitInfo, NavMesh.AllAreas);
            if (hit)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 复用实体是更新信息.
        /// 计算技能数据
        /// </summary>
        public void UpdateWithNetSkillList(object[] datalist)
        {

            // Keeps the existing modules so per-skill state survives. Only the attack list is
            // reset and rebuilt from the network entries.
            if (mAttackModule == null)
            {
                mAttackModule = new EntityModule.AttackModule();
            }

            if (mSkillModule == null)
            {
                mSkillModule = new EntityModule.SkillModule();
            }
            mAttackModule.Reset();

            for (int i = 0; i < datalist.Length; i++)
            {
                object[] info = (object[])datalist[i];

                SkillUsage skill = SkillInterface.UpdateEntitySkill(this, info);

                switch (skill.slotType)
                {
                    case SkillSlotType.eAttack:
                        mAttackModule.mNormalAttackIDList.Add((int)skill.ID);
                        break;
                    case SkillSlotType.eAwakeEnter:
                        mSkillModule.AwakeEnterSkillId = skill.ID;
                        break;
                    default: break;
                }
            }

            mAttackModule.Initialize();
            mSkillModule.Initialize();
        }

        /// <summary>
        /// 发送MoveTo给服务器, 此功能仅用于编辑器内.
        /// </summary>
        /// <param name="StartPos"></param>
        [LuaInterface.NoToLuaAttribute]
        public void SendNextPosToServer(Vector3 StartPos)
        {
            // Acts only when a navmesh walk is on the move layer.
            WalkNavMeshCommand curcommand = RunningMoveCommand as WalkNavMeshCommand;

            if (curcommand != null)
            {
                curcommand.SendToServer(StartPos);
            }
        }

        #region lua debug

        [LuaInterface.NoToLuaAttribute(Bridge = true)]
        public void RefreshHUDCondition()
        {
            HUDCanvasConditionConfig.Instance.RefreshHUDCondition(this);
        }
        #endregion
    }
}
