/*
 * Avatar drives a networked actor's look from its actor_attr record: body, hair, wing, weapon,
 * mount, halo, rune and companion objects that orbit or follow the actor. Attribute change
 * handlers switch on actor_def keys and call the Change*, Mount and UnMount methods. On those
 * paths the awake and swim-scene flags zero halo and rune and keep the weapon off. Companion
 * objects load asynchronously; their load callbacks instantiate them under EntityManager's
 * transform, store the instances in mFlowObjects or mFlowList and record the model id in
 * mLoadFlowObjects, which lets a repeat request for the same id be skipped. Each Update also
 * tracks grid and region changes, and the class keeps a two-way aggressor/attacked link between
 * avatars.
 */
using ActorSystem;
using AdvancedInspector;
using AssetBundleBuilder;
using AStarPathFinder;
using ConfigData;
using VELNOZO;
using GameCore;
using GameEffects;
using GameState;
using LuaInterface;
using NetWorkUnit;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityCommon;
using UnityEngine;
using UnityRender;

namespace GameLogic
{
    public class Avatar : Creature
    {
        /// <summary>
        /// The integer values double as dictionary keys through (int)which. FaBao instances go into
        /// mFlowList through OnCreateFlowObjects; Other and Flag instances go into mFlowObjects,
        /// and OnFlowFlagLoaded writes key 3, which equals Flag.
        /// </summary>
        public enum FlowType
        {
            FaBao = 1,
            Other = 2,
            Flag = 3
        }

        /// <summary>
        /// Typed view of mEntityAttr, assigned in SetEntityAttr. Some members check it for null,
        /// but InitVisible, RefreshVisible, InitProperty and the facade helpers read it directly,
        /// so they require it to be set first.
        /// </summary>
        [Inspect, Group("网络数据"), Descriptor(Name = "属性"), NoToLua]
        public actor_attr attribute;

        /// <summary>
        /// Reset to null each time a wing attachment becomes ready, and set only when that wing's
        /// config asks for a fade. SetWingAnimationEnable and OnWingAttachedEffectLoaded do nothing
        /// while it is null.
        /// </summary>
        private WingAnimation wingAni;


        /// <summary>
        /// Set only when ShowSwimState mounted a rider model for swimming, so that leaving the swim
        /// state knows to unmount it.
        /// </summary>
        private bool isBoat;
        private bool isSwimState;
        /// <summary>
        /// Taken from bit 5 of the ShowSwimState value. While true, halo and rune are forced to 0
        /// and Mount clears the weapon.
        /// </summary>
        private bool isSwimScene;
        /// <summary>
        /// Set by PlayAwakeCommand. While true, halo and rune are zeroed, P_WING changes are
        /// ignored, Mount clears the weapon and UnMount does not restore it.
        /// </summary>
        protected bool mAwakeState;
        protected int mAwakeEnterSkillId;

        /// <summary>
        /// Region index, grid cell X and grid cell Z last seen by UpdateRegion. The value -1 forces
        /// a recompute on the first check, and the first region event reports -1 as the old region.
        /// </summary>
        protected int lastRegionIdx = -1;
        protected int lastGridX = -1;
        protected int lastGridZ = -1;
        protected Vector3 lastPos = Vector3.zero;

        /// <summary>
        /// MountAnimation cached by MountEffect, so that UnMountEffect and OnMountSwitchCallback
        /// can drive the same component.
        /// </summary>
        protected MountAnimation _mountAni;

        /// <summary>
        /// The two sides of an attack link. SetAggressor fills mAggressor here and mBeAttackeder on
        /// the other avatar; RelieveAttack clears both.
        /// </summary>
        protected Avatar mAggressor;
        protected Avatar mBeAttackeder;

        public FlowObject flow;
        public FollowObject follow;
        protected Loaders.AssetMultiGameObjectRefLoaderMono m_otherGameObjectLoader;

        /// <summary>
        /// One instance per key, for the Other and Flag types, keyed by (int)FlowType.
        /// </summary>
        protected Dictionary<int, GameObject> mFlowObjects = new Dictionary<int, GameObject>();
        /// <summary>
        /// FaBao instances keyed by (int)FlowType. The array length equals the config's ModelNum.
        /// </summary>
        protected Dictionary<int, object[]> mFlowList = new Dictionary<int, object[]>();
        /// <summary>
        /// Model id last loaded for each type. ChangeFlowObject and ChangeFlagObject return early
        /// when asked for the same id; DestoryFlowObjectByType removes the entry so the same id can
        /// load again.
        /// </summary>
        protected Dictionary<FlowType, int> mLoadFlowObjects = new Dictionary<FlowType, int>();
        /// <summary>
        /// Enabled state for FaBao movers. SetFlowEnabled changes it, and newly created FaBao
        /// objects read it.
        /// </summary>
        protected bool enableFabao = true;

        /// <summary>
        /// Returns false when there are no attributes or maxHP is 0, so an entity without HP data
        /// never counts as dead. Otherwise it is dead when hp is 0 or a death command is running.
        /// </summary>
        public override bool IsDead
        {
            get
            {

                if (attribute == null)
                {
                    return false;
                }
                if (attribute.maxHP == 0u)
                {
                    return false;
                }
                return attribute.hp == 0u || mIsDeadCommandRunning;
            }
        }

