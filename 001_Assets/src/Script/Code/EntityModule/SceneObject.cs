/*
 * Base MonoBehaviour for pooled scene entities, linking a networked attribute record, a HUD widget
 * created on demand, an optional actor, timers, behavior trees and a per-entity Lua method table.
 * Attribute changes arrive through listeners hooked up in SetEntityAttr. Keys named in the script
 * options go to Lua first, and the C# handlers (model, state, speed and the HP path that drives
 * the HUD display flags) run only if Lua does not consume the change. Most HUD setters call the
 * subclass's CreateHUD before they use _mHudHP. OnRespawn and OnRecycle reset state for pool
 * reuse, and OnRecycle calls OnDestroy so that Lua events fire and the HUD and attribute record
 * are released on both paths.
 */
namespace GameLogic
{
    using AdvancedInspector;
    using BehaviorDesigner.Runtime;
    using Common;
    using ConfigData;
    using Framework;
    using Lua;
    using LuaInterface;
    using PoolSystem;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityCommon;
    using UnityEngine;

    public abstract partial class SceneObject : MonoBehaviour, HUDComponent.HUDComponentTarget, ISceneObj, IPoolableMonoBehaviour<int>, UnityCommon.ActorOwner
    {
        protected SceneObject()
        {
        }

        [NoToLuaAttribute]
        public int poolGroup { get; set; }

        /// <summary>
        /// Defaults to -1 through _mPoolID. DeleteSelf treats -1 as an object the entity pool does
        /// not own and destroys its GameObject instead of despawning it.
        /// </summary>
        [NoToLuaAttribute]
        public virtual int poolID
        {
            get { return _mPoolID; }
            set { _mPoolID = value; }
        }

        /// <summary>
        /// Runs when the pool hands the object out again. It clears the killed flag so KillSelf and
        /// KillSelfImmediate can run once more, caches the transform and its current scale again,
        /// re-enables the capsule, forwards to an attached actor and makes the object selectable
        /// again. Going through the IsSelectable property also stops a pending restore coroutine
        /// from TemporaryDisableSelection.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnRespawn()
        {
            _mIsKilled = false;
            ThisTransform = transform;
            BaseLocalScale = ThisTransform.localScale;
            if (_mCharacterController != null)
            {
                _mCharacterController.enabled = true;
            }
            if (m_hasActor)
            {
                m_actor.OnRespawn();
            }
            // Assigning through the property, not the field, makes sure a restore from an earlier
            // life cannot change selection later.
            IsSelectable = true;
        }

        /// <summary>
        /// Counterpart to OnRespawn when the object goes back to the pool. The actor and timers are
        /// stopped first. Then OnDestroy is called directly, which raises the Lua remove event if
        /// it has not fired yet, fires the Lua destroy event, unlinks and despawns the HUD and
        /// frees the attribute record. _mHasHUD is cleared last, so GetHudTransform returns null
        /// until a new HUD exists.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnRecycle()
        {
            if (m_hasActor)
            {
                m_actor.OnRecycle();
            }
            // UnityEngine.Object's implicit bool conversion is used, so a TimerComponent that has
            // been destroyed counts as absent.
            if (mTimerObject)
            {
                mTimerObject.StopAllTimers();
            }
            OnDestroy();
            _mHasHUD = false;
        }

        /// <summary>
        /// Removes the object at once. An object with poolID -1 has its GameObject destroyed
        /// immediately. Any other object is handed back to the shared entity pool through Despawn.
        /// </summary>
        [NoToLuaAttribute]
        public void DeleteSelf()
        {
            EntityPool entityPool = ContainerObjectPoolManager.GetEntityPool();
            if (poolID == -1)
            {
                if (gameObject != null)
                    GameObject.DestroyImmediate(gameObject);
            }
            else
            {
                entityPool.Despawn(this);
            }
        }

        /// <summary>
        /// Same split as DeleteSelf(), deferred by delay seconds: Unity's delayed Destroy for
        /// objects outside the pool, the pool's delayed Despawn for pooled ones.
        /// </summary>
        [NoToLuaAttribute]
        public void DeleteSelf(float delay)
        {
            EntityPool entityPool = ContainerObjectPoolManager.GetEntityPool();
            if (poolID == -1)
            {
                Destroy(gameObject, delay);
            }
            else
            {
                entityPool.Despawn(this, delay);
            }
        }

        /// <summary>
        /// Implementations must leave _mHudHP non-null, because every HUD setter below dereferences
        /// it right after this call.
        /// </summary>
        protected abstract void CreateHUD();
        /// <summary>
        /// Called by KillSelf at most once per life, with the delay passed through unchanged.
        /// </summary>
        protected abstract void DespawnSelf(float delay = 0f);
        /// <summary>
        /// Called by KillSelfImmediate, under the same once-per-life guard.
        /// </summary>
        protected abstract void DespawnSelfImmediate();
        /// <summary>
        /// Read-only view of mHitMassRaduis, which defaults to 0.25. InHitMassRadius compares
        /// against it.
        /// </summary>
        [GroupAttribute("debug")]
        [NoToLuaAttribute]
        public float HitMassRaduis
        {
            get
            {
                return mHitMassRaduis;
            }
        }

        [DescriptorAttribute(Name = "锁定目标")]
        [GroupAttribute("技能")]
        [NoToLuaAttribute]
        public virtual long CurrentTargetHandle
        {
            get
            {
                return 0L;
            }
        }

        public virtual bool StateIsMoving()
        {
            return false;
        }

        /// <summary>
        /// Defaults to the cached ThisTransform. Overrides can return a separate model node.
        /// </summary>
        public virtual UnityEngine.Transform ModelRoot
        {
            get
            {
                return ThisTransform;
            }
        }

        public bool hasActor
        {
            get
            {
                return m_hasActor;
            }
        }

        /// <summary>
        /// The setter also refreshes m_hasActor, which OnRespawn and OnRecycle check instead of
        /// testing m_actor. Assign only through this property so the two fields stay in step.
        /// </summary>
        [NoToLuaAttribute]
        public ActorSystem.Actor actor
        {
            get
            {
                return m_actor;
            }
            set
            {
                m_actor = value;
                m_hasActor = (m_actor != null);
            }
        }

        public NetWorkUnit.entity_attr EntityAttr
        {
            get
            {
                return mEntityAttr;
            }
        }

        // Properties
        public virtual Transform BodyTransform
        {
            get
            {
                return null;
            }
        }

        public long Handle
        {
            get { return mHandle; }
        }

        public string StringHandle { get; protected set; }

        /// <summary>
        /// The base class always reports false. ShowHPBar and IsAttackable depend on subclasses
        /// overriding it.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual bool IsDead
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The base setter discards the value, so reads give false unless a subclass overrides both
        /// accessors. IsRestats and IsInteractable below follow the same pattern.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual bool IsKickable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual bool IsRestats
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual bool IsInteractable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Any direct assignment first cancels a pending DelayRestoreIsSelectable coroutine. A
        /// later restore therefore cannot overwrite the value just set. Example: after
        /// TemporaryDisableSelection(2), setting IsSelectable = false at once keeps the object
        /// unselectable, instead of letting the old true come back after 2 seconds.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual bool IsSelectable
        {
            get
            {
                return mIsSelectable;
            }
            set
            {
                if (_mIsSelectableCoroutine != null)
                {
                    StopCoroutine(_mIsSelectableCoroutine);
                    _mIsSelectableCoroutine = null;
                }
                mIsSelectable = value;
            }
        }

        /// <summary>
        /// Taken from attr.type in SetEntityAttr. It is the key for the HUD options, MP bar
        /// support, the default HUD prefab index and the Lua script options.
        /// </summary>
        [NoToLuaAttribute]
        [InspectAttribute]
        [GroupAttribute("debug")]
        public ConfigData.eEntityType EntityType
        {
            get { return mEntityType; }
        }

        /// <summary>
        /// In the base class these network-state flags only show false in the inspector. Subclasses
        /// override them with real state.
        /// </summary>
        [InspectAttribute]
        [DescriptorAttribute(Name = "是否可击退")]
        [GroupAttribute("网络状态")]
        protected virtual bool IsNetworkStateKickable
        {
            get
            {
                return false;
            }
        }

        [InspectAttribute]
        [DescriptorAttribute(Name = "是否处于硬直")]
        [GroupAttribute("网络状态")]
        protected virtual bool IsNetworkStateHitReact
        {
            get
            {
                return false;
            }
        }

        [InspectAttribute]
        [DescriptorAttribute(Name = "是否死亡")]
        [GroupAttribute("网络状态")]
        protected virtual bool IsNetworkStateDead
        {
            get
            {
                return false;
            }
        }

        [InspectAttribute]
        [NoToLuaAttribute(Bridge = true)]
        [DescriptorAttribute(Name = "是否进入战斗")]
        [GroupAttribute("网络状态")]
        public virtual bool IsNetworkStateBattle
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Null in the base class. Subclasses that run commands override it.
        /// </summary>
        [NoToLuaAttribute]
        public virtual GameState.Command.Command RunningMainCommand
        {
            get
            {
                return null;
            }
        }

