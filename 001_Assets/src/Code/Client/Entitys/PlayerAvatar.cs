using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GameState;
using DG.Tweening;
using ActorSystem;
using Framework;
using ConfigData;
using AdvancedInspector;
using Common;
using GameLogic;
using GameCore;
using GameState.AI;
using NetWorkUnit;
using SkillMgt;
using PathFinder;
using EntityModule;

namespace GameLogic
{
    [AdvancedInspectorAttribute(false)]
    public class PlayerAvatar : Avatar
    {
        public bool ShowGotoMarker = true;
        private static monster_attr mPetAttr;
        [HideInInspector]
        public ActorFormation actorFormation;

        protected GameObject DirectionArrow;

        [HideInInspector]
        protected bool mRequestSwitchWeapon = false;
        [HideInInspector]
        protected bool mSwitchingWeapon = false;


        protected int mScheduledSkill = -1;
        protected float mScheduledSkillSetTime;

        // 流泪属性提示
        protected Queue<string> FlowAttrQueue = new Queue<string>();
        protected Coroutine FlowAttrCoroutine;
        float StateEffectFlashColor_PlayerTimeStamp;
        internal static float StateEffectFlashColor_PlayerInterval = 0.5f;
        public delegate bool EntityFilter(Creature ent);

        public GameState.Command.TailCommand mTailCommand;
        [AdvancedInspector.GroupAttribute("debug")]
        public int AIConfigID = -1;
        protected CreaturePtr _mPreferredTarget = CreaturePtr.emptyptr;

        private float AverageAwareRange = 0;
        protected bool mAIUseAttackOnly;
        private float AutoSelectEnemyRange;
        private float AutoDeselectEnemyRange;

        public bool StopCheckEntityInRangeWhenAIRunning = true;
        public int CheckEntityInRangeTypo = EntityDefines.CampHostileValue | EntityDefines.CampPlayerFoeValue;

        /// <summary>
        /// 获取和设立玩家的宠物属性
        /// </summary>
        /// <value>The pet attr.</value>
        public static monster_attr petAttr
        {
            set
            {
                mPetAttr = value;
            }

            get
            {
                return mPetAttr;
            }
        }

        public PlayerAvatar() : base()
        {
        }

        [InspectAttribute]
        void DebugStopMove()
        {
            this.StopMove(true, true);
        }

        #region Netpak_AllStateDesc.cs 网络包数据定义

        /// <summary>
        /// 攻击速度
        /// </summary>
        /// <value>The attack speed.</value>
#if UNITY_EDITOR
        [AdvancedInspector.InspectorDisplayName("攻击速度")]
#endif
        [HideInInspector]
        public override float AttackSpeed
        {
            get
            {
                return attribute.attackSpeed * 0.001f;
            }
        }

        #endregion



        /// <summary>
        /// 和网络StateAttr当前值一致
        /// </summary>
        #if UNITY_EDITOR
        [AdvancedInspector.InspectorDisplayName("HP")]
        [AdvancedInspector.InspectAttribute(AdvancedInspector.InspectorFlags.Show|AdvancedInspector.InspectorFlags.ReadOnly)]
        #endif
        public override UInt64 HP
        {
            get
            {
                if (attribute == null)
                {
                    return 0;
                }
                else
                {
                    return (uint)attribute.hp;
                }

            }
        }
        /// <summary>
        /// 和网络StateAttr当前值一致
        /// </summary>
        #if UNITY_EDITOR
        [AdvancedInspector.InspectorDisplayName("MaxHP")]
        [AdvancedInspector.InspectAttribute(AdvancedInspector.InspectorFlags.Show | AdvancedInspector.InspectorFlags.ReadOnly)]
        #endif
        public override UInt64 MAXHP
        {
            get
            {
                if (attribute == null)
                {
                    return 0;
                }
                return (uint)attribute.maxHP;
            }
        }
        /// <summary>
        /// 和网络StateAttr当前值一致
        /// </summary>
        #if UNITY_EDITOR
        [AdvancedInspector.InspectorDisplayName("MP")]
        [AdvancedInspector.InspectAttribute(AdvancedInspector.InspectorFlags.Show | AdvancedInspector.InspectorFlags.ReadOnly)]
        #endif
        public override uint MP
        {
            get
            {
                if (attribute == null)
                {
                    return 0;
                }
                return (uint)attribute.mp;
            }

        }

        /// <summary>
        /// 加速网络限定
        /// </summary>
        protected override bool IsNetworkStateKickable
        {
            get
            {
                return (attribute.state & (long)(eStateType.EST_CANNOT_BE_KICK)) != 0;
            }
        }
        /// <summary>
        /// 硬直状态网络限定
        /// </summary>
        protected override bool IsNetworkStateHitReact
        {
            get
            {
                return (attribute.state & (long)(eStateType.EST_HIT_UNMOVE)) != 0;
            }
        }


        /// <summary>
        /// 战斗状态网络限定
        /// </summary>
        public override bool IsNetworkStateBattle
        {
            get
            {
                return (attribute.state & (long)(eStateType.EST_FIGHTPOSE)) != 0;
            }
        }

        /// <summary>
        /// 是否在切换武器途中
        /// </summary>
        #if UNITY_EDITOR
        [AdvancedInspector.InspectorDisplayName("SwitchingWeapon")]
        #endif
        public bool SwitchingWeapon { get { return mSwitchingWeapon; } set { mSwitchingWeapon = value; } }