        public override int BodyID
        {
            get
            {
                if (attribute == null)
                    return 0;
                return attribute.body;
            }
        }

        protected override void SetEntityAttr(entity_attr attr)
        {
            base.SetEntityAttr(attr);
            // The as-cast leaves attribute null when the base stored something other than an
            // actor_attr.
            attribute = mEntityAttr as actor_attr;
        }

        public override void InitComponents(int behaviorCount, bool collider2D, bool collider3D)
        {
            base.InitComponents(behaviorCount, collider2D, collider3D);
            // An Actor component is added only when none exists. The callbacks below then route
            // body, attachment, mount, unmount and mount-switch loads back into this class.
            if(!m_hasActor)
            {
                actor = gameObject.AddComponent<ActorSystem.Actor>();
            }

            m_actor.SetBodyLoadCallback(OnBodyPartChanged, OnAttachmentChanged);
            m_actor.SetMountLoadCallBack(OnMountCallback);
            m_actor.SetUnMountallBack(OnUnMountCallback);
            m_actor.SetMountSwitchCallBack(OnMountSwitchCallback);
            
        }

		[NoToLua]
		public override void OnBodyPartChanged(AttachmentSlot slot, bool changeSkeleton)
		{
			base.OnBodyPartChanged(slot, changeSkeleton);
            // Work happens only when the skeleton changed. The billboard is re-placed for the
            // active mount model, or for 0 when unmounted, and halo and rune are reapplied with
            // the awake and swim-scene suppression.
            if (changeSkeleton && m_hasActor)
            {
                if(m_actor.IsMountGameObjectActive)
                {
                    int modelId = m_actor.mMountID;
                    AdjustBilBoardMountOrNot(modelId);
                }
                else
                {
                    AdjustBilBoardMountOrNot(0);
                }
                int haloId = attribute.haloModelId;
                int runeId = attribute.runeModelId;
                if (mAwakeState || isSwimScene)
                {
                    haloId = 0;
                    runeId = 0;
                }
                ChangeHalo(haloId);
                ChangeRune(runeId);
            }
		}
        
        [NoToLua]
        public override void OnAttachmentChanged(AttachmentSlot slot, bool changeSkeleton)
        {
            // The showInfo hidden bit is applied for every slot before the readiness check. The
            // rest, including the base call, runs only for a ready wing slot.
            UpdateFacadeVisible(slot.BodyPartID);
            if (slot.IsGameObjectReady)
            {
                if (slot.BodyPartID == eBodyParts.HP_WING)
                {
                    wingAni = null;
                    slot.AttachedEffectLoadedCallback = OnWingAttachedEffectLoaded;
                    int modelId = slot.attachmentConfig.GetID();
                    // The wing's show config is looked up by the attachment model id. When it asks
                    // for a fade, the WingAnimation is reused or added and started; Init reads
                    // ShowTime entries 0 to 3, so the config needs four of them.
                    wingshowconfig config = ActorModelBuilder.s_wingshowconfig.Get(modelId);
                    if (config != null && config.isNeedFade)
                    {
                        wingAni = slot.gameObject.GetComponent<WingAnimation>();
                        if (wingAni == null)
                        {
                            wingAni = slot.gameObject.AddComponent<WingAnimation>();
                        }
                        wingAni.Init(
                            config.ShowTime[0],
                            config.ShowTime[1],
                            config.ShowTime[2],
                            config.ShowTime[3]);
                        wingAni.Play(true);
                    }
                    base.OnAttachmentChanged(slot, changeSkeleton);
                }
            }
        }

        /// <summary>
        /// Passes the wing's loaded attached effect to the current wing animation. It does nothing
        /// when the wing has no fade.
        /// </summary>
        private void OnWingAttachedEffectLoaded(GameObject obj)
        {
            if (wingAni != null)
            {
                wingAni.UpdateMaterialInfo(obj);
            }
        }

        public override  void InitProperty()
        {
            base.InitProperty();

            // Default move and attack speeds come from the job's init config. Passing 0 as the old
            // mask to SetFacadeVisible makes every set showInfo bit hide its part.
            actorinitconfig baseProp = PlayerAvatarModel.Instance().GetAvatarDefault(attribute.job);
            _mDefaultMoveSpeed = baseProp.fMoveSpeed;
            _mDefaultAttackSpeed = baseProp.fDefaultAttackSpeed;
            ChangeDir((int)mEntityAttr.dir, true);
            Relocate();
            SetFacadeVisible(attribute.showInfo, 0);
        }