        [NoToLuaAttribute]
        [UnityEngine.HideInInspector]
        public virtual UnityEngine.Collider ThisCollider
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Backed by mEntityName, which InitProperty fills from the attribute record and the HUD
        /// name paths display.
        /// </summary>
        public virtual string EntityName
        {
            get
            {
                return mEntityName;
            }
            set
            {
                mEntityName = value;
            }
        }

        /// <summary>
        /// This property and FloatingTextPosition both default to GetBoundTop: the position raised
        /// by half of const_boundHeight, which is 2.5 * 0.5 = 1.25 units.
        /// </summary>
        public virtual UnityEngine.Vector3 BillBoardPosition
        {
            get { return GetBoundTop(); }
        }

        public virtual UnityEngine.Vector3 FloatingTextPosition
        {
            get
            {
                return GetBoundTop();
            }
        }

        [GroupAttribute("debug")]
        [NoToLuaAttribute]
        public float GroundEffectScale = 1f;

        [NoToLuaAttribute(Bridge = true)]
        public float RadiusForSkillCollision
        {
            get { return mRadiusForSkillCollision; }
        }

        /// <summary>
        /// With a capsule, direction 1 is Unity's Y axis (0 = X, 2 = Z), so an upright capsule
        /// returns its radius. Other axes return (height + radius) / 2; for example, height 2 and
        /// radius 0.5 give 1.25. With no capsule the value falls back to 1.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public float CollisionRadius
        {
            get
            {
                if (_mCharacterController != null)
                {
                    if (_mCharacterController.direction == 1)
                    {
                        return _mCharacterController.radius;
                    }
                    else
                    {
                        return (_mCharacterController.height + _mCharacterController.radius) * 0.5f;
                    }
                }
                else return 1f;
            }
        }

        /// <summary>
        /// True from the first KillSelf or KillSelfImmediate until OnRespawn clears it.
        /// </summary>
        public bool IsKilled
        {
            get
            {
                return _mIsKilled;
            }
        }

        [GroupAttribute("网络数据")]
        [DescriptorAttribute(Name = "默认攻速")]
        [InspectAttribute]
        [NoToLuaAttribute]
        public float DefaultAttackSpeed
        {
            get { return _mDefaultAttackSpeed; }
        }