        internal SkillControl.SkillUsage ScheduledSkill
        {
            get
            {
                if (mScheduledSkill <= 0)
                {
                    return null;
                }

                else if (Time.time - mScheduledSkillSetTime > OptionInterface.PlayerAI_ScheduleSkillLife)
                {
                    mScheduledSkill = -1;
                    return null;
                }
                else
                {
                    SkillControl.SkillUsage s = FindUsableSkill(mScheduledSkill);
                    return s;
                }

            }
            set
            {
                if (value != null)
                {
                    mScheduledSkillSetTime = Time.time;
                    mScheduledSkill = value.ID;
                }
                else
                {
                    mScheduledSkill = -1;
                }
            }
        }

        [LuaInterface.NoToLua]
        public void SetPreferredTarget(Creature so)
        {
            if (so == null)
            {
                _mPreferredTarget = CreaturePtr.emptyptr;
            }
            else
            {
                _mPreferredTarget = so.ThisWeakPtr;
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public Creature GetPreferredTarget()
        {
            if (_mPreferredTarget.IsVaild == false)
                return null;

            Creature targetObj = _mPreferredTarget.Object;

            if (targetObj.IsDead || targetObj.IsSelectable == false)
            {
                _mPreferredTarget = CreaturePtr.emptyptr;
                return null;
            }

            if ((targetObj.ThisTransform.position - this.ThisTransform.position).magnitude > AutoDeselectEnemyRange)
            {
                _mPreferredTarget = CreaturePtr.emptyptr;
                return null;
            }

            return targetObj;
        }
        public override void InitShadow(int shadowType)
        {
            base.InitShadow(shadowType);

            if (this.DirectionArrow == null)
            {
                var directionArrow = EntityStaticPrefabs.Instance.CreateDirectionalEffect();
                directionArrow.transform.SetParent(this.transform, false);
                DirectionArrow = directionArrow.gameObject;
            }
        }

        protected override void SetupShadow()
        {
            if (mShadowType >= 0)
            {
                m_actor.EnableShadow(false, false);
                if (mShadowNode == null)
                {
                    ShadowNode node = EntityStaticPrefabs.Instance.CreateShadowNode(mShadowType);
                    if (node != null)
                    {
                        node.SetupRoot(this.transform);
                        mShadowNode = node;
                        mShadowScale = node.transform.localScale.x;
                    }
                }
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public override void SetCurrentTargetPtr(CreaturePtr value, bool postMessage = true)
        {
            if (this._mCurrentTarget != value)
            {
                if (value.IsVaild && value.Object.IsSelectable == false)
                {
                    return;
                }

                CreaturePtr oldTarget = this._mCurrentTarget;
                base.SetCurrentTargetPtr(value, true);

                var myPlayer = PlayerAvatarControl.PlayerAvatar;
                if (value.Object == null || (myPlayer.LastAttackedTargetHandle > 0 && myPlayer.LastAttackedTargetHandle != value.Object.Handle))
                {
                    myPlayer.LastAttackedTargetHandle = 0; //切换的其它单位时候，将强制对方跳出
                }
                
                PlayerAvatarControl.SwapSelectionEffect(oldTarget, this._mCurrentTarget);
                if (postMessage)
                {
                    if (this._mCurrentTarget.IsVaild == false)
                        PlayerInput.OnSelectTarget(0);
                    else
                        PlayerInput.OnSelectTarget(this._mCurrentTarget.Object.Handle);
                }
            }
        }


        #region Component_Life_Function

        protected override void Awake()
        {
            base.Awake();

            actorFormation = this.gameObject.AddComponent<ActorFormation>();

            actorFormation.AddPoint(0, 2, 1);
            actorFormation.AddPoint(-2, 2, 1);
            actorFormation.AddPoint(2, 2, 1);

            actorFormation.AddPoint(-2, 0, 0);
            actorFormation.AddPoint(2, 0, 0);

            actorFormation.AddPoint(0, -2, 2);
            actorFormation.AddPoint(-2, -2, 2);
            actorFormation.AddPoint(2, -2, 2);

            actorFormation.DoneAddPoint();

            SceneRender.ShadowMgr.Instance.SetFollowTarget(this.ThisWeakPtr);
        }

        protected override void Update()
        {
            base.Update();
            UpdateAudioListener();

            if (RunningMainCommand == null && HasAIModuleRunning() < 0 && mTailCommand != null)
            {
                var t = mTailCommand;
                mTailCommand = null;
                t.Apply(this);
            }
        }

        protected override void OnDestroy()
        {
            EntityModulesRecycle();
            SceneRender.ShadowMgr.Instance.SetFollowTarget(null);
            RelieveAttack();
            this.StopAllCoroutines();
            base.OnDestroy();
        }

        #endregion

    

        public override void ChangeDir(int dir, bool now)
        {
            if (GetAbnormalCondition(AbnormalConditions.DISABLE_ROTATE))
            {
                return;
            }
            base.ChangeDir(dir, now);
        }

        public override void Relocate()
        {
            float tmpx = attribute.x * 0.01f;
            float tmpz = attribute.y * 0.01f;
            this._SetLocationXZ(tmpx, tmpz);
            MoveSpeed = (float)(attribute.moveSpeed) * 0.01f;
        }
       
      

        public override void RunCommand(GameState.Command.Command command)
        {
            if (command.CommandType != GameState.Command.eCommandType.eTeleportCommand && mAbnormalConditions[AbnormalConditions.CANNOT_MOVE])
            {
                return;
            }

            if (StorySystem.Instance.IsPlayStory())
            {
                return;
            }

            base.RunCommand(command);
        }

        public override void StartMoveTween(UnityEngine.Vector3 target, Ease easeFunc, float moveSpeed, bool isOnGround = true)
        {
            PlayerAvatarControl.StopGotoEffect();

            base.StartMoveTween(target,easeFunc,moveSpeed,isOnGround);
        }

        protected override void StopMoveCommand(bool restoreIdle = false)
        {
            PlayerAvatarControl.StopGotoEffect();
            base.StopMoveCommand(restoreIdle);
        }
       
        public override bool CommandSwitchWeapon()
        {
            return true;
        }
        
        public override bool CommandIdle()
        {
            return CommandAny(PetConstSet.CONST_ACTION_ID_IDLE, 0, null, null, null);
        }

        protected override bool RunWalkCommand(Vector3 target, int animatorID = ActorAniNameIDs.WALK)
        {
            if (FindPath(Common.PhysicsUtil.GetTerrainPosition(target)) == true)
            {
                var c = GameState.Command.WalkNavMeshCommand.Create();
                c.Init(this, EntityConfigCommon.walkCommandFlague, ActorAniNameIDs.WALK, target);
                this.RunCommand(c);

                if (ShowGotoMarker)
                {
                    PlayerAvatarControl.PlayGotoEffect(target);
                    ShowGotoMarker = false;     //close this throughout this walk
                }
                return true;
            }

            PlayerAvatarControl.StopGotoEffect();
            return false;
        }

        public override bool CommandDead(int kick, bool dispear, Int64 killer)
        {
            RelieveAttack();

            if (PlayerAvatarControl.IsJoyMove)
            {
                PlayerAvatarControl.OnJoystickMoveEnd();
            }

            return base.CommandDead(kick, dispear,killer);
        }

        public override bool CommandCondition()
        {
            if (SwitchingWeapon)
            {
                MsgDispatcher.SendMessage(GlobalEventType.SHOW_TIPS_MESSAGE, Language.Get("skillUse_SwitchWeapon"));
                return false;
            }

            if (this.IsDead)
            {
                MsgDispatcher.SendMessage(GlobalEventType.SHOW_TIPS_MESSAGE, Language.Get("skillUse_Dead"));
                return false;
            }

            if (CanUseSkill == false)
            {
                MsgDispatcher.SendMessage(GlobalEventType.SHOW_TIPS_MESSAGE, Language.Get("skillUse_Disabled"));
                return false;
            }

            if (!CanOverrideCommand(Entity.PRIORITY_COMMAND_SKILL))
            {
                return false;
            }

            if (GetAbnormalCondition(AbnormalConditions.DISABLE_SKILL))
            {
                return false;
            }

            return true;
        }

        public override bool CommandSkill(int skillID, int skillLevel, bool isChainSkill, Int64 targetHandle = 0, float targetX = -1, float targetZ = -1)
        {
            if (!CommandCondition())
            {
                return false;
            }
            bool ret = CommandClientSkill(skillID, skillLevel, isChainSkill, targetHandle, targetX, targetZ);
            return ret;
        }

        protected override void HandleCollectionState(uint curState, uint oldState)
        {
            bool curIsCollectionState = EntityDefines.IsCollectionState(curState);
            bool oldIsCollectionState = EntityDefines.IsCollectionState(oldState);
            if (oldIsCollectionState && !curIsCollectionState)
            {
                // 表明玩家完成了采集或者采集被打断了
                if (this.CurrentMainCommand is GameState.Command.CollectCommand)
                {
                    this.StopMainCommand();
                }

                OnEntityEvent(ConfigData.EntityEventType.COLLECT_STATE_END);
            }
        }

        public void WalkAnimation(bool start = true)
        {
            if (start)
            {
                RunAnimator(ActorAniNameIDs.WALK, false, 1.0f);
            }
            else
            {
                RunAnimatorIdle();
            }

        }

        #region Init_Component
        public override void InitComponents(int behaviorCount, bool collider2D, bool collider3D)
        {
            base.InitComponents(behaviorCount, collider2D, collider3D);
            m_actor.SetPreloadExtendAnimations(true);
        }

        private void InitBehaviors()
        {
            InitialBehaviorTree(BehaviorConstDefine.CONST_INIT_BEHAVIOR_TREE_PLAYER);
        }

        public override void InitVisible()
        {
            base.InitVisible();
            if (OptionInterface.Player_Enable_Dust)
            {
                mStateEffect.EnableEffect((uint)FxKind.CONTINUE_DUST, 10, null);
            }
            SupportCameraAction = true;
        }
        #endregion

        int OnBehaviorEvent(int which, string eventname)
        {
            return 0;
        }


        public override void OnStateChange(uint new_value, uint old_value)
        {
            base.OnStateChange(new_value, old_value);
            MsgDispatcher.SendMessage(GlobalEventType.ENTITY_CHANGE_STATE, new object[] { new_value, old_value });
        }

        public List<FormationUnit> CapturePosition(Vector3 target)
        {
            this.actorFormation.CapturePosition(target);

            return actorFormation.formationRuntime;
        }




        #region Display

        public void ShowDirectionArrow(bool flag)
        {

            if (StorySystem.Instance.IsPlayStory() || StorySystem.Instance.IsPlayJump()) 
            {
                DirectionArrow.SetActive(false);
                return;
            }
            
            if (DirectionArrow.activeSelf != flag)
            {
                DirectionArrow.SetActive(flag);
            }
        }
        
        /// <summary>
        /// for chase complete
        /// </summary>
#if UNITY_EDITOR
        [AdvancedInspector.InspectorDisplayName("当指令终止")]
        #else
        [LuaInterface.NoToLuaAttribute]
        #endif
        public override void OnMoveCommandStop(GameState.Command.eCommandType type, GameState.Command.eCommandType nextType)
        {
            PlayerAvatarControl.StopGotoEffect();
            base.OnMoveCommandStop(type, nextType);
        }


        /// <summary>
        /// 当移动命令结束
        /// </summary>
#if UNITY_EDITOR
        [AdvancedInspector.InspectorDisplayName("当移动命令结束")]
        #else
        [LuaInterface.NoToLuaAttribute]
        #endif
        public override void OnMoveCommandEnd(GameState.Command.eCommandType type)
        {
            PlayerAvatarControl.StopGotoEffect();
            base.OnMoveCommandEnd(type);
        }

        #endregion

        #region message

        private IEnumerator FlowTextQueue()
        {
            while (FlowAttrQueue.Count > 0)
            {
                var text = FlowAttrQueue.Dequeue();
                yield return Yielders.GetWaitForSeconds(OptionInterface.PlayerDisplay_HUD_AttrChange_Delay);
            }

            FlowAttrCoroutine = null;
        }

        public override void OnIntChange(int key, int newvalue, int oldvalue)
        {
            if (OptionInterface.PlayerDisplay_HUD_AttrChange_Delay > 0)
            {
                var item = CommonConfigModel.GetEntity_attr_desc(key);
                if (item != null)
                {
                    string message = null;
                    if (item.show_type == 0)
                    {
                        int v = newvalue - oldvalue;
                        if (v >= 0)
                        {
                            message = string.Format(item.up_desc, item.desc, v);
                        }
                        else
                        {
                            message = string.Format(item.down_desc, item.desc, v);
                        }
                    }
                    else
                    {
                        message = string.Format(item.num_desc, item.desc, newvalue);
                    }
                    FlowAttrQueue.Enqueue(message);

                    if (FlowAttrCoroutine == null)
                    {
                        FlowAttrCoroutine = StartCoroutine(FlowTextQueue());
                    }
                }
            }
            base.OnIntChange(key, newvalue, oldvalue);
        }

        [LuaInterface.NoToLua]
        public override void OnBodyPartChanged(ActorSystem.AttachmentSlot slot, bool changeSkeleton)
        {
            base.OnBodyPartChanged(slot, changeSkeleton);
        }
        [LuaInterface.NoToLua]
        public override void OnAttachmentChanged(ActorSystem.AttachmentSlot slot, bool changeSkeleton)
        {
            base.OnAttachmentChanged(slot, changeSkeleton);
        }

        public override void OnMountCallback(AttachmentSlot slot, bool changeSkeleton)
        {
            base.OnMountCallback(slot, changeSkeleton);
         
        }

        [LuaInterface.NoToLua]
        public override void OnUIntChange(int key, uint newvalue, uint oldvalue)
        {
            if (OptionInterface.PlayerDisplay_HUD_AttrChange_Delay > 0)
            {
                var item = CommonConfigModel.GetEntity_attr_desc(key);
                if (item != null)
                {
                    string message = null;
                    if (item.show_type == 0)
                    {
                        int v;
                        if (newvalue > oldvalue)
                        {
                            v = (int)(newvalue - oldvalue);
                        }
                        else
                        {
                            v = -(int)(oldvalue - newvalue);
                        }

                        if (v >= 0)
                        {
                            message = string.Format(item.up_desc, item.desc, v);
                        }
                        else
                        {
                            message = string.Format(item.down_desc, item.desc, v);
                        }

                    }
                    else
                    {
                        message = string.Format(item.num_desc, item.desc, newvalue);
                    }
                    FlowAttrQueue.Enqueue(message);
                    if (FlowAttrCoroutine == null && this.isActiveAndEnabled)
                    {
                        FlowAttrCoroutine = StartCoroutine(FlowTextQueue());
                    }

                }
            }
         
            

            base.OnUIntChange(key, newvalue, oldvalue);
        }
        [LuaInterface.NoToLua]
        public override void OnLongChange(int key, long newvalue, long oldvalue)
        {
            if (OptionInterface.PlayerDisplay_HUD_AttrChange_Delay > 0)
            {
                var item = CommonConfigModel.GetEntity_attr_desc(key);
                if (item != null)
                {
                    string message=null;
                    if (item.show_type == 0)
                    {
                        long v = newvalue - oldvalue;
                        if (v >= 0)
                            message = string.Format(item.up_desc, item.desc, v);
                        else
                            message = string.Format(item.down_desc, item.desc, v);
                    }
                    else
                    {
                        message = string.Format(item.num_desc, item.desc, newvalue);
                    }

                    FlowAttrQueue.Enqueue(message);

                    if (FlowAttrCoroutine == null)
                    {
                        FlowAttrCoroutine = StartCoroutine(FlowTextQueue());
                    }
                }
            }
            base.OnLongChange(key, newvalue, oldvalue);
        }

        [LuaInterface.NoToLua]
        public override void OnUlongChange(int key, ulong newvalue, ulong oldvalue)
        {
            if (OptionInterface.PlayerDisplay_HUD_AttrChange_Delay > 0)
            {
                var item = CommonConfigModel.GetEntity_attr_desc(key);
                if (item != null)
                {
                    string message;
                    if (item.show_type == 0)
                    {
                        long v ;
                        if (newvalue > oldvalue)
                        {
                            v = (long)(newvalue - oldvalue);
                        }
                        else
                        {
                            v = -(long)(oldvalue-newvalue);
                        }
                        if (v >= 0)
                            message = string.Format(item.up_desc, item.desc, v);
                        else
                            message = string.Format(item.down_desc, item.desc, v);
                    }
                    else
                    {
                        message = string.Format(item.num_desc, item.desc, newvalue);
                    }
                    if (this.gameObject.activeInHierarchy)
                    {
                        FlowAttrQueue.Enqueue(message);
                        if (FlowAttrCoroutine == null)
                        {
                            FlowAttrCoroutine = StartCoroutine(FlowTextQueue());
                        }
                    }
                 
                }
            }
            base.OnUlongChange(key, newvalue, oldvalue);
        }

        #endregion

        protected override void OnDrawGizmosSelected()
        {
        }

        public override bool IntAttrChangeHandler(int key, int oldvalue)
        {
            bool ret = base.IntAttrChangeHandler(key, oldvalue);
            if (attribute != null)
            {
                switch ((actor_def)key)
                {

                    case actor_def.P_STAND_POINT:
                        {
                            uint val = mEntityAttr.GetUInt(key);
                            if ((uint)val != oldvalue)
                            {
                                uint mode = mEntityAttr.GetUInt((int)actor_def.P_PK_MOD);
                                _mCampValue = PKModeControl.MainPlayerChangePkMode((ePKMode)mode);
                                SetCampValue(_mCampValue);
                                InitMonsterCamp();
                                VELNOZO.HUDCanvasConditionConfig.Instance.RefreshHUDCondition();
                            }
                        }
                        break;
                }
            }
            return ret;
        }

       

        public override bool UIntAttrChangeHandler(int key, uint oldvalue)
        {
            bool ret = base.UIntAttrChangeHandler(key, oldvalue);
            if (attribute != null)
            {
                switch ((actor_def)key)
                {
                    case actor_def.P_GUILD_ID:
                    case actor_def.P_TEAM_ID:
                    case actor_def.P_SOCIAL:
                    case actor_def.P_PK_MOD:
                        {
                            uint val = mEntityAttr.GetUInt(key);
                            if (val != oldvalue)
                            {
                                uint mode = mEntityAttr.GetUInt((int)actor_def.P_PK_MOD);
                                _mCampValue = PKModeControl.MainPlayerChangePkMode((ePKMode)mode);
                                SetCampValue(_mCampValue);
                                VELNOZO.HUDCanvasConditionConfig.Instance.RefreshHUDCondition();
                            }
                        }

                        break;

                    case actor_def.P_MP:
                        {
                            uint curmp = mEntityAttr.GetUInt((int)actor_def.P_MAX_MP);
                            if (curmp < oldvalue)
                            {
                                eHUD_DisplayFlag displayFlag = HUD_HP_DisplayFlag;
                                if (HUD_HP_DisplayFlag == eHUD_DisplayFlag.eDisplayByConfig)
                                {
                                    displayFlag = HUD_Name_DisplayFlag;
                                }
                                if (displayFlag != eHUD_DisplayFlag.eNever)
                                {
                                    ShowHPBar(true);
                                }
                            }
                        }

                        break;
                }
            }
            return ret;
        }

        public override bool LastSkillIsAttack()
        {
            if (LastUsedSkillID <= 0)
            {
                return false;
            }
            return mAttackModule.IsAttack(LastUsedSkillID);
        }

        public bool CheckCommonCD(int NextSkillID)
        {
            bool lastAttack = mAttackModule.IsAttack(LastUsedSkillID);
            bool nextAttack = mAttackModule.IsAttack(NextSkillID);

            if (lastAttack && !nextAttack)
            {
                return false;
            }

            return IsInCommonCD();
        }

        public override bool StartAI(string name, int index = -1)
        {
            mTailCommand = null;
            return base.StartAI(name, index);
        }

        [LuaInterface.NoToLua]
        public void SetTailCommand(GameState.Command.TailCommand command)
        {
            mTailCommand = command;
        }

        [LuaInterface.NoToLua(Bridge = true)]
        override public Vector3 GetCameraFocusPosition()
        {
            if (m_hasActor)
            {
                Vector3 pos = this.ThisTransform.position;
                pos.y += m_actor.HeightOffset;
                return pos;
            }
            else
            {
                return base.GetCameraFocusPosition();
            }

        }
		
		[LuaInterface.NoToLua(Bridge = true)]
        public override void SetCampValue(int val)
        {
            _mCampValue = val;
            SetCollider2DFlag(_mCampValue | (1 << mEntityAttr.type));
        }

        public override void EnableTrain(bool train)
        {
            base.EnableTrain(train);
            ShowDirectionArrow(!train);
        }

        #region GuideLine

        private List<Vector3> mGuideLinePoints = new List<Vector3>();
        [LuaInterface.NoToLua]
        public void ShowGuideLine(Vector3[] path, float gap, float height=0.1f)
        {
            mGuideLinePoints.Clear();

            AStarPathFinder.GridMap grid = AStarPathFinder.GridMap.Instance;
            Vector3 p0, p1, next;
            float curLenght = 0;
            for (int i=0; i < path.Length-1;i++)
            {
                p0 = path[i];
                p1 = path[i + 1];
                grid.DetectGround(p0.x, p0.z, ref p0.y);
                grid.DetectGround(p1.x, p1.z, ref p1.y);
                var direction  = (p1 - p0).normalized;
                float lenght = (p0 - p1).magnitude;
                while(true)
                {
                    if (curLenght > lenght)
                    {
                        curLenght -= lenght;
                        break;
                    }
                    next = Vector3.Lerp(p0,p1, curLenght/lenght);
                    next.y += height;
                    mGuideLinePoints.Add(next);
                    curLenght += gap;
                    var rot = Quaternion.LookRotation(direction);
                    Framework.EffectInterface.PlayEffect_World(ConfigData.NormalEffectPOOL.Race_TRACK_ID, next, rot.eulerAngles);
                }

            }


        }
     
    /// <summary>
    /// 正在施放一个产生路径变化的连续技能，返回true
    /// </summary>
    /// <returns></returns>
    [LuaInterface.NoToLua]
        public bool IsCastMovingSkill()
        {
            if (CurrentMainCommand != null && CurrentMainCommand is GameState.Command.PlayerSkillCommand && HasMoveTween())
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Team

        [LuaInterface.NoToLua]
        public override void OnCommandTeleportComplete()
        {
            base.OnCommandTeleportComplete();
            EntityManager.Instance.OnPlayerTeleportFinish();
        }

        [LuaInterface.NoToLua]
        public override bool IsEnemy(SceneObject obj)
        {
            if(obj.EntityType == eEntityType.HERO)
            {
                var avatar = obj as Avatar;
                if (avatar.IsAreaType(eAreaAttribute.EAA_HOSTILE))
                {
                    return false;
                }
            }
            return base.IsEnemy(obj);
        }


        [LuaInterface.NoToLua]
        public override bool IsFriendly(SceneObject obj)
        {
            if (obj.EntityType == eEntityType.HERO)
            {
                var avatar = obj as Avatar;
                if(avatar.IsAreaType(eAreaAttribute.EAA_HOSTILE))
                {
                    return true;
                }
            }
            return base.IsFriendly(obj);
        }

        [LuaInterface.NoToLua]
        public void DirtyRegionDate()
        {
            lastGridX = -1;
            lastGridZ = -1;
            lastRegionIdx = -1;
        }

        #endregion

        protected void UpdateAudioListener()
        {
            if ((this.ThisTransform.position - lastPos).sqrMagnitude > 0.0001f)
                SceneMap.MapManager.Instance.UpdateAudioObj(ThisTransform.position, 0);
            lastPos = ThisTransform.position;
        }



        [LuaInterface.NoToLua]
        public int GetAwakeEnterSkillId()
        {
			if (mSkillModule == null)
			{
				return -1;
			}
            int awakeEnterSkillId = mSkillModule.AwakeEnterSkillId;
            return awakeEnterSkillId;
        }

        /// <summary>
        /// 初始化属性， called on init
        /// </summary>
        public override void InitProperty()
        {
            base.InitProperty();
			mAwakeState = false;
        }

        #region PLAYERAI

        /// <summary>
        /// 在使用手机攻击的时候，前后两次锁定的目标，
        //  为了保证顺序打怪,不会说打到卡怪的时候只释放其中的一段技能
        /// </summary>
        public long LastAttackedTargetHandle { get; set; }
        /// <summary>
        /// 是否可以执行AI的攻击模式
        /// </summary>
        public bool AIUseAttackOnly { get { return mAIUseAttackOnly; } set { mAIUseAttackOnly = value; } }



        private void SetupAIParams()
        {
            PetModel pc = UnityCommon.Singleton<PetModel>.Instance();
            petaiconfig aiconfig = pc.GetAIConfig(AIConfigID, -1);
            mAIModule = new AIModule(aiconfig);
            AverageAwareRange = mAIModule.mAIConfig.Get_awareRange();
            AutoSelectEnemyRange = aiconfig.autoSelectRange * 0.01f;
            AutoDeselectEnemyRange = aiconfig.autoDeSelectRange * 0.01f;
        }

        public long SelectRandomTarget(bool random, int typo)
        {
            if ((this.RunningMainCommand != null) || (this.mAIState.CurrentAIManager != null))
            {
                return 0;
            }

            if (this.IsNetworkStateBattle)
            {
                return 0;
            }
            
            if (GetPreferredTarget() != null)
            {
                return 0;
            }
            EntityFilter filter = null;
            if (typo == 0)
            {
                typo = this.CheckEntityInRangeTypo;
                filter = MonsterBossFilter;
            }

            return DetectEntityInRange(typo, random, true, filter);
        }

        static bool MonsterBossFilter(Creature ent)
        {
            if (ent is Monster)
            {
                Monster monster = ent as Monster;
                return monster.typeconfig.type >= ConfigData.EntityDefines.MONSTER_TYPE_BOSS;
            }

            return false;
        }

        public long ChangeTargetRandomly(bool random, float width, float height, int typo)
        {
            EntityFilter filter = null;
            if (typo == 0)
            {
                typo = this.CheckEntityInRangeTypo;
                filter = MonsterBossFilter;
            }

            //ignore preferred or not , just change it
            Creature so = GetPreferredTarget();
            bool oldSelectable = false;
            if (so != null)
            {
                oldSelectable = so.IsSelectable;
                so.IsSelectable = false;
            }

            Creature target = DetectSceneObjectInRect(typo, width, height, random, false);
            if(target == null)
            {
                target = DetectSceneObjectInRange(typo, random, false, filter);
            }

            if (so != null)
            {
                so.IsSelectable = oldSelectable;
            }

            if (target != null)
            {
                SetCurrentTarget(target, true);
                SetPreferredTarget(target);
            }

            return target ? target.Handle : 0L;
        }


        /// <summary>
        /// 清空打怪的目标
        /// </summary>
        public void ClearTargetAll()
        {
            this.SetCurrentTarget((Creature)null, true);
            this.SetPreferredTarget(null);
        }

        public void SetTargetAll(Int64 handle, bool postMessage)
        {
            base.SetCurrentTarget(handle, postMessage);
            if (CurrentTarget != null)
            {
                SetPreferredTarget(CurrentTarget);
            }
        }

        [LuaInterface.NoToLua]
        public Int64 DetectEntityInRange(int typo, bool random, bool settarget, EntityFilter filterCallback)
        {
            Creature target = DetectSceneObjectInRange(typo, random, settarget, filterCallback);
            if (target == null)
            {
                return 0;
            }
            return target.Handle;
        }


        public Creature DetectSceneObjectInRect(int typo, float width, float height, bool random, bool settarget)
        {
            Creature target = null;
            mTempTargets.Clear();
            ActorEasyCollider2D collider = mEasyCollider;
            Vector3 worldpos = this.transform.position;
            if (width == 0)
            {
                width = AutoSelectEnemyRange;
            }

            if (height == 0)
            {
                height = AutoSelectEnemyRange;
            }

            collider.SetRectangleForward(worldpos, width, height);
            collider.DoCollide(ColliderType.eRect, typo, 1, ref mTempTargets
                               , true
                               , true
                               , -1
                              );
            if (mTempTargets.Count > 0)
            {
                int first = 0;
                Creature tobj = null;



                if (random)
                {
                    first = UnityEngine.Random.Range(0, mTempTargets.Count);
                }

                tobj = mTempTargets[first].entity;
                target = tobj;

                if (settarget && tobj != null)
                {
                    this.SetCurrentTarget(tobj, true);
                }
            }
            else
            {
                SetCurrentTargetPtr(CreaturePtr.emptyptr);
            }
            return target;
        }

        /// <summary>
        /// 检查区域内是否存在你自动找的敌人
        /// </summary>
        /// <param name="typo">怪物阵营系列flag值  参考EntityDefines.CampHostileValue</param>
        /// <param name="random"></param>
        /// <param name="settarget"></param>
        /// <returns></returns>
        [LuaInterface.NoToLua]
        public Creature DetectSceneObjectInRange(int typo, bool random, bool settarget, EntityFilter filter)
        {
            Creature target = null;
            mTempTargets.Clear();
            ActorEasyCollider2D collider = mEasyCollider;
            Vector3 worldpos = this.transform.position;
            collider.SetCircleCollider(worldpos, this.AutoSelectEnemyRange);
            collider.DoCollide(ColliderType.eCircle, typo, 1, ref mTempTargets
                                , true
                                , true
                                , -1
                               );
            if (mTempTargets.Count > 0)
            {
                int first = 0;
                Creature tobj = null;



                if (random)
                {
                    first = UnityEngine.Random.Range(0, mTempTargets.Count);
                }

                tobj = mTempTargets[first].entity;

                target = tobj;

                if (filter != null)
                {
                    for (int i = 0; i < mTempTargets.Count; i ++)
                    {
                        var obj = mTempTargets[i].entity;

                        if (filter(obj))
                        {
                            target = obj;
                            break;
                        }
                    }

                }

                if (settarget && target != null)
                {
                    this.SetCurrentTarget(target, true);
                }
            }
            else
            {
                SetCurrentTargetPtr(CreaturePtr.emptyptr);
            }
            return target;
        }

        public int HasEnemyInRange(int collider2DFlag, float radius, bool checkSelectable)
        {
            if (radius <= 0)
            {
                radius = AverageAwareRange + radius;
            }

            Vector3 pos = this.ThisTransform.position;
            Dictionary<long, Creature> entityDic = GameLogic.EntityManager.Instance.Entities;
            foreach (KeyValuePair<long, Creature> pair in entityDic)
            {
                Creature entity = pair.Value;
                if (ReferenceEquals(entity, this) ||
                    (entity.Collider2DFlag & collider2DFlag) == 0 ||
                    entity.IsDead ||
                    (checkSelectable && entity.IsSelectable == false))
                {
                    continue;
                }

                Vector3 entityPos = entity.ThisTransform.position;
                Vector2 dir = new Vector2(pos.x - entityPos.x, pos.z - entityPos.z);
                float magnitude = dir.magnitude;
                if (magnitude < radius)
                {
                    return entity.EntityID;
                }

            }
            return 0;
        }

        #region AIModule

        public int StartAIModule(int machineid, string statename, bool forceUpdate, string errorstate = null)
        {
            if (mAIState.ChangeManager(machineid, true))
            {
                bool r = mAIState.StartAI(statename, new object[] { });
                if (!r)
                {
                    if (!string.IsNullOrEmpty(errorstate))
                    {
                        mAIState.StartAI(errorstate, new object[] { });
                    }
                    else
                    {
                        return 2;//inited but no start or error state
                    }

                }
                if (forceUpdate)
                {
                    mAIState.ForceUpdate();
                }
                return 0;
            }

            return 1;
        }

        public void StopAIModule()
        {
            mAIState.ChangeManager(-1, true);
        }
        #endregion



        private void _StartNormalAttackAI()
        {
            int id = 1;
            if (mAIState.ChangeManager(id, false))
            {
                mAIState.StartAI("start", new object[] { });
                mAIState.ForceUpdate();
            }
            this.mAIState.SetManagerExecutionCount(id, 1);
        }

        /// <summary>
        /// 开启普通攻击AI
        /// </summary>
        public int StartNormalAttack()
        {
            AIUseAttackOnly = true;

            if (OptionInterface.PlayerAI_BreakAI_OnNormalAttack)
            {
                this._StartNormalAttackAI();
            }
            else
            {
                switch ((AIManagerType)(mAIState.CurrentAIManagerIndex))
                {
                    case AIManagerType.eNone:
                    case AIManagerType.eUseSkill:
                        {
                            //pending command to do normal attack update, mandatory ai manager execution count
                            this._StartNormalAttackAI();
                            break;
                        }

                    case AIManagerType.eAttack:
                        {
                            this._StartNormalAttackAI();
                            break;
                        }
                }
            }
            return (this.mAIState.CurrentAIManagerIndex);
        }

        /// <summary>
        /// 关闭普通攻击AI
        /// </summary>
        public void StopNormalAttack()
        {
            AIUseAttackOnly=false;
            this.mAIState.SetManagerExecutionCount(1, 0);
        }

        public override void InitAIProperty()
        {
            _mCampValue = PKModeControl.MainPlayerChangePkMode((ePKMode)this.mEntityAttr.GetUInt((int)actor_def.P_PK_MOD));

            InitMonsterCamp();
      
            _mTeamID = 1;
            this.SetupAIParams();
            this.InitNavMeshAgent();
            this.InitAIState();
        }

        protected override void InitAIState()
        {

            this.mAIState = base.GetComponent<GameState.AI.AIStateManagerBehavior>();
            if (this.mAIState == null)
            {
                this.mAIState = base.gameObject.AddComponent<GameState.AI.AIStateManagerBehavior>();
            }

            AIManagerPlayerUseSkill useskill = new AIManagerPlayerUseSkill();
            useskill.AverageAwareRange = this.AverageAwareRange;
            this.mAIState.AddManager(useskill);

            AIManagerPlayerNormalAttack normalattack = new AIManagerPlayerNormalAttack();
            normalattack.AverageAwareRange = this.AverageAwareRange;
            this.mAIState.AddManager(normalattack);
            
            AIPlayerStateHook playerhook = new AIPlayerStateHook();
            playerhook.AverageAwareRange = this.AverageAwareRange;
            this.mAIState.AddManager(playerhook);

            this.mAIState.InitAI(this);
            this.mHasAIState = true;
        }

        [LuaInterface.NoToLua]
        public enum eAILockMode
        {
            UNLOCK = 0,
            LOCK = 1
        }
        public int AILockMode
        {
            get { return mAILockMode; }
            set { mAILockMode = value; }
        }
        private int mAILockMode;

        public void SetAutoPickupSetting(int key, bool value)
        {
            DropObjectCollector collector = this.GetComponent<DropObjectCollector>();
            if (collector != null)
            {
                collector.SetAutoPickupSetting(key, value);
            }
        }

        //搜具有指定ID的目标
        public int HasSpecifiedEntityInRange(int collider2DFlag, int[] entityIds, float radius, bool checkSelectable)
        {
            if (radius <= 0)
            {
                radius = AverageAwareRange + radius;
            }

            Vector3 pos = this.ThisTransform.position;
            Dictionary<long, Creature> entityDic = GameLogic.EntityManager.Instance.Entities;
            List<int> ids = new List<int>(entityIds);
            foreach (KeyValuePair<long, Creature> pair in entityDic)
            {
                Creature entity = pair.Value;
                if (ReferenceEquals(entity, this) ||
                    ids.Contains(entity.EntityID) == false ||
                    (entity.Collider2DFlag & collider2DFlag) == 0 ||
                    entity.IsDead ||
                    (checkSelectable && entity.IsSelectable == false))
                {
                    continue;
                }

                Vector3 entityPos = entity.ThisTransform.position;
                Vector2 dir = new Vector2(pos.x - entityPos.x, pos.z - entityPos.z);
                float magnitude = dir.magnitude;
                if (magnitude < radius)
                {
                    return entity.EntityID;
                }

            }
            return 0;
        }

        /// <summary>
        /// 锁定下一个目标敌对目标
        /// 用于新手玩家F下一个陆生目标,当你选中人了之后，锁定下一个选中的人
        /// </summary>
        /// <returns></returns>
        [LuaInterface.NoToLua]
        public bool TargetNextEnemy(int targetMaxCount)
        {
            int collide = EntityDefines.GetEntityEnemyCamp(this.CampValue);
            if (0 == collide)
            {
                return false;
            }

            Creature target = null;
            bool random = true;
            bool settarget = true;
            this.mTargets.Clear();
            mEasyCollider.SetCircleCollider(ThisTransform.position, AverageAwareRange);
            mEasyCollider.DoCollide(ColliderType.eCircle,
                                    collide,
                                    0,
                                    ref mTargets,
                                    random,
                                    settarget,
                                    targetMaxCount
                                   );
            if (mTargets.Count == 0)
            {
                return false;
            }


            if (CurrentTargetHandle == 0)
            {
                //从怪里选出一个距离最近的怪来锁定
                target = mTargets[0].entity;
                this.SetCurrentTarget(target, true);
                this.SetPreferredTarget(target);
            }
            else
            {
                int position = -1;
                for (int i = 0; i < mTargets.Count; i++)
                {
                    Creature t = mTargets[i].entity;
                    if (t.Handle == CurrentTargetHandle)
                    {
                        position = i;
                        break;
                    }
                }

                if (position >= 0 && ++position < mTargets.Count)
                {

                    target = mTargets[position].entity;
                    this.SetCurrentTarget(target, true);
                    this.SetPreferredTarget(target);
                }
                else//切换 循环
                {
                    position = 0;
                    target = mTargets[0].entity;
                    this.SetCurrentTarget(target, true);
                    this.SetPreferredTarget(target);
                }
            }
            mAILockMode = 1;

            return true;
        }

        List<ActorEasyCollider2D.CollideInfo> mTempTargets = new List<ActorEasyCollider2D.CollideInfo>();
        List<ActorEasyCollider2D.CollideInfo> mTargets = new List<ActorEasyCollider2D.CollideInfo>();

        /// <summary>
        /// 切换怪物阵营
        /// </summary>
        private void InitMonsterCamp()
        {

            //change monster camp 
            var tableDic = EntityManager.Instance.Entities;
            foreach (KeyValuePair<long, Creature> pair in tableDic)
            {
                var tmpEnt = pair.Value;

                if (tmpEnt.EntityType == ConfigData.eEntityType.Monster || tmpEnt.EntityType == ConfigData.eEntityType.Pet)
                {
                    var avatar = this as PlayerAvatar;
                    var m = tmpEnt as Monster;
                    if (avatar.attribute.standPoint == m.attribute.standPoint && avatar.attribute.standPoint!=0 )
                    {
                        m.SetCampValue(EntityDefines.CampNeutralValue);
                    }
                    else
                    {
                        m.SetCampValue(EntityDefines.CampHostileValue);

                    }


                }
            }
        }
        #endregion

    }
}