        /// <summary>
        /// A zero id means the piece is absent and is skipped, except the mount, where zero leads
        /// to an explicit UnMount. The billboard is then reset for the unmounted height;
        /// OnMountCallback later raises it when a mount skeleton loads.
        /// </summary>
        public override  void InitVisible()
        {
            if (attribute.body != 0)
            {
                ChangeBody(attribute.body);
            }
            if (attribute.hair != 0u)
            {
                UpdateHair(attribute.hair);
            }
            if (attribute.wing != 0u)
            {
                ChangeWing((int)attribute.wing);
            }
            if (attribute.weapon != 0u)
            {
                ChangeWeapon((int)this.attribute.weapon);
            }
            if (attribute.mount != 0u)
            {
                Mount((int)attribute.mount);
            }
            else
            {
                UnMount();
            }
            if (attribute.gem != 0u)
            {
                ChangeFlowObject(FlowType.FaBao, (int)attribute.gem);
            }
            if (attribute.state != 0)
            {
                ShowFlag(attribute.state);
            }
            if (attribute.haloModelId != 0)
            {
                int haloId = attribute.haloModelId;
                if (mAwakeState || isSwimScene)
                {
                    haloId = 0;
                }
                ChangeHalo(haloId);
            }
            
            if (attribute.runeModelId != 0)
            {
                int runeId = attribute.runeModelId;
                if (mAwakeState || isSwimScene)
                {
                    runeId = 0;
                }
                ChangeRune(runeId);
            }
            
            SetupHUDDisplay();
            
            AdjustBilBoardMountOrNot(0);
            
		}

        void ShowFlag(int state)
        {
            // Only bit 22 of state is read. For example, state = 1 << 22 gives gemState 1 and
            // loads flag model 1001, while state = 0 destroys any flag. Higher bits do not matter
            // because only the lowest bit of gemState is checked.
            int gemState = state >> 22;
            int isNewSprite = gemState & 1;
            if (isNewSprite != 0)
            {
                ChangeFlagObject(1001, FlowObject.FlowMode.eFollowAndRotate);
            }
            else
            {
                DestoryFlowObjectByType(FlowType.Flag);
            }
        }

        [NoToLua]
        public override bool IntAttrChangeHandler(int key, int oldvalue)
        {
            // Halo and rune return true without calling the base. State, PK value and show-info
            // break out and fall through to the base handler, whose result is returned.
            if (attribute != null)
            {
                switch ((actor_def)key)
                {
                case actor_def.P_STATE:
                    int state = mEntityAttr.GetInt((int)actor_def.P_STATE);
                    ShowFlag(state);
                    break;
                case actor_def.P_PK_VALUE:
                    HUDCanvasConditionConfig.Instance.RefreshHUDCondition();
                    break;
                case actor_def.P_SHOW_INFO:
                    {
                        int newvalue = attribute.showInfo;
                        // oldvalue is the previous mask, so SetFacadeVisible toggles only the
                        // parts whose bits changed.
                        SetFacadeVisible(newvalue, oldvalue);
                    }
                    break;
                case actor_def.P_HALO:
                    {
                        
                        uint haloId = mEntityAttr.GetUInt((int)actor_def.P_HALO);
                        if (mAwakeState || isSwimScene)
                        {
                            haloId = 0;
                        }
                        ChangeHalo((int)haloId);
                    }
                    return true;
                case actor_def.P_RUNE:
                    {
                        uint runeId = mEntityAttr.GetUInt((int)actor_def.P_RUNE);
                        if (mAwakeState || isSwimScene)
                        {
                            runeId = 0;
                        }
                        ChangeRune((int)runeId);
                    }
                    return true;
                }
               
            }
            if (base.IntAttrChangeHandler(key, oldvalue))
            {
                return true;
            }
            return false;
        }

 
        [NoToLua]
        public override bool UIntAttrChangeHandler(int key, uint oldvalue)
        {
            // The base handler always runs first. Handled keys return true whatever it returned;
            // P_SOCIAL and unknown keys return the base result.
            bool result = base.UIntAttrChangeHandler(key, oldvalue);
            if (attribute != null)
            {
                switch ((actor_def)key)
                {
                case actor_def.P_HAIR_MODEL:
                    uint hairModel = mEntityAttr.GetUInt((int)actor_def.P_HAIR_MODEL);
                    UpdateHair(hairModel);
                    return true;
                case actor_def.P_WEAPON:
                    uint weapon = mEntityAttr.GetUInt((int)actor_def.P_WEAPON);
                    ChangeWeapon((int)weapon);
                    return true;
                case actor_def.P_WING:
                    // While awake the wing is left as it is, but the key still counts as handled.
                    if (!mAwakeState)
                    {
                        uint wing = mEntityAttr.GetUInt((int)actor_def.P_WING);
                        ChangeWing((int)wing);
                    }
                    return true;
                case actor_def.P_GEM:
                    uint gem = mEntityAttr.GetUInt((int)actor_def.P_GEM);
                    // A gem of 0 does not remove the existing FaBao objects.
                    if (gem != 0u)
                    {
                        ChangeFlowObject(FlowType.FaBao, (int)gem);
                    }
                    return true;
                case actor_def.P_MOUNT:
                    uint nextMount = mEntityAttr.GetUInt((int)actor_def.P_MOUNT);
                    if (nextMount == 0u)
                    {
                        UnMount();
                    }
                    else
                    {
                        // When switching from one mount to another, the old mount is removed
                        // without restoring the weapon before the new mount is applied.
                        if (oldvalue != 0u)
                        {
                            UnMount(false);
                        }
                        Mount((int)nextMount);
                    }
                    return true;
                case actor_def.P_FIGHT_VALUE:
                    {
                        uint fightValue = mEntityAttr.GetUInt((int)actor_def.P_FIGHT_VALUE);
                        // Payload order is the entity handle, the new fight value, then the old
                        // value.
                        MsgDispatcher.SendMessage(GlobalEventType.ON_FIGHT_VAULE_CHANGE, new object[]
                        {
                            mEntityAttr.handle,
                            fightValue,
                            oldvalue
                        });
                    }
                    return true;
                case actor_def.P_ACTOR_STATE:
                    return true;
                case actor_def.P_SOCIAL:
                    {
                        HUDCanvasConditionConfig.Instance.RefreshHUDCondition(this);
                    }
                    break;
                }
            }
            return result;
        }