        /// <summary>
        /// The getter reads the local yaw, which Unity reports in the range 0 to 360. The setter
        /// replaces the world rotation with a pure yaw, so any pitch or roll is dropped.
        /// </summary>
        [DescriptorAttribute(Name = "当前角度")]
        [NoToLuaAttribute(Bridge = true)]
        [GroupAttribute("网络数据")]
        [InspectAttribute]
        public float Dir
        {
            get
            {
                return transform.localEulerAngles.y;
            }
            set
            {
                transform.rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0.0f, value, 0.0f));
            }
        }

        /// <summary>
        /// A negative angle is wrapped once by adding 360, so -90 is stored as 270. Values below
        /// -360 or of 360 and above are stored as given.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        [DescriptorAttribute(Name = "目标角度")]
        [GroupAttribute("网络数据")]
        [InspectAttribute]
        public float TargetDir
        {
            get
            {
                return _mDir;
            }
            set
            {
                if (value < 0.0f)
                    _mDir = 360.0f + value;
                else
                    _mDir = value;
            }
        }

        /// <summary>
        /// InitAIProperty sets this to the neutral camp. IsEnemy and IsFriendly compare it with
        /// another object's camp.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        [DescriptorAttribute(Name = "阵营类型")]
        [GroupAttribute("Runtime数据")]
        [InspectAttribute]
        public int CampValue
        {
            get
            {
                return _mCampValue;
            }
        }

        [DescriptorAttribute(Name = "碰撞类型")]
        [GroupAttribute("Runtime数据")]
        [InspectAttribute]
        [NoToLuaAttribute]
        public int Collider2DFlag
        {
            get
            {
                return _mCollider2DFlag;
            }
        }

        [InspectAttribute]
        [GroupAttribute("Runtime数据")]
        [DescriptorAttribute(Name = "队伍类型")]
        [NoToLuaAttribute]
        public int TeamID
        {
            get { return _mTeamID; }
            set { _mTeamID = value; }
        }

        [NoToLuaAttribute]
        public virtual byte EffectLODLevel
        {
            get { return 0; }
        }

        /// <summary>
        /// InitProperty overwrites this index with the entity type number, so call this after
        /// InitProperty if the choice is to last.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void SetHUDPrefabIndex(int index)
        {
            mHUDPrefabIndex = index;
        }

        /// <summary>
        /// Returns the HUD field even when it is null. Unlike GetHudTransform, it ignores _mHasHUD.
        /// </summary>
        [NoToLuaAttribute]
        public HUDComponent GetHudNode()
        {
            return _mHudHP;
        }

        /// <summary>
        /// Returns null whenever _mHasHUD is false, even if _mHudHP is still set. OnRecycle clears
        /// that flag.
        /// </summary>
        [NoToLuaAttribute]
        public Transform GetHudTransform()
        {
            if (_mHasHUD)
            {
                return _mHudHP.transform;
            }
            return null;
        }

        /// <summary>
        /// A null name with no HUD yet returns early, so hiding a name never creates a HUD. Every
        /// other call creates the HUD if needed and passes the name, null included, to it.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual void SetHUDName(string name, bool fadeout = false)
        {
            if (name == null && _mHudHP == null)
                return;
            
            CreateHUD();
            _mHudHP.SetName(name, fadeout);
        }

        /// <summary>
        /// This and the following one-line HUD setters share one pattern: CreateHUD first so that
        /// _mHudHP exists, then forward the arguments unchanged. Unlike SetHUDName, they build a
        /// HUD even for empty input.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void SetTaskIcon(int _state)
        {
            CreateHUD();
            _mHudHP.SetTaskState(_state);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetGuildName(string GuildName, string GuildPos)
        {
            CreateHUD();
            _mHudHP.SetGuildText(GuildName, GuildPos);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetHUDActive(int state)
        {
            CreateHUD();
            _mHudHP.SetHUDActive(state);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetHUDPrefix(bool isShow, string str)
        {
            CreateHUD();
            _mHudHP.SetPrefix(isShow, str);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetCountDown(int o)
        {
            CreateHUD();
            _mHudHP.SetCountDown(o);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetChat(string str)
        {
            CreateHUD();
            _mHudHP.SetChat(str);
        }

        /// <summary>
        /// Cooldown state for chat bubbles. SetChatDialogueCoolTime sets it and schedules
        /// CoolChatDialogue, and both SetChatDialogue and CoolChatDialogue clear it.
        /// </summary>
        private float chatDialogueCoolTime = 0f;
        private bool isChatDialogueCool = false;
        /// <summary>
        /// Showing a bubble clears the cooldown flag but leaves any scheduled CoolChatDialogue in
        /// place. When that invoke fires, it only clears the flag again.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void SetChatDialogue(string str, float time)
        {
            CreateHUD();

            isChatDialogueCool = false;
            chatDialogueCoolTime = 0f;
            _mHudHP.SetChatDialogue(str, time);
        }
        
        /// <summary>
        /// Restarts the cooldown: any pending CoolChatDialogue invoke is cancelled, so only the
        /// latest duration counts. Example: a call with 5 at time 0 and a call with 4 at time 2 end
        /// the cooldown at time 6, not at 5. The invoke is made by method name.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void SetChatDialogueCoolTime(float t)
        {
            isChatDialogueCool = true;
            chatDialogueCoolTime = t;
            if (IsInvoking("CoolChatDialogue"))
                CancelInvoke("CoolChatDialogue");
            Invoke("CoolChatDialogue", chatDialogueCoolTime);
        }

        [NoToLuaAttribute(Bridge = true)]
        public bool IsChatDialogueCool
        {
            get { return isChatDialogueCool; }
        }

        /// <summary>
        /// Called only by name, through Invoke in SetChatDialogueCoolTime. Renaming it requires
        /// changing those string literals as well.
        /// </summary>
        void CoolChatDialogue()
        {
            isChatDialogueCool = false;
            chatDialogueCoolTime = 0f;
        }

        /// <summary>
        /// Never creates a HUD. With no HUD there is no dialogue to report, so the answer is false.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public bool IsChatDialogue()
        {
            if (_mHudHP == null)
                return false;
            return _mHudHP.IsChatDialogue();
        }

        [NoToLuaAttribute(Bridge = true)]
        public void StartEmot(int icon, float duration)
        {
            CreateHUD();
            _mHudHP.StartEmot(icon, duration);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void EndEmot(int icon)
        {
            CreateHUD();
            _mHudHP.EndEmot(icon);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void AttachHUDSlot(int slot, string assetbundle, string assetname)
        {
            CreateHUD();
            _mHudHP.AttachHUDSlot(slot, assetbundle, assetname);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void AttachHUDSprite(int slot, string assetbundle, string assetname)
        {
            CreateHUD();
            _mHudHP.AttachHUDSprite(slot, assetbundle, assetname);
        }

        /// <summary>
        /// f is the HP fraction from ShowHPBar or from the HP-change path. The MP bar is refreshed
        /// in the same call when the options allow it for this entity type and the HUD has an MP
        /// progress element.
        /// </summary>
        [NoToLuaAttribute]
        public void DisplayHPBar(float f, bool fadeout)
        {
            CreateHUD();
            _mHudHP.ShowHPBar(f, fadeout);
            if (Framework.OptionInterface.IsEntityTypeSupportMPBar((int)mEntityType))
            {
                if (_mHudHP.MP_Progress != null)
                {
                    // Attribute keys 10 and 14 are read as current and maximum MP and divided as
                    // floats, so 30 over 120 gives 0.25. A maximum of 0 skips the MP bar and
                    // avoids dividing by zero.
                    int currentMP = mEntityAttr.GetInt(10);
                    int maxMP = mEntityAttr.GetInt(14);
                    if (maxMP != 0)
                    {
                        _mHudHP.ShowMPBar((float)currentMP / (float)maxMP, fadeout);
                    }
                }
            }
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetTouXian(bool isShow, string str1, string str2, string str3)
        {
            CreateHUD();
            _mHudHP.SetTouXian(isShow, str1, str2, str3);
        }

        /// <summary>
        /// This setter and the ones after it (HP sprite, MP and HP updates, offline text) only
        /// touch an existing HUD and never create one.
        /// </summary>
        [NoToLuaAttribute]
        public void SetNameColor(Color color)
        {
            if (_mHudHP != null)
                _mHudHP.SetNameColor(color);
        }

        [NoToLuaAttribute]
        public void SetHPBarSprite(UnityEngine.Sprite sp)
        {
            if (_mHudHP == null)
                return;
            _mHudHP.SetHPBarSprite(sp);
        }

        /// <summary>
        /// Like DisplayHPBar, it also checks the per-type MP support option before updating.
        /// </summary>
        [NoToLuaAttribute]
        public void UpdateMPBar(float f)
        {
            if (_mHudHP == null)
                return;

            if (OptionInterface.IsEntityTypeSupportMPBar((int) mEntityType))
            {
                _mHudHP.UpdateMPBar(f);
            }
        }

        /// <summary>
        /// The eOnHarm flag paths call this when no damage mark is set: they update the value
        /// instead of calling DisplayHPBar.
        /// </summary>
        [NoToLuaAttribute]
        public void UpdateHPBar(float f)
        {
            if (_mHudHP == null)
                return;
            _mHudHP.UpdateHPBar(f);
        }

        [NoToLuaAttribute]
        public virtual void SetOfflineText(bool visible)
        {
            if (_mHudHP == null)
                return;
            _mHudHP.SetOfflineText(visible);
        }

        public void SetDebug(string str)
        {
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetHUDVisible(bool flag)
        {
            CreateHUD();
            _mHudHP.SetVisible(flag);
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetNameVisible(bool active)
        {
            CreateHUD();
            _mHudHP.SetNameVisible(active);
        }

        /// <summary>
        /// Builds the HUD ahead of the first HUD update, with no other effect.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void PreCreateHUD()
        {
            CreateHUD();
        }

        // Methods
        protected virtual void Awake()
        {
            ThisTransform = transform;
            BaseLocalScale = ThisTransform.localScale;
        }

        /// <summary>
        /// Runs on Unity destruction and also from OnRecycle. It raises OnRemoveEvent only if that
        /// event has not run yet. It then fires the Lua destroy event and disposes the method
        /// table, unlinks and despawns the HUD, and returns the attribute record to the container
        /// pool. Each released field is set to null, so a second call skips those parts.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (!mIsRemoveCalled)
            {
                OnRemoveEvent();
            }
            OnDestroyLua();
            if (_mHudHP != null)
            {
                HUDCanvas.UnLinkActor(_mHudHP);
                _mHudHP.Despawn();
                _mHudHP = null;
            }
            if (mEntityAttr != null)
            {
                ContainerObjectPoolManager.Instance.Free(mEntityAttr);
                mEntityAttr = null;
            }
        }

        [NoToLuaAttribute]
        public virtual void SetCurrentTarget(long handle, bool postMessage = true)
        {
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual UnityEngine.Vector3 GetHitMassCenter()
        {
            return ThisTransform.position;
        }

        /// <summary>
        /// True only when the stored hit radius is strictly larger than radius. With the default
        /// 0.25, a radius of 0.2 gives true and 0.25 gives false.
        /// </summary>
        [NoToLuaAttribute]
        public virtual bool InHitMassRadius(float radius)
        {
            return HitMassRaduis > radius;
        }

        /// <summary>
        /// Flags the next HP change as damage, so eOnHarm-style flags show the name or bar.
        /// OnHPChange clears the flag after handling one change.
        /// </summary>
        [NoToLuaAttribute]
        public void MarkDisplayHP()
        {
            mMarkDisplayHP = true;
        }

        [NoToLuaAttribute]
        public virtual void Relocate()
        {
        }

        [NoToLuaAttribute]
        public virtual void ReSetupVisible()
        {
        }

        /// <summary>
        /// The _mIsKilled guard makes repeated calls in one life despawn only once. The flag stays
        /// set until OnRespawn clears it.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void KillSelf(float delay = 0f)
        {
            if (_mIsKilled)
            {
                return;
            }
            _mIsKilled = true;
            DespawnSelf(delay);
        }

        /// <summary>
        /// Shares the _mIsKilled guard with KillSelf, so whichever of the two runs first wins.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void KillSelfImmediate()
        {
            if (_mIsKilled)
            {
                return;
            }
            _mIsKilled = true;
            DespawnSelfImmediate();
        }

        /// <summary>
        /// IntAttrChangeHandler calls this hook with the new value when the model id attribute
        /// changes. It is empty in the base class.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual void ChangeBody(int bodyID)
        {
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual void ChangeBodyPart(ActorSystem.eBodyParts part, int partID)
        {
        }

        /// <summary>
        /// Int overload for script callers. The value is cast straight to eBodyParts, so it has to
        /// be one of that enum's values.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void ChangeBodyComponent(int part, int partID)
        {
            ChangeBodyPart((ActorSystem.eBodyParts)part, partID);
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual void Fadein()
        {
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual void Fadeout()
        {
        }

        [NoToLuaAttribute(Bridge = true)]
        public void HighLight(bool flag)
        {
            if (!IsHighlightable) 
                return;
        }

        /// <summary>
        /// Sets the local yaw straight from whole degrees. The base class ignores now.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual void ChangeDir(int dir, bool now)
        {
            ThisTransform.localRotation = Quaternion.Euler(0f, (float)dir, 0f);
        }

        /// <summary>
        /// In the base class, a reset only clears pending direction invokes through the overridable
        /// ClearDirInvoke.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void ResetDir(bool now = false, float delay = 0f)
        {
            ClearDirInvoke();
        }

        [NoToLuaAttribute]
        public virtual void ClearDirInvoke()
        {
        }

        /// <summary>
        /// Places the object at height 0, then lets DetectGround snap y to the grid map's ground.
        /// If ground snapping is off or the query fails, y stays 0.
        /// </summary>
        internal void _SetLocationXZ(float x, float z)
        {
            Vector3 position = new Vector3(x, 0f, z);
            ThisTransform.position = position;
            DetectGround();
        }

        [NoToLuaAttribute(Bridge = true)]
        public Vector2 GetPosition2D()
        {
            return new Vector2(ThisTransform.position.x, ThisTransform.position.z);
        }

        [NoToLuaAttribute(Bridge = true)]
        public Vector3 GetPosition3D()
        {
            return ThisTransform.position;
        }

        [NoToLuaAttribute(Bridge = true)]
        public void GetPositionXZ(out float x, out float z)
        {
            x = ThisTransform.position.x;
            z = ThisTransform.position.z;
        }

        /// <summary>
        /// An object not marked as on the ground returns false and leaves its position alone.
        /// Otherwise the current y goes to the grid map by ref, and the transform is written back
        /// only when the grid map reports success.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual bool DetectGround()
        {
            if (!mIsOnGround)
            {
                return false;
            }
            Vector3 a = this.ThisTransform.position;
            bool result = AStarPathFinder.GridMap.Instance.DetectGround(a.x, a.z, ref a.y);
            if (result)
            {
                ThisTransform.position = a;
            }
            return result;
        }

        /// <summary>
        /// y is seeded with the current height before the query, so y keeps that height if the grid
        /// map leaves it unchanged. An object not kept on the ground reports success with its
        /// current height, whereas the parameterless overload returns false in that case.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual bool DetectGround(float x, float z, out float y)
        {
            if (mIsOnGround)
            {
                AStarPathFinder.GridMap instance = AStarPathFinder.GridMap.Instance;
                y = ThisTransform.position.y;
                bool result = instance.DetectGround(x, z, ref y);
                return result;
            }
            y = this.ThisTransform.position.y;
            return true;
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual Vector3 GetBoundBottom()
        {
            return ThisTransform.position;
        }

        /// <summary>
        /// The base class uses a fixed width of 1 unit. Subclasses with real bounds override it.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual float GetBoundWidth()
        {
            return 1f;
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual Vector3 GetBoundTop()
        {
            return ThisTransform.position + (Vector3.up * GameLogic.SceneObject.const_boundHeight * 0.5f);
        }

        [NoToLuaAttribute(Bridge = true)]
        public virtual Vector3 GetCameraFocusPosition()
        {
            return ThisTransform.position;
        }

        [NoToLuaAttribute]
        public virtual bool RayCastForward(Vector3 forward, float maxDistance, ref float x, ref float z)
        {
            return false;
        }

        /// <summary>
        /// Searches AttachedEffects in order for the first effect with the given handle and asks it
        /// to sleep. The effect is not removed from the list, and a handle that is not found is
        /// ignored. The parameter hides the Handle property inside this method.
        /// </summary>
        [NoToLuaAttribute]
        public void RemoveEffect(uint Handle)
        {
            for (int i = 0; i < AttachedEffects.Count; i++)
            {
                GameEffects.EffectObjectBase effectObject = AttachedEffects[i];
                if (effectObject.Handle == Handle)
                {
                    effectObject.RequestSleep(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Decided only by camp values, through EntityDefines. obj must not be null.
        /// </summary>
        [NoToLuaAttribute]
        public virtual bool IsEnemy(SceneObject obj)
        {
            return ConfigData.EntityDefines.IsEnemy(CampValue, obj.CampValue);
        }

        [NoToLuaAttribute]
        public virtual bool IsFriendly(SceneObject obj)
        {
            return ConfigData.EntityDefines.IsFriendly(CampValue, obj.CampValue);
        }

        /// <summary>
        /// Measures to the other object's transform position, ignoring its height.
        /// </summary>
        [NoToLuaAttribute]
        public float Distance2D(SceneObject obj)
        {
            return Distance2D(obj.ThisTransform.position);
        }

        /// <summary>
        /// Distance的平方，不开方，比较效率高
        /// </summary>
        [NoToLuaAttribute]
        public float Distance2DSqr(SceneObject obj)
        {
            return Distance2DSqr(obj.ThisTransform.position);
        }

        /// <summary>
        /// Horizontal distance on the XZ plane: y is zeroed, so height differences do not count.
        /// Example: from (0,0,0) to (3,5,4) gives 5.
        /// </summary>
        [NoToLuaAttribute]
        public float Distance2D(Vector3 position)
        {
            Vector3 v = position - ThisTransform.position;
            v.y = 0;
            return v.magnitude;
        }

        /// <summary>
        /// The y passed in does not matter, because Distance2D zeroes it.
        /// </summary>
        [NoToLuaAttribute]
        public float Distance2D(float x, float z)
        {
            return Distance2D(new Vector3(x, 0.0f, z));
        }

        /// <summary>
        /// Distance的平方，不开方，比较效率高
        /// </summary>
        [NoToLuaAttribute]
        public float Distance2DSqr(Vector3 position)
        {
            Vector3 v = position - ThisTransform.position;
            v.y = 0;
            return v.sqrMagnitude;
        }

        /// <summary>
        /// Positions count as equal when their XZ offset is under 0.01 units (squared threshold
        /// 0.0001). For example, points 0.005 apart are equal.
        /// </summary>
        [NoToLuaAttribute]
        public bool Position2DEquals(Vector3 position)
        {
            Vector3 delta = position - ThisTransform.position;
            delta.y = 0f;
            return (delta.sqrMagnitude < 0.0001f);
        }

        /// <summary>
        /// Works on the XZ line from obj toward this object. If the distance is within range, pos
        /// is obj's position and the result is -1. Otherwise pos lies (distance - range) from obj,
        /// which is range away from this object, and that length is returned. Example: this object
        /// at x 10, obj at 0, range 1 gives pos x 9 and a result of 9.
        /// </summary>
        [NoToLuaAttribute]
        public float GetNearestPosition(SceneObject obj, float range, out Vector3 pos)
        {
            Vector3 position = ThisTransform.position;
            Vector3 targetPosition = obj.ThisTransform.position;
            Vector3 vector = (position - targetPosition);
            vector.y = 0.0f;
            float dis = vector.magnitude;
            Vector3 dir = vector.normalized;
            if (range <= 0.0f)
            {
                // A range of zero or less means touching: the sum of both skill-collision radii,
                // which is 0.5 + 0.5 = 1 with the defaults.
                range = obj.mRadiusForSkillCollision + mRadiusForSkillCollision;
            }
            float dirz = dis - range;
            if (dirz <= 0.0f)
            {
                pos = obj.ThisTransform.position;
                return -1f;
            }
            pos = obj.ThisTransform.position + dir * dirz;
            return dirz;
        }

        /// <summary>
        /// Moves the four change listeners from the old record to the new one, so the object stops
        /// hearing its previous record. It then takes the entity type and id from the new record.
        /// attr must not be null, because it is dereferenced right away.
        /// </summary>
        protected virtual void SetEntityAttr(NetWorkUnit.entity_attr attr)
        {
            if (mEntityAttr != null)
            {
                mEntityAttr.OnIntChangeEvent.RemoveListener(OnIntChange);
                mEntityAttr.OnUIntChangeEvent.RemoveListener(OnUIntChange);
                mEntityAttr.OnLongChangeEvent.RemoveListener(OnLongChange);
                mEntityAttr.OnUlongChangeEvent.RemoveListener(OnUlongChange);
            }
            mEntityAttr = attr;
            mEntityAttr.OnIntChangeEvent.AddListener(OnIntChange);
            mEntityAttr.OnUIntChangeEvent.AddListener(OnUIntChange);
            mEntityAttr.OnLongChangeEvent.AddListener(OnLongChange);
            mEntityAttr.OnUlongChangeEvent.AddListener(OnUlongChange);
            this.mEntityType = (ConfigData.eEntityType)attr.type;
            this.EntityID = attr.id;
        }

        /// <summary>
        /// IntAttrChangeHandler calls this hook with the new state and the old value cast to uint.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnStateChange(uint new_value, uint old_value)
        {
        }

        /// <summary>
        /// The base class records only that damage happened; the amount itself is not used here.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnRecvDamage(int damage)
        {
            mMarkDisplayHP = true;
        }

        /// <summary>
        /// Shows the bar at hp / maxHP, computed in double, so 750 over 1000 gives 0.75. Dead
        /// objects, records that are not creature_attr, and a maximum of 0 show nothing.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void ShowHPBar(bool fadeout)
        {
            if (IsDead)
                return;
            NetWorkUnit.creature_attr creature_attr = mEntityAttr as NetWorkUnit.creature_attr;
            if (creature_attr != null && creature_attr.maxHP != 0ul)
            {
                double hp_number = (double)creature_attr.hp / (double)creature_attr.maxHP;
                DisplayHPBar((float)hp_number, fadeout);
            }
        }

        [NoToLuaAttribute(Bridge = true)]
        public void HideHPBar(bool fadeout)
        {
            if (_mHudHP == null)
                return;
            _mHudHP.HideHP(fadeout);
        }

        /// <summary>
        /// Resolves eInherit to the global HUDInterface flags, separately for the name and the HP
        /// bar, and applies both. It then clears mMarkDisplayHP, so one damage mark affects exactly
        /// one HP change. Example: with eOnHarm and a mark set, the bar shows with fade; the next
        /// unmarked change only updates it.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnHPChange(ulong new_value, ulong old_value)
        {
            switch (HUD_Name_DisplayFlag)
            {
                case eHUD_DisplayFlag.eInherit:
                     DO_OnHPChange_NameHUD(Framework.HUDInterface.HUD_Name_DisplayFlag);
                    break;
                default:
                    DO_OnHPChange_NameHUD(HUD_Name_DisplayFlag);
                    break;
            }

            switch (HUD_HP_DisplayFlag)
            {
                case eHUD_DisplayFlag.eInherit:
                     DO_OnHPChange_HPBarHUD(Framework.HUDInterface.HUD_HP_DisplayFlag, new_value,old_value);
                    break;
                default:
                     DO_OnHPChange_HPBarHUD(HUD_HP_DisplayFlag, new_value, old_value);
                    break;
            }

             mMarkDisplayHP = false; 
        }

        [NoToLuaAttribute]
        public virtual void OnMoveSpeedChange(int new_value, int old_value)
        {
        }

        public virtual void InitWithAttr(NetWorkUnit.entity_attr attr)
        {
            SetEntityAttr(attr);
        }

        public virtual void InitComponents(int behaviorCount, bool collider2D, bool collider3D)
        {
        }

        /// <summary>
        /// Looks up the HUD options by entity type. If the type has no per-entity table or is
        /// marked as overriding, the type-level flags apply. Otherwise an entry for this EntityID
        /// wins, with the type flags as fallback. With no option for the type, the current flags
        /// stay, and those start as eNever.
        /// </summary>
        protected virtual void SetupHUDFlags()
        {
            RawDataIntDictionary<entity_hud_option> opt = Framework.HUDInterface.GetOption();
            entity_hud_option opt_for_type = (entity_hud_option)opt.Get((int)mEntityType, false);
            if(opt_for_type != null)
            {//存在
                if (opt_for_type.entity_dict == null 
                    || opt_for_type.overriding == true)
                {
                    HUD_Name_DisplayFlag = (eHUD_DisplayFlag)opt_for_type.name_flag;
                    HUD_HP_DisplayFlag = (eHUD_DisplayFlag)opt_for_type.hp_flag;
                }

                else
                {
                    entity_hud_option_entity_conf opt_for_entity;
                    if (opt_for_type.entity_dict.TryGetValue(EntityID, out opt_for_entity))
                    {
                        HUD_Name_DisplayFlag = (eHUD_DisplayFlag)opt_for_entity.name_flag;
                        HUD_HP_DisplayFlag = (eHUD_DisplayFlag)opt_for_entity.hp_flag;
                    }
                    else
                    {
                        HUD_Name_DisplayFlag = (eHUD_DisplayFlag)opt_for_type.name_flag;
                        HUD_HP_DisplayFlag = (eHUD_DisplayFlag)opt_for_type.hp_flag;
                    }
                }
            }
        }

        /// <summary>
        /// Must run after SetEntityAttr, because it reads mEntityType and the record's name. It
        /// also resets mHUDPrefabIndex to the entity type number.
        /// </summary>
        public virtual void InitProperty()
        {
            gameObject.layer = SceneDefault.LAYER_ACTOR;
            mHUDPrefabIndex = (int)this.mEntityType;
            mEntityName = mEntityAttr.name;
        }

        public virtual void InitVisible()
        {
        }

        public virtual void InitAIProperty()
        {
            // Starts every object in the neutral camp. Subclasses override this to pick another
            // one.
            _mCampValue = ConfigData.EntityDefines.CampNeutralValue;
        }

        /// <summary>
        /// Applies the current camp again through SetCampValue only when the record's type lies in
        /// the range 0 to CampTypeMax, excluding CampTypeMax. Other types leave SetCampValue
        /// uncalled.
        /// </summary>
        public void InitCampOfType()
        {
            int entityType = mEntityAttr.type;
            if (entityType >= 0 && entityType < ConfigData.EntityDefines.CampTypeMax)
            {
                SetCampValue(_mCampValue);
            }
        }

        public virtual void InitShadow(int shadowType)
        {
            mShadowType = shadowType;
        }

        public virtual void InitFinish()
        {
        }

        /// <summary>
        /// Coroutine behind TemporaryDisableSelection. After delay seconds it writes the remembered
        /// flag straight to mIsSelectable, because the property setter would stop this same
        /// coroutine, and then clears the handle.
        /// </summary>
        protected IEnumerator DelayRestoreIsSelectable(float delay, bool flag)
        {
            yield return new WaitForSeconds(delay);
            mIsSelectable = flag;
            _mIsSelectableCoroutine = null;
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetObjActive(bool active)
        {
            gameObject.SetActive(active);
        }

        [NoToLuaAttribute(Bridge = true)]
        public bool IsObjActive()
        {
            return gameObject.activeSelf;
        }

        [NoToLuaAttribute]
        public void DestroyObj()
        {
            DeleteSelf();
        }

        /// <summary>
        /// Cancels any earlier restore, remembers the current flag and turns selection off. With
        /// delay &gt; 0 on an active object, the old flag returns after delay seconds. Coroutines
        /// cannot start on an inactive object, so an inactive one gets the old flag back at once.
        /// With delay &lt;= 0, selection stays off until something sets it again.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void TemporaryDisableSelection(float delay)
        {
            if (_mIsSelectableCoroutine != null)
            {
                StopCoroutine(_mIsSelectableCoroutine);
                _mIsSelectableCoroutine = null;
            }
            bool oldval = mIsSelectable;
            mIsSelectable = false;
            if (delay > 0f)
            {
                if (gameObject.activeInHierarchy)
                {
                    _mIsSelectableCoroutine = StartCoroutine(DelayRestoreIsSelectable(delay, oldval));
                }
                else
                {
                    mIsSelectable = oldval;
                }
            }
        }

        [NoToLuaAttribute(Bridge = true)]
        public void SetCollider2DFlag(int flag)
        {
            _mCollider2DFlag = flag;
        }

        /// <summary>
        /// Does nothing when the GameObject has no DropObjectCollector.
        /// </summary>
        public void Enable_DropObjectCollector(bool flag)
        {
            DropObjectCollector dropObjectCollector = GetComponent<DropObjectCollector>();
            if (dropObjectCollector)
            {
                dropObjectCollector.enabled = flag;
            }
        }

        /// <summary>
        /// First HUD pass: reads the flags again, then acts only on eAlways. eNever and eInherit do
        /// nothing here, and the HP bar is shown without fade whatever fadout says.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void SetupHUDDisplay(bool fadout = false)
        {
            SetupHUDFlags();
            switch (HUD_Name_DisplayFlag)
            {
                case eHUD_DisplayFlag.eAlways:
                    SetHUDName(this.mEntityName, fadout);
                    break;
            }

            switch (HUD_HP_DisplayFlag)
            {
                case eHUD_DisplayFlag.eAlways:
                    ShowHPBar(false);
                    break;
            }
        }

        /// <summary>
        /// Like SetupHUDDisplay, but eNever also hides the name (by passing null) and the bar, and
        /// fadeout goes to both. Other flags leave the HUD as it is.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void RefreshHUDDisplay(bool fadeout)
        {
            SetupHUDFlags();

            switch (HUD_Name_DisplayFlag)
            {
                case eHUD_DisplayFlag.eAlways:
                    SetHUDName(this.mEntityName, fadeout);
                    break;
                case eHUD_DisplayFlag.eNever:
                    SetHUDName(null, fadeout);
                    break;
            }

            switch (HUD_HP_DisplayFlag)
            {
                case eHUD_DisplayFlag.eAlways:
                    ShowHPBar(fadeout);
                    break;
                case eHUD_DisplayFlag.eNever:
                    HideHPBar(fadeout);
                    break;
            }
        }

        /// <summary>
        /// Applies the stored name again and hides only the HP bar, without looking at the display
        /// flags.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public virtual void HideHUDDisplay(bool fadeout)
        {
            SetHUDName(this.mEntityName, fadeout);
            HideHPBar(fadeout);
        }

        /// <summary>
        /// Name display on an HP change. eOnHarm needs the damage mark. eOnChangeHP shows on any
        /// change. The select variants act only while not selected, because OnSelected already
        /// shows the name for them. Every path here fades.
        /// </summary>
        protected void DO_OnHPChange_NameHUD(eHUD_DisplayFlag flag)
        {
            switch (flag)
            {
                case eHUD_DisplayFlag.eOnHarm:
                    {
                        if (mMarkDisplayHP)
                        {
                            SetHUDName(mEntityName, true);
                        }
                    }
                    break;
                case eHUD_DisplayFlag.eOnChangeHP:
                    {
                        SetHUDName(mEntityName, true);
                    }
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnHarm:
                    {
                        if (mMarkDisplayHP && !IsSelected)
                        {
                            SetHUDName(mEntityName, true);
                        }
                    }
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnChangeHP:
                    {
                        if (!IsSelected)
                        {
                            SetHUDName(mEntityName, true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Computes new_value / maxHP in double in every branch, and a maximum of 0 skips display.
        /// A selected object shows steady; change-driven displays fade. Example for
        /// eOnSelect_OnHarm: selected shows without fade, else a damage mark shows with fade, else
        /// the value is only updated.
        /// </summary>
        protected void DO_OnHPChange_HPBarHUD(eHUD_DisplayFlag flag, ulong new_value, ulong old_value)
        {
            NetWorkUnit.creature_attr creature_attr = mEntityAttr as NetWorkUnit.creature_attr;
            switch (flag)
            {
                case eHUD_DisplayFlag.eAlways:
                    if (creature_attr.maxHP != 0ul)
                    {
                        double hp_number = (double)new_value / (double)creature_attr.maxHP;
                        DisplayHPBar((float)hp_number, false);
                    }
                    break;
                case eHUD_DisplayFlag.eOnChangeHP:
                    if (creature_attr.maxHP != 0ul)
                    {
                        double hp_number = (double)new_value / (double)creature_attr.maxHP;
                        DisplayHPBar((float)hp_number, true);
                    }
                    break;
                case eHUD_DisplayFlag.eOnHarm:
                    if (creature_attr.maxHP != 0ul)
                    {
                        double hp_number = (double)new_value / (double)creature_attr.maxHP;
                        if (mMarkDisplayHP)
                        {
                            DisplayHPBar((float)hp_number, true);
                        }
                        else
                            UpdateHPBar((float)hp_number);
                    }
                    break;
                case eHUD_DisplayFlag.eOnSelect:
                    if (creature_attr.maxHP != 0ul)
                    {
                        double hp_number = (double)new_value / (double)creature_attr.maxHP;
                        if (IsSelected)
                        {
                            DisplayHPBar((float)hp_number, false);
                        }
                    }
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnHarm:
                    if (creature_attr.maxHP != 0ul)
                    {
                        double hp_number = (double)new_value / (double)creature_attr.maxHP;
                        if (IsSelected)
                        {
                            DisplayHPBar((float)hp_number, false);
                        }
                        else if (mMarkDisplayHP)
                        {
                            DisplayHPBar((float)hp_number, true);
                        }
                        else
                            UpdateHPBar((float)hp_number);
                    }
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnChangeHP:
                    if (creature_attr.maxHP != 0ul)
                    {
                        double hp_number = (double)new_value / (double)creature_attr.maxHP;
                        if (IsSelected)
                        {
                            DisplayHPBar((float)hp_number, false);
                        }
                        else
                        {
                            DisplayHPBar((float)hp_number, true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the supplied flags only to the parts whose own flag is eInherit, so objects with
        /// their own settings ignore them. Only eAlways and eNever lead to any action, and neither
        /// uses fade.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void RefreshHUDDisplay(eHUD_DisplayFlag name_flag, eHUD_DisplayFlag hp_flag)
        {
            if (HUD_Name_DisplayFlag == eHUD_DisplayFlag.eInherit)
            {
                switch (name_flag)
                {
                    case eHUD_DisplayFlag.eAlways:
                        SetHUDName(this.mEntityName, false);
                        break;
                    case eHUD_DisplayFlag.eNever:
                        SetHUDName(null, false);
                        break;
                }
            }

            if (HUD_HP_DisplayFlag == eHUD_DisplayFlag.eInherit)
            {
                switch (hp_flag)
                {
                    case eHUD_DisplayFlag.eAlways:
                        ShowHPBar(false);
                        break;
                    case eHUD_DisplayFlag.eNever:
                        HideHPBar(false);
                        break;
                }
            }
        }

        /// <summary>
        /// Marks the object selected first, so later HP changes see it. It then resolves eInherit
        /// to the global flags, and for the three select-based flags shows the name and HP bar
        /// without fade.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void OnSelected()
        {
            IsSelected = true;

            eHUD_DisplayFlag name_flag = HUD_Name_DisplayFlag;
            eHUD_DisplayFlag hp_flag = HUD_HP_DisplayFlag;

            if (name_flag == eHUD_DisplayFlag.eInherit)
            {
                name_flag = Framework.HUDInterface.HUD_Name_DisplayFlag;
            }

            if (hp_flag == eHUD_DisplayFlag.eInherit)
            {
                hp_flag = Framework.HUDInterface.HUD_HP_DisplayFlag;
            }

            switch (name_flag)
            {
                case eHUD_DisplayFlag.eOnSelect:
                    SetHUDName(this.mEntityName, false);
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnHarm:
                    SetHUDName(this.mEntityName, false);
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnChangeHP:
                    SetHUDName(this.mEntityName, false);
                    break;
            }

            switch (hp_flag)
            {
                case eHUD_DisplayFlag.eOnSelect:
                    ShowHPBar(false);
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnHarm:
                    ShowHPBar(false);
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnChangeHP:
                    ShowHPBar(false);
                    break;
            }

        }

        /// <summary>
        /// Mirror of OnSelected: clears the selection, resolves eInherit, and for the same three
        /// flags hides the name (by passing null) and the HP bar without fade.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void OnDeselected()
        {
            IsSelected = false;

            eHUD_DisplayFlag name_flag = HUD_Name_DisplayFlag;
            eHUD_DisplayFlag hp_flag = HUD_HP_DisplayFlag;

            if (name_flag == eHUD_DisplayFlag.eInherit)
            {
                name_flag = Framework.HUDInterface.HUD_Name_DisplayFlag;
            }

            if (hp_flag == eHUD_DisplayFlag.eInherit)
            {
                hp_flag = Framework.HUDInterface.HUD_HP_DisplayFlag;
            }

            switch (name_flag)
            {
                case eHUD_DisplayFlag.eOnSelect:
                    SetHUDName(null, false);
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnHarm:
                    SetHUDName(null, false);
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnChangeHP:
                    SetHUDName(null, false);
                    break;
            }
            switch (hp_flag)
            {
                case eHUD_DisplayFlag.eOnSelect:
                    HideHPBar(false);
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnHarm:
                    HideHPBar(false);
                    break;
                case eHUD_DisplayFlag.eOnSelect_OnChangeHP:
                    HideHPBar(false);
                    break;
            }
        }

        /// <summary>
        /// All four tests must pass: the target is selectable, not dead, has the 256 bit of
        /// entity_ai_state clear, and is in a hostile camp. They are checked left to right and stop
        /// at the first false one.
        /// </summary>
        [NoToLuaAttribute]
        public virtual bool IsAttackable(SceneObject target)
        {
            return target.IsSelectable && !target.IsDead && ((target.EntityAttr.entity_ai_state & 256) == 0) && IsEnemy(target);
        }

        /// <summary>
        /// Disposes any previous method table and sizes the new one for every event slot. The
        /// entity type selects script options whose events list enables slots by index. Only
        /// enabled slots are bound to the Lua function with the same index in _luaFunctionNames, so
        /// the events list must be no longer than LuaEventMax. Call this after mEntityType is set.
        /// </summary>
        internal void SetLuaTable(LuaTable table)
        {
            if (_luaMethodTable != null)
                _luaMethodTable.Dispose();
            _luaMethodTable = new LuaMethodTable(table, (int)luaTableEvents.LuaEventMax);
            entityScriptOptions = Framework.CommonConfigModel.GetEntityscriptoptions((int)mEntityType);

            List<bool> list = entityScriptOptions.events;

            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] == false)
                    continue;
                string method_name = _luaFunctionNames[i];
                _luaMethodTable.SetMethod(i, method_name);
            }
        }

        [NoToLuaAttribute]
        public LuaInterface.LuaTable GetLuaTable()
        {
            if (_luaMethodTable == null)
                return null;
            return _luaMethodTable.GetLuaTable();
        }

        [NoToLuaAttribute]
        public LuaMethodTable GetLuaMethodTable()
        {
            return _luaMethodTable;
        }

        #region LuaEventMethod
        /// <summary>
        /// Lua function names indexed by luaTableEvents. The order must match the enum exactly,
        /// because SetLuaTable binds name i to slot i; slot OnDestroy_i, which is 4, binds
        /// "OnDestroy".
        /// </summary>
        static string[] _luaFunctionNames = new string[(int)luaTableEvents.LuaEventMax]
        {
            "OnRemove",
            "OnAttrChange",
            "OnBuffEvent",
            "OnAbnormalChange",
            "OnDestroy",
            "OnCommandEnd",
            "OnCommandStop",
            "OnCommandMoveStart",
            "OnCommandMoveEnd",
            "OnCommandMoveStop",
            "OnCommandSkillEnd",
            "OnCommandSkillStop",
            "OnEntityEvent",
            "OnTeleportEvent",
            "OnSkillUseSuccess",
            "OnAIManagerEvent"
        };

        /// <summary>
        /// C# fallback for int attributes. A model id change reads the value again and calls
        /// ChangeBody. A state change reads it again as uint and passes the old value cast to uint.
        /// Returns true for handled keys and false otherwise, so overrides can call base and check
        /// the result.
        /// </summary>
        [NoToLuaAttribute]
        public virtual bool IntAttrChangeHandler(int key, int oldvalue)
        {
            switch ((NetWorkUnit.creature_def)key)
            {
                case NetWorkUnit.creature_def.P_MODELID:
                    {
                        int modelId = mEntityAttr.GetInt((int)NetWorkUnit.creature_def.P_MODELID);
                        ChangeBody(modelId);
                    }
                    return true;
                case NetWorkUnit.creature_def.P_STATE:
                    {
                        uint state = mEntityAttr.GetUInt((int)NetWorkUnit.creature_def.P_STATE);
                        OnStateChange(state, (uint)oldvalue);
                    }
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Listener added in SetEntityAttr. With no Lua table, nothing runs, the C# handler
        /// included. For keys in attr_change_event_lookup, Lua's OnAttrChange runs first: a
        /// non-zero return consumes the change, while zero or an unlisted key lets
        /// IntAttrChangeHandler run.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnIntChange(int key, int newvalue, int oldvalue)
        {
            if (_luaMethodTable == null)
                return;

            double ret = 0.0;
            if (entityScriptOptions.attr_change_event_lookup != null && entityScriptOptions.attr_change_event_lookup.Contains(key))
                ret = _luaMethodTable.CallIntRet((int)luaTableEvents.OnAttrChange_i, key, newvalue, oldvalue);
            if (ret != 0.0) return;

            if (IntAttrChangeHandler(key, oldvalue))
                return;
        }

        /// <summary>
        /// C# fallback for uint attributes: a speed change reads the value again and passes both
        /// speeds, cast to int, to OnMoveSpeedChange.
        /// </summary>
        [NoToLuaAttribute]
        public virtual bool UIntAttrChangeHandler(int key, uint oldvalue)
        {
            switch ((NetWorkUnit.creature_def)key)
            {
                case NetWorkUnit.creature_def.P_SPEED:
                    {
                        uint moveSpeed = mEntityAttr.GetUInt((int)NetWorkUnit.creature_def.P_SPEED);
                        OnMoveSpeedChange((int)moveSpeed, (int)oldvalue);
                    }
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Follows the same order as OnIntChange: Lua first for listed keys, and
        /// UIntAttrChangeHandler only when Lua returns zero or the key is not listed.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnUIntChange(int key, uint newvalue, uint oldvalue)
        {
            if (_luaMethodTable == null)
                return;

            double ret = 0.0;
            if (entityScriptOptions.attr_change_event_lookup != null && entityScriptOptions.attr_change_event_lookup.Contains(key))
                ret = _luaMethodTable.CallIntRet((int)luaTableEvents.OnAttrChange_i, key, newvalue, oldvalue);
            if (ret != 0.0) return;

            if (UIntAttrChangeHandler(key, oldvalue))
                return;
        }

        /// <summary>
        /// Only forwards listed keys to Lua. Long attributes have no C# fallback.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnLongChange(int key, long newvalue, long oldvalue)
        {
            if (_luaMethodTable == null)
                return;
            int ret = 0;
            if (entityScriptOptions.attr_change_event_lookup != null && entityScriptOptions.attr_change_event_lookup.Contains(key))
                ret = _luaMethodTable.CallIntRet((int)luaTableEvents.OnAttrChange_i, key, newvalue, oldvalue);
            if (ret != 0) return;
        }

        /// <summary>
        /// Unlike the other listeners, this one runs the C# HP handling whatever Lua returns. An HP
        /// change passes the new and old values to OnHPChange. A max-HP change passes the current
        /// hp as both values, so the bar is redrawn against the new maximum: hp 500 with a max
        /// going from 1000 to 2000 redraws at 0.25.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnUlongChange(int key, ulong newvalue, ulong oldvalue)
        {
            if (_luaMethodTable == null)
                return;
            int ret = 0;
            if (entityScriptOptions.attr_change_event_lookup != null && entityScriptOptions.attr_change_event_lookup.Contains(key))
                ret = _luaMethodTable.CallIntRet((int)luaTableEvents.OnAttrChange_i, key, newvalue, oldvalue);

            switch ((NetWorkUnit.creature_def)key)
            {
                case NetWorkUnit.creature_def.P_HP:
                    {
                        OnHPChange(newvalue, oldvalue);
                    }
                    break;
                case NetWorkUnit.creature_def.P_MAXHP:
                    {
                        NetWorkUnit.creature_attr creatureAttr = mEntityAttr as NetWorkUnit.creature_attr;
                        OnHPChange(creatureAttr.hp, creatureAttr.hp);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The parameters arrive as (old, new), but Lua receives (key, new, old), the same order
        /// the numeric listeners use.
        /// </summary>
        [NoToLuaAttribute]
        public void OnStringChange(int key, string oldvalue, string newvalue)
        {
            if (_luaMethodTable == null)
                return;

            int ret = 0;
            if (entityScriptOptions.attr_change_event_lookup != null && entityScriptOptions.attr_change_event_lookup.Contains(key))
                ret = _luaMethodTable.CallIntRet((int)luaTableEvents.OnAttrChange_i, key, newvalue, oldvalue);
            if (ret != 0) return;
        }

        /// <summary>
        /// Calls the same OnAttrChange slot with no key or values, so the Lua handler must accept a
        /// call with no arguments.
        /// </summary>
        [NoToLuaAttribute]
        public void OnDoneChange()
        {
            if (_luaMethodTable == null)
                return;

            _luaMethodTable.Call((int)luaTableEvents.OnAttrChange_i);
        }

        [NoToLuaAttribute]
        public void OnAbnormalEvent(int index, bool flag)
        {
            if (_luaMethodTable == null)
                return;
            // Passes the index and flag to Lua. Nothing happens when no method table exists.
            _luaMethodTable.Call((int)luaTableEvents.OnAbnormalChange_i, index, flag);
        }

        /// <summary>
        /// Sets mIsRemoveCalled before the table check, so OnDestroy does not raise the event again
        /// even when there is no Lua table.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnRemoveEvent()
        {
            mIsRemoveCalled = true;
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnRemove_i);
        }

        /// <summary>
        /// Fires OnDestroy in Lua, then disposes and clears the table, so every later event method
        /// returns early.
        /// </summary>
        [NoToLuaAttribute]
        public void OnDestroyLua()
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnDestroy_i);
            _luaMethodTable.Dispose();
            _luaMethodTable = null;
        }

        [NoToLuaAttribute]
        public void OnCommandStop(GameState.Command.eCommandType type)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnCommandStop_i, (int)type);
        }

        [NoToLuaAttribute]
        public void OnCommandEnd(GameState.Command.eCommandType type)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnCommandEnd_i, (int)type);
        }

        /// <summary>
        /// Move callbacks add the current position; the start event also passes the target, and the
        /// stop event passes the command type that follows.
        /// </summary>
        [NoToLuaAttribute]
        public virtual void OnMoveCommandStop(GameState.Command.eCommandType type, GameState.Command.eCommandType nextType)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnCommandMoveStop_i, (int)type, (int)nextType, ThisTransform.position);
        }

        [NoToLuaAttribute]
        public virtual void OnMoveCommandEnd(GameState.Command.eCommandType type)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnCommandMoveEnd_i, (int)type, ThisTransform.position);
        }

        [NoToLuaAttribute]
        public virtual void OnMoveCommandStart(GameState.Command.eCommandType type, UnityEngine.Vector3 target)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnCommandMoveStart_i, (int)type, ThisTransform.position, target);
        }

        [NoToLuaAttribute]
        public void OnSkillCommandStop(GameState.Command.eCommandType type, int SkillID)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnCommandSkillStop_i, (int)type, SkillID);
        }

        [NoToLuaAttribute]
        public void OnSkillCommandEnd(GameState.Command.eCommandType type, int SkillID)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnCommandSkillEnd_i, (int)type, SkillID);
        }

        /// <summary>
        /// Calls Lua directly instead of through Call. It pushes the method table as self, cast to
        /// IScriptIntKeyObject, then the event code. BeginPCall, PCall and EndPCall must stay
        /// together. If the slot is unbound (disabled in the script options), the method returns
        /// without calling.
        /// </summary>
        [NoToLuaAttribute]
        public void OnEntityEvent(int r0)
        {
            if (_luaMethodTable == null)
                return;
            LuaInterface.LuaFunction method = _luaMethodTable.GetMethod((int)luaTableEvents.OnEntityEvent_i);
            if (method == null)
                return;
            method.BeginPCall();
            method.Push((UnityCommon.IScriptIntKeyObject)_luaMethodTable);
            method.Push(r0);
            method.PCall();
            method.EndPCall();
        }

        /// <summary>
        /// The extra arguments are cast to object before pushing, so Lua receives them through the
        /// object push overload whatever T0 is.
        /// </summary>
        [NoToLuaAttribute]
        public void OnEntityEvent<T0>(int r0, T0 r1)
        {
            if (_luaMethodTable == null)
                return;
            LuaInterface.LuaFunction method = _luaMethodTable.GetMethod((int)luaTableEvents.OnEntityEvent_i);
            if (method == null)
                return;
            method.BeginPCall();
            method.Push((UnityCommon.IScriptIntKeyObject)_luaMethodTable);
            method.Push(r0);
            method.Push((object)r1);
            method.PCall();
            method.EndPCall();
        }

        [NoToLuaAttribute]
        public void OnEntityEvent<T0, T1>(int r0, T0 r1, T1 r2)
        {
            if (_luaMethodTable == null)
                return;
            LuaInterface.LuaFunction method = _luaMethodTable.GetMethod((int)luaTableEvents.OnEntityEvent_i);
            if (method == null)
                return;
            method.BeginPCall();
            method.Push((UnityCommon.IScriptIntKeyObject)_luaMethodTable);
            method.Push(r0);
            method.Push((object)r1);
            method.Push((object)r2);
            method.PCall();
            method.EndPCall();
        }

        [NoToLuaAttribute]
        public void OnSkillUseSuccess(int skillId)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnSkillUseSuccess_i, skillId);
        }

        /// <summary>
        /// The byte and ushort arguments are widened to int before pushing, after the flag, in that
        /// order.
        /// </summary>
        [NoToLuaAttribute]
        public void OnTeleportEvent(bool flag, byte type, ushort actionid)
        {
            if (_luaMethodTable == null)
                return;
            LuaInterface.LuaFunction method = _luaMethodTable.GetMethod((int)luaTableEvents.OnTeleportEvent_i);
            if (method == null)
                return;
            method.BeginPCall();
            method.Push((UnityCommon.IScriptIntKeyObject)_luaMethodTable);
            method.Push(flag);
            method.Push((int)type);
            method.Push((int)actionid);
            method.PCall();
            method.EndPCall();
        }

        [NoToLuaAttribute]
        public void OnAIManagerEvent(bool flag)
        {
            if (_luaMethodTable == null)
                return;
            _luaMethodTable.Call((int)luaTableEvents.OnAIManagerEvent_i, flag);
        }
        #endregion

        /// <summary>
        /// Adds the TimerComponent the first time it is needed and keeps it for later calls.
        /// Returns the timer id that StopTimer accepts.
        /// </summary>
        public uint StartTimer(float interval, uint count, TimerComponent.TimeDelegate callback)
        {
            if (mTimerObject == null)
            {
                mTimerObject = gameObject.AddComponent<TimerComponent>();
            }
            return mTimerObject.StartTimer(interval, count, callback);
        }

        /// <summary>
        /// StopTimer and StopAllTimers do nothing when no timer component was ever added.
        /// </summary>
        public void StopTimer(uint id)
        {
            if (mTimerObject != null)
            {
                mTimerObject.StopTimer(id);
            }
        }

        public void StopAllTimers()
        {
            if (mTimerObject != null)
            {
                mTimerObject.StopAllTimers();
            }
        }

        /// <summary>
        /// Enables every Behavior component on this GameObject whose Group equals groupID and
        /// leaves the others alone.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void StartBehaviorTree(int groupID)
        {
            BehaviorDesigner.Runtime.Behavior[] behaviors = GetComponents<BehaviorDesigner.Runtime.Behavior>();
            if (behaviors == null)
            {
                return;
            }
            for (int i = 0; i < behaviors.Length; i++)
            {
                BehaviorDesigner.Runtime.Behavior behavior = behaviors[i];
                if (behavior.Group == groupID)
                {
                    behavior.EnableBehavior();
                }
            }
        }

        [NoToLuaAttribute(Bridge = true)]
        public void DisableBehaviorTree(int groupID, bool paused)
        {
            BehaviorDesigner.Runtime.Behavior[] behaviors = GetComponents<BehaviorDesigner.Runtime.Behavior>();
            if (behaviors == null)
            {
                return;
            }

            for (int i = 0; i < behaviors.Length; i++)
            {
                BehaviorDesigner.Runtime.Behavior behavior = behaviors[i];
                if (behavior.Group == groupID)
                {
                    behavior.DisableBehavior(paused);
                }
            }
        }

        /// <summary>
        /// Disabling and then enabling each matching behavior restarts it from the beginning.
        /// DisableBehavior is called with no argument here.
        /// </summary>
        [NoToLuaAttribute(Bridge = true)]
        public void RestartBehaviorTree(int groupID)
        {
            BehaviorDesigner.Runtime.Behavior[] behaviors = GetComponents<BehaviorDesigner.Runtime.Behavior>();
            if (behaviors == null)
            {
                return;
            }

            for (int i = 0; i < behaviors.Length; i++)
            {
                BehaviorDesigner.Runtime.Behavior behavior = behaviors[i];
                if (behavior.Group == groupID)
                {
                    behavior.DisableBehavior();
                    behavior.EnableBehavior();
                }
            }
        }

        /// <summary>
        /// Replaces the shared AIModule default with a new three-element array on every call.
        /// </summary>
        [NoToLuaAttribute]
        public static void InitDefaultSkillUseUseHabit()
        {
            EntityModule.AIModule.DefaultSkillUseUseHabit = new int[] { 13, 2, 1 };
        }

        // Fields
        public enum luaTableEvents
        {
            /// <summary>
            /// Slot indices run from 0 to 15 in declaration order. LuaEventMax, 16, is the slot
            /// count and the length of _luaFunctionNames.
            /// </summary>
            OnRemove_i,
            OnAttrChange_i,
            OnBuffEvent_i,
            OnAbnormalChange_i,
            OnDestroy_i,
            OnCommandEnd_i,
            OnCommandStop_i,
            OnCommandMoveStart_i,
            OnCommandMoveEnd_i,
            OnCommandMoveStop_i,
            OnCommandSkillEnd_i,
            OnCommandSkillStop_i,
            OnEntityEvent_i,
            OnTeleportEvent_i,
            OnSkillUseSuccess_i,
            OnAIManagerEvent_i,            
            LuaEventMax
        };

        /// <summary>
        /// Filled from attr.id in SetEntityAttr. SetupHUDFlags uses it to find per-entity HUD
        /// options.
        /// </summary>
        [GroupAttribute("debug")]
        [NoToLuaAttribute]
        public int EntityID;
        /// <summary>
        /// Held after SetEntityAttr. OnDestroy returns it to ContainerObjectPoolManager and sets it
        /// to null.
        /// </summary>
        internal NetWorkUnit.entity_attr mEntityAttr;
        [GroupAttribute("debug")]
        [LuaInterface.NoToLuaAttribute]
        public bool IsHighlightable;
        [LuaInterface.NoToLuaAttribute]
        [AdvancedInspector.InspectAttribute]
        public ConfigData.entityscriptoptions entityScriptOptions;
        /// <summary>
        /// The list RemoveEffect searches by handle.
        /// </summary>
        protected List<GameEffects.EffectObjectBase> AttachedEffects;
        [LuaInterface.NoToLuaAttribute]
        public bool AttackMainPlayer;
        /// <summary>
        /// One-shot damage mark: set by MarkDisplayHP and OnRecvDamage, read by the eOnHarm paths,
        /// and cleared at the end of OnHPChange.
        /// </summary>
        protected bool mMarkDisplayHP;
        [GroupAttribute("debug")]
        [LuaInterface.NoToLuaAttribute]
        public int mObjectType;
        /// <summary>
        /// -1 marks an object outside the entity pool, and DeleteSelf destroys such an object
        /// instead of despawning it.
        /// </summary>
        protected int _mPoolID = -1;
        protected float mHitMassRaduis = 0.25f;
        /// <summary>
        /// When false, the parameterless DetectGround returns false and the other overload keeps
        /// the current height.
        /// </summary>
        protected bool mIsOnGround = true;
        /// <summary>
        /// Set by OnSelected and OnDeselected, and read by the select-based HP and name display
        /// branches.
        /// </summary>
        protected bool IsSelected;
        protected UnityEngine.Vector3 mHitMassCenter;
        /// <summary>
        /// GetBoundTop adds half of this value above the position.
        /// </summary>
        [GroupAttribute("debug")]
        [LuaInterface.NoToLuaAttribute]
        public const float const_boundHeight = 2.5f;
        [GroupAttribute("debug")]
        [LuaInterface.NoToLuaAttribute]
        public float SelectEffectScale = 1f;
        [GroupAttribute("debug")]
        [LuaInterface.NoToLuaAttribute]
        public string mEntityName = string.Empty;
        [GroupAttribute("debug")]
        [LuaInterface.NoToLuaAttribute]
        public Color mEntityNameColor = Color.white;
        [GroupAttribute("debug")]
        [LuaInterface.NoToLuaAttribute]
        public int SelectEffectType = 3;
        protected bool mIsSelectable = true;
        protected long mHandle;
        protected int mHUDPrefabIndex;
        protected ConfigData.eEntityType mEntityType;
        [AdvancedInspector.GroupAttribute("debug")]
        [LuaInterface.NoToLuaAttribute]
        public UnityEngine.Vector3 BaseLocalScale;
        /// <summary>
        /// Capsule read by CollisionRadius and re-enabled in OnRespawn. It can be null.
        /// </summary>
        protected UnityEngine.CapsuleCollider _mCharacterController;
        protected bool _mIsKilled;
        [GroupAttribute("技能")]
        [DescriptorAttribute(Name = "技能碰撞大小")]
        [NoToLuaAttribute]
        public float mRadiusForSkillCollision = 0.5f;
        /// <summary>
        /// Storage for TargetDir, normalized once for negative input.
        /// </summary>
        protected float _mDir;
        /// <summary>
        /// The HUD widget. It is created by the subclass's CreateHUD and released in OnDestroy.
        /// </summary>
        protected HUDComponent _mHudHP;
        /// <summary>
        /// Read by GetHudTransform and cleared in OnRecycle.
        /// </summary>
        protected bool _mHasHUD;
        protected float _mDefaultAttackSpeed = 1f;
        protected int _mCampValue;
        protected int _mCollider2DFlag;
        protected int _mTeamID = 2;
        /// <summary>
        /// Handle of the running restore coroutine. It is stopped by the IsSelectable setter and by
        /// TemporaryDisableSelection.
        /// </summary>
        protected Coroutine _mIsSelectableCoroutine;
        protected ActorSystem.Actor m_actor;
        protected bool m_hasActor;
        [HideInInspector]
        public UnityEngine.Transform ThisTransform;
        [AdvancedInspector.InspectAttribute]
        protected LuaMethodTable _luaMethodTable;
        /// <summary>
        /// Set by OnRemoveEvent, so that OnDestroy raises the remove event only once.
        /// </summary>
        protected bool mIsRemoveCalled;
        public TimerComponent mTimerObject;
        /// <summary>
        /// Both display flags start at eNever until SetupHUDFlags finds an option for this entity
        /// type or entity.
        /// </summary>
        internal eHUD_DisplayFlag HUD_Name_DisplayFlag = eHUD_DisplayFlag.eNever;
        internal eHUD_DisplayFlag HUD_HP_DisplayFlag = eHUD_DisplayFlag.eNever;
        internal int mShadowType = -1;
        internal float mShadowScale = 1f;
    }
}