        public void ShowSwimState(int newvalue)
        {
            // Bit layout of newvalue: bit 2 is swimming, bit 3 is riding, bit 4 is open air and
            // bit 5 is swim scene. Leaving a swim scene resets the pose to 0, and isSwimScene is
            // updated before Mount runs, so Mount already sees it.
            int isSwim = (newvalue >> 2) & 1;
            
            bool swimScene = ((newvalue >> 5) & 1) == 1;
            if (isSwimScene && !swimScene)
            {
                m_actor.SetAnimationPose(0);
            }
            
            isSwimScene = swimScene;
            
            if (isSwim == 1)
            {
                int rideHorse = (newvalue >> 3) & 1;
                int openAir = (newvalue >> 4) & 1;   
                
                ChangeWeapon(0);
                SoundManager.Instance.PlayEffect((int)eSoundID.DIVEINTOWATER, false, 0);
                // Open air overrides riding. For newvalue 20 (bits 2 and 4), riderId is 24117 with
                // pose 400. For newvalue 12 (bits 2 and 3), riderId is 24116 with pose 200. For
                // newvalue 4, there is no mount and pose 500 is used.
                int riderId = rideHorse != 0 ? 24116 : 0;
                riderId = openAir != 0 ? 24117 : riderId;
                if (riderId != 0)
                {
                    int poseId = openAir != 0 ? 400 : 200;
                    m_actor.SetAnimationPose(poseId, true, true);
                    Mount(riderId);  
                    isBoat = true;
                }
                else
                {
                    m_actor.SetAnimationPose(500, true, true);
                }
                isSwimState = true;
            }
            else
            {
                // The pose and the boat mount are undone only when this avatar had set them, so a
                // repeated non-swim value has no effect.
                if(isSwimState)
                {
                    m_actor.SetAnimationPose(0);
                    isSwimState = false;
                }
                
                if (isBoat)
                {
                    UnMount(true);
                    isBoat = false;
                }
            }
        }

        public override void OnHPChange(ulong new_value, ulong old_value)
        {
            base.OnHPChange(new_value, old_value);
            // Only a change from 0 to a positive value starts the relive command; the HUD is shown
            // on every HP change.
            if (new_value > 0uL && old_value == 0uL)
            {
                CommandRelive();
            }
            SetHUDVisible(true);
        }

        public override bool CommandRelive()
        {
            base.CommandRelive();
            // The value 2 is passed through as the relive command's mode, and the method reports
            // success without checking the command.
            int deadMode = 2;

            ReliveCommand cmd = ReliveCommand.Create();
            cmd.Init(this, deadMode, 0);
            RunCommand(cmd);
            return true;
        }

        protected override void OnDestroy()
        {
            // Flow objects are parented under EntityManager rather than this object, so they are
            // not destroyed with the avatar and must be destroyed here before the base teardown.
            OnDestroyFlowObjects();
            base.OnDestroy();
        }

        public override void Mount(int id)
        {
            base.Mount(id);
            // The weapon is cleared after the base mount so that the awake or swim-scene rule
            // wins.
            if (mAwakeState || isSwimScene)
            {
                // Can not Apply Weapon When Awake
                ChangeWeapon(0);
            }

        }

        public override void UnMount(bool isRestoreWeanpon = true)
        {
            base.UnMount(isRestoreWeanpon);
            // The weapon is restored from the attribute only when the caller asks for it and
            // neither the awake state nor the swim scene is active; UIntAttrChangeHandler passes
            // false when it swaps mounts.
            if (isRestoreWeanpon)
            {
                if (!mAwakeState && !isSwimScene)
                {
                    ChangeWeapon((int)attribute.weapon);
                }
            }
        }

        public bool AwakeState
        {
            get
            {
                return mAwakeState;
            }
        }

        public void PlayAwakeCommand(bool isAwake, int modelId, int wingId, int weaponId, int haloId, int runeId)
        {
            // The flag is set before the command is created, so it already holds while the command
            // runs.
            mAwakeState = isAwake;
            CommandAwake(isAwake, modelId, wingId, weaponId, haloId, runeId);
        }

        [NoToLua]
        public bool CommandAwake(bool isAwake, int modelId, int wingId, int weaponId, int haloId, int runeId)
        {
            AwakeCommand cmd = AwakeCommand.Create();
            cmd.Init(this, isAwake, modelId, wingId, weaponId, haloId, runeId);
            RunCommand(cmd);
            return true;
        }

        /// <summary>
        /// Applies the given ids directly, without the awake or swim-scene suppression. It then
        /// re-evaluates the flag from attribute.state.
        /// </summary>
        public void ChangeAvatar(int modelId, int wingId, int weaponId, int haloId, int runeId, bool hideWing, bool enableWingAni, bool hideFlow)
        {
            ChangeBody(modelId);
            ChangeWeapon(weaponId);
            ChangeWing(wingId);
            ChangeHalo(haloId);
            ChangeRune(runeId);
            HideBodyPart(hideWing, ActorModelBuilder.GetPartName(eBodyParts.HP_WING));
            SetWingAnimationEnable(enableWingAni);
            SetFlowEnabled(!hideFlow);
            ShowFlag(attribute.state);
        }

        [NoToLua]
        public void SetWingAnimationEnable(bool value)
        {
            // Unity's bool conversion is also false for a destroyed component.
            if (wingAni)
                wingAni.SetEnable(value);
        }

        protected void SetFacadeVisible(int newvalue, int oldvalue)
        {
            bool hidden;
            bool lastHidden;
            // Bit i set means part i is hidden, and only bits that differ between the old and new
            // masks are applied. For example, old 0b0101 and new 0b0110 show part 0, hide part 1
            // and leave part 2 alone.
            for (int i = 0; i < (int)eBodyAttachmentLimit.HP_CHAR_AVATAR_MAX; i++)
            {
                hidden = ((newvalue & (1 << i)) != 0);
                lastHidden = ((oldvalue & (1 << i)) != 0);
                if (hidden != lastHidden)
                {
                    HideBodyPart(hidden, ActorModelBuilder.GetPartName((eBodyParts)i));
                }
            }
        }

        protected void UpdateFacadeVisible(eBodyParts part)
        {
            // Applies the current showInfo bit for a single part.
            bool hidden = ((attribute.showInfo & (1 << (int)part)) != 0);
            HideBodyPart(hidden, ActorModelBuilder.GetPartName(part));
        }

        protected bool IsFacadeVisible(eBodyParts part)
        {
            // Returns true when the part's bit in showInfo is clear.
            return ((attribute.showInfo & (1 << (int)part)) == 0);
        }

        protected void UpdateRegion()
        {
            SceneModel_M3 model = UnityCommon.Singleton<SceneModel_M3>.Instance();
            // Nothing happens until the scene's area regions are initialised.
            if (!model.IsAreaRegionInited)
            {
                return;
            }

            Vector3 pos = this.transform.position;
            // The int cast truncates toward zero; with a unit of 2, x = 5.9 gives cell 2. The
            // region is looked up only when the cell changes, and event 3 fires only when the
            // region index actually differs.
            int curX = (int)(pos.x / (float)GridMap.GRIDUNIT);
            int curZ = (int)(pos.z / (float)GridMap.GRIDUNIT);

            if (lastGridX < 0 || lastGridZ < 0 || lastGridX != curX || lastGridZ != curZ)
            {
                lastGridX = curX;
                lastGridZ = curZ;

                int region = GetRegionIdx();
                if (lastRegionIdx != region)
                {
                    OnEntityEvent(3, lastRegionIdx, region);
                    lastRegionIdx = region;
                }
            }
        }

        protected override void Update()
        {
            base.Update();
            UpdateRegion();
        }

        public virtual void OnMountCallback(AttachmentSlot slot, bool changeSkeleton)
        {
            // The billboard is raised for the mount model only when the skeleton changed, and the
            // appear effect is played on every mount load.
            if (changeSkeleton)
            {
                int modelId = slot.attachmentConfig.GetID();
                AdjustBilBoardMountOrNot(modelId);
            }
            MountEffect();
        }
        public virtual void OnUnMountCallback()
        {
            // Resets the billboard to the unmounted height before the disappear effect.
            AdjustBilBoardMountOrNot(0);
            UnMountEffect();
        }
        
        public virtual void OnMountSwitchCallback()
        {
            // Ends any running mount disappear with false when mounts are swapped.
            if (_mountAni != null)
            {
                _mountAni.DissapearEnd(false);
            }
        }
        
        protected virtual void MountEffect()
        {
            if(m_hasActor)
            {
                // The MountAnimation on the mount's main asset is reused or added, then cached in
                // _mountAni for the later disappear.
                Actor mountActor = m_actor.mountActor;
                if (null != mountActor && null != mountActor.mainAsset)
                {
                    _mountAni = mountActor.mainAsset.GetComponent<MountAnimation>();
                    if (_mountAni == null)
                    {
                        _mountAni = mountActor.mainAsset.AddComponent<MountAnimation>();
                    }
                    _mountAni.MountAppear(MountAnimation.eAppearType.Fade, mountActor);
                }
            }
            
        }

        private void MountRootUnVisible()
        {
            // Used both as the completion callback of MountDisappear and as the immediate
            // fallback.
            if(m_hasActor && null != m_actor.mountActor)
            {
                m_actor.mountActor.SetModelRootUnVisible();
            }
            
        }
        
        protected virtual void UnMountEffect()
        {
            if (_mountAni != null)
            {
                // With an animation, the mount root is hidden only when the disappear finishes;
                // without one, it is hidden at once.
                _mountAni.MountDisappear(MountRootUnVisible);
            }
            else
            {
                MountRootUnVisible();
            }
        }

        protected void AdjustBilBoardMountOrNot(int modelId)
        {
            // The billboard and floating-text nodes are looked up lazily and cached. When the
            // actor has no billboard node, nothing is moved.
            if (null == mBillBoardNode)
            {
                mBillBoardNode = m_actor.GetAttachmentPoint(EntityDefines.HP_TAG_BILLBOARD);
                if (null == mBillBoardNode)
                {
                    return;
                }
            }

            // The billboard's local y is set to the offset for this mount model and job, where
            // modelId 0 means unmounted. The floating text is moved by the same delta: billboard
            // 2.0 to 2.5 gives a delta of 0.5, so floating text at 3.0 moves to 3.5.
            float height = UnityCommon.Singleton<PlayerAvatarModel>.Instance().GetAdBoardOffset(modelId, attribute.job);
            Vector3 pos = mBillBoardNode.transform.localPosition;
            float delta = height - pos.y;
            pos.y = height;
            mBillBoardNode.transform.localPosition = pos;

            if (mFloatingTextNode == null)
            {
                mFloatingTextNode = m_actor.GetAttachmentPoint(EntityDefines.HP_FLOATING_TEXT);
            }

            if (mFloatingTextNode != null)
            {
                pos = mFloatingTextNode.transform.localPosition;
                pos.y += delta;
                mFloatingTextNode.transform.localPosition = pos;
            }
        }
		
		/// <summary>
		/// Same as InitVisible but leaves the mount, flag, HUD and billboard untouched.
		/// </summary>
		public override void RefreshVisible()
        {
            if (attribute.body != 0)
            {
                ChangeBody(attribute.body);
            }
            if (attribute.hair != 0u)
            {
                UpdateHair(attribute.hair);
            }
            if (attribute.wing != 0u)
            {
                ChangeWing((int)attribute.wing);
            }
            if (attribute.weapon != 0u)
            {
                ChangeWeapon((int)attribute.weapon);
            }
            if (attribute.gem != 0u)
            {
                ChangeFlowObject(FlowType.FaBao, (int)attribute.gem);
            }
            if (attribute.haloModelId != 0)
            {
                int haloId = attribute.haloModelId;
                if (mAwakeState || isSwimScene)
                {
                    haloId = 0;
                }
                ChangeHalo(haloId);
            }
            
            if (attribute.runeModelId != 0)
            {
                int runeId = attribute.runeModelId;
                if (mAwakeState || isSwimScene)
                {
                    runeId = 0;
                }
                ChangeRune(runeId);
            }
		}
		
		public bool IsBodyLoaded()
		{
			// Returns false when there is no actor, so a missing actor reads as not loaded.
			if(null != actor)
			{
				return !actor.IsLoadingBody();
			}
			return false;
		}

        public Avatar BeAttackeder
        {
            get
            {
                return mBeAttackeder;
            }
        }

        public void SetAggressor(Avatar aggressor)
        {
            // Only the first aggressor is kept; later calls are ignored until RelieveAttack clears
            // it. The reverse link is set on the aggressor, and its string handle is broadcast.
            if (mAggressor == null)
            {
                this.mAggressor = aggressor;
                mAggressor.SetAttackeder(this);
                MsgDispatcher.SendMessage(GlobalEventType.PLAYER_ATTACK_ME, new object[]
                {
                    mAggressor.StringHandle
                });
            }
        }

        public void SetAttackeder(Avatar attacker)
        {
            // Marks this avatar as attacking the main player and records the attacked avatar.
            AttackMainPlayer = true;
            this.mBeAttackeder = attacker;
        }

        public void RelieveAttack()
        {
            AttackMainPlayer = false;
            // Each link is nulled before the other avatar's RelieveAttack is called. That call
            // then finds its own link pointing back already cleared on this side, so the mutual
            // recursion stops after one hop.
            if (mAggressor != null)
            {
                GameCore.MsgDispatcher.SendMessage(GlobalEventType.REMOVE_TARGET_REFERENCE);
                Avatar target = mAggressor;
                mAggressor = null;
                target.RelieveAttack();
            }
            if (mBeAttackeder != null)
            {
                Avatar pr = this.mBeAttackeder;
                this.mBeAttackeder = null;
                pr.RelieveAttack();
            }
        }

        public override void HideBodyPart(bool hide, string key)
        {
            // A part that showInfo marks hidden cannot be shown by a caller; hide requests always
            // reach the base.
            bool visible = IsFacadeVisible(ActorModelBuilder.GetPartEnum(key));
            if (!visible && !hide)
            {
                return;
            }
            base.HideBodyPart(hide, key);
        }




        protected Loaders.AssetMultiGameObjectRefLoaderMono otherGameObjectLoader
        {
            get
            {
                // The loader component is added on first use. Flag loads go through it instead of
                // gameObjectLoader.
                if ((null == m_otherGameObjectLoader))
                {
                    m_otherGameObjectLoader = this.gameObject.AddComponent<Loaders.AssetMultiGameObjectRefLoaderMono>();
                }
                return m_otherGameObjectLoader;
            }
        }

        public void ChangeFlowObject(FlowType which, int id, ConfigData.eGameObjectLoaderIndex loaderIndex = default(ConfigData.eGameObjectLoaderIndex), FlowObject.FlowMode flowMode = FlowObject.FlowMode.eFollow, eOutfitParts outfitPart = eOutfitParts.FABAO)
        {

            int modelId = 0;
            // Returns early when the same id is already recorded for this type, when the outfit
            // part is hidden, or when no body config exists, in which case it logs. The id is
            // recorded only when the load callback runs.
            if (mLoadFlowObjects.TryGetValue(which, out modelId))
            {
                if (id == modelId)
                {
                    return;
                }
            }


            if (!IsOutfitVisible((int)outfitPart))
            {
                return;
            }

            charModelInfo config = ActorModelBuilder.s_bodyConfig.Get(id);
            if (config == null)
            {
                UnityEngine.Debug.LogError("LoadMainAsset No Config Defined :" + id);
                return;
            }

            string abName = config.GetABName();

            int i = (int)loaderIndex;
            // The load is asynchronous; the callback ignores the loader index and passes the
            // captured type, id and mode on.
            gameObjectLoader.LoadGameObject(abName, null, i, (int index, GameObject prefab) =>
            {
                OnFlowObjectLoaded(which, id, prefab, flowMode);
            }
				, true, 0, eABLoadPriority.eMid);

        }

        public void OnFlowObjectLoaded(FlowType which, int id, GameObject prefab, FlowObject.FlowMode flowMode = FlowObject.FlowMode.eRotateAround)
        {
            // FaBao prefabs go through the multi-instance path. For other types, the existing
            // object of that type is destroyed first, then one instance is parented under
            // EntityManager with a FlowObject following this transform.
            if (which == FlowType.FaBao)
            {
                int i = (int)which;
                OnCreateFlowObjects(prefab, i, id);
            }
            else
            {
                int i = (int)which;
                DestoryFlowObjectByType(which);

                GameObject obj = GameObject.Instantiate(prefab) as GameObject;
                obj.SetActive(true);
                obj.transform.SetParent(EntityManager.Instance.transform, false);

                Transform target = ThisTransform;
                FlowObject flow = obj.AddComponent<FlowObject>();
                flow.Mode = flowMode;
                flow.SetTargetTransform(target);

                mFlowObjects[i] = obj;
            }

            // The id is recorded after both paths, which lets the next request for the same id be
            // skipped.
            mLoadFlowObjects[which] = id;

        }

        [NoToLua]
        public void ChangeFlagObject(int id, FlowObject.FlowMode flowMode = FlowObject.FlowMode.eFollow)
        {
            int modelId = 0;
            if (mLoadFlowObjects.TryGetValue(FlowType.Flag, out modelId))
            {
                if (id == modelId)
                {
                    return;
                }
            }

            // The flag's visibility follows the WING outfit part, not a flag part.
            if (!IsOutfitVisible((int)eOutfitParts.WING))
            {
                return;
            }

            charModelInfo config = ActorModelBuilder.s_bodyConfig.Get(id);
            if (config == null)
            {
                UnityEngine.Debug.LogError("LoadMainAsset No Config Defined :" + id);
                return;
            }

            string abName = config.GetABName();
            
            // Loader slot 2 is used for the flag load.
            int i = 2;
            otherGameObjectLoader.LoadGameObject(abName, null, i, (int index, GameObject prefab) =>
            {
                OnFlowFlagLoaded(id, prefab, flowMode);
            }
				, true, 0, eABLoadPriority.eMid);
        }

        [NoToLua]
        public void OnFlowFlagLoaded(int id, GameObject prefab, FlowObject.FlowMode flowMode = FlowObject.FlowMode.eRotateAround)
        {
            // Key 3 equals (int)FlowType.Flag, the key DestoryFlowObjectByType uses to find this
            // object.
            int i = 3;
            DestoryFlowObjectByType(FlowType.Flag);

            GameObject obj = GameObject.Instantiate(prefab) as GameObject;
            obj.SetActive(true);
            obj.transform.SetParent(EntityManager.Instance.transform, false);

            Transform target = ThisTransform;
            FlowObject flow = obj.AddComponent<FlowObject>();
            flow.Mode = flowMode;
            flow.SetTargetTransform(target);

            mFlowObjects[i] = obj;
            mLoadFlowObjects[FlowType.Flag] = id;
        }

        private void DestoryFlowObjectByType(FlowType which)
        {
            // The recorded id is also removed, so a later request for the same id loads again.
            GameObject go = null;
            if (mFlowObjects.TryGetValue((int)which, out go))
            {
                GameObject.DestroyImmediate(go);
            }

            if (mLoadFlowObjects.ContainsKey(which))
            {
                mLoadFlowObjects.Remove(which);
            }
        }

        protected void OnCreateFlowObjects(GameObject prefab, int which, int id)
        {
            // Earlier instances under this key are destroyed before the config check.
            if (mFlowList.ContainsKey(which))
            {
                foreach (object go in mFlowList[which])
                {
                    GameObject.DestroyImmediate(go as GameObject);
                }
            }

            zhibaomodelconfig config = ActorModelBuilder.s_zhibaomodelconfig.Get(id);
            if (config == null)
            {
                return;
            }

            // A ModelNum above 1 creates several orbiting objects; otherwise a single follower is
            // created.
            if (config.ModelNum > 1)
            {
                OnCreateMoreObjects(prefab, which, id);
            }
            else
            {
                OnCreateOneObjects(prefab, which, id);
            }
        }

        protected GameObject SetParent(GameObject prefab, List<strIntData> effects, float scale)
        {
            // Instantiates the prefab under EntityManager with a uniform scale. Each effect entry
            // plays effect ival, parented to the child path sval, or to the root when sval is
            // empty or not found. Effects that fail to play are skipped.
            GameObject go = GameObject.Instantiate(prefab) as GameObject;
            Transform tr = go.transform;
            go.SetActive(true);
            go.transform.SetParent(EntityManager.Instance.transform, false);
            go.transform.localScale = Vector3.one * scale;

            if (effects != null)
            {
                for (int i = 0, len = effects.Count; i < len; i++)
                {
                    strIntData effectLoadData = effects[i];
                    Transform parent = tr;
                    if (!string.IsNullOrEmpty(effectLoadData.sval))
                    {
                        parent = tr.Find(effectLoadData.sval);
						if (parent == null)
							parent = tr;
                    }

                    EffectObject effect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(effectLoadData.ival, 0, 0, eParticleLifeEndEvent.eDestroy,null, true, eABLoadPriority.eMid);

                    if (effect)
                    {
                        effect.gameObject.SetActive(true);
                        effect.transform.SetParent(parent, false);
                    }
                }
            }
            return go;
        }

        protected void OnCreateMoreObjects(GameObject prefab, int which, int id)
        {
            zhibaomodelconfig fabaoInfo = ActorModelBuilder.s_zhibaomodelconfig.Get(id);
            charModelInfo charinfo = ActorModelBuilder.s_bodyConfig.Get(id);
            List<strIntData> effects = charinfo.GetEffects();
            int count = fabaoInfo.ModelNum;
            // Integer division spreads the start angles. Count 3 gives 120, so the angles are 0,
            // 120 and 240; count 7 gives 51, so the last angle is 306.
            int degrees = 360 / count;
            object[] gos = new object[count];

            for (int i = 0; i < count; i++)
            {
                GameObject go = SetParent(prefab, effects, fabaoInfo.ModelScale[0]);
                gos[i] = go;

                Transform target = ThisTransform;
                // The flow field ends up holding the last instance created; SetFlowEnabled reaches
                // the others through mFlowList.
                flow = go.AddComponent<FlowObject>();
                flow.SetAroundInfo(fabaoInfo, i * degrees);
                flow.SetTargetTransform(target);
                flow.SetEnabled(enableFabao);
            }
            mFlowList[which] = gos;
        }

        protected void OnCreateOneObjects(GameObject prefab, int which, int id)
        {
            zhibaomodelconfig fabaoInfo = ActorModelBuilder.s_zhibaomodelconfig.Get(id);
            charModelInfo charinfo = ActorModelBuilder.s_bodyConfig.Get(id);
            List<strIntData> effects = charinfo.GetEffects();
            int count = fabaoInfo.ModelNum;
            // The array is sized by ModelNum, but only slot 0 is filled.
            object[] gos = new object[count];

            GameObject go = SetParent(prefab, effects, fabaoInfo.ModelScale[0]);
            gos[0] = go;

            Transform target = ThisTransform;
            // The follower is kept in the follow field, which SetFlowEnabled toggles.
            follow = go.AddComponent<FollowObject>();
            follow.SetAroundInfo(fabaoInfo, 360f);
            follow.SetTargetTransform(target);
            follow.SetEnabled(enableFabao);

            mFlowList[which] = gos;
        }

        public override void SetFlowEnabled(bool isActive)
        {
            // Does nothing when the state is unchanged. It toggles the FlowObject of every FaBao
            // instance plus the follower; objects in mFlowObjects are not touched.
            if (enableFabao == isActive)
                return;
            enableFabao = isActive;
            foreach (var gos in mFlowList.Values)
            {
                foreach (object o in gos)
                {
                    GameObject g = o as GameObject;
                    FlowObject f = g ? g.GetComponent<FlowObject>() : null;
                    if (f)
                        f.SetEnabled(isActive);
                }
            }
            if (follow)
                follow.SetEnabled(isActive);
        }

        protected void OnDestroyFlowObjects()
        {
            // Destroys every single and FaBao instance, despawns the loader when present, and
            // clears the recorded ids.
            foreach (var go in mFlowObjects)
            {
				GameObject.DestroyImmediate(go.Value);
            }

            foreach (var gos in mFlowList)
            {
                foreach (object go in gos.Value)
                {
                    GameObject.DestroyImmediate(go as GameObject);
                }
            }
            if (m_gameObjectLoader)
            {
                m_gameObjectLoader.OnDespawn();
            }
            mLoadFlowObjects.Clear();
        }
    }

}
