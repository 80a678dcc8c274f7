/*
 * Actor is a component that creates a child "modelRoot" object carrying an ActorModelBuilder in
 * Awake, and hands almost every animation, shadow, layer, effect and attachment request on to that
 * builder. It can also host a second Actor on the same GameObject as a mount: Mount creates or
 * reuses it, its load callback calls MountActor, and from then on LateUpdate pins this actor's
 * model root to the mount's hard point each frame. Animation and speed calls are repeated on the
 * mount only while it is actively ridden, while shadow, layer, effect-quality and renderer calls
 * go to the mount component whenever it exists. Awake must run before any other member is used,
 * because nearly every method dereferences _modelBuilder.
 */
using Framework.WorldStage;
using UnityEngine;
using ConfigData;
using UnityCommon;
using AssetBundleBuilder;
using GameEffects;

namespace ActorSystem
{
    public class Actor : ActorBase
    {
        /// <summary>
        /// Set by SetMainAsset once the main body is loaded and null before that. Several methods
        /// check it for null, but SwitchToNormalAnimator, SwitchToBornAnimator, SwitchToAnimator
        /// and SetAnimatorCullingMode dereference it directly, so they need a loaded body.
        /// </summary>
        public ActorAnimator.ActorAnimControl actorAnim;
        protected ActorModelBuilder _modelBuilder;
        public Transform _modelRoot;
        /// <summary>
        /// Set true when a mount finishes loading or is re-mounted, and false in _UnMount. While
        /// true, LateUpdate moves the model root onto the mount hard point.
        /// </summary>
        public bool IsMountGameObjectActive { get; private set; }
        /// <summary>
        /// The mount component, created once by Mount and kept after unmounting so a later Mount
        /// can reuse or reload it. Shadow, layer, effect and renderer changes cascade to it even
        /// while nobody rides it.
        /// </summary>
        protected Actor mMountActor;
        /// <summary>
        /// Non-null only between MountActor and UnMountActor. Animation, speed and visibility calls
        /// are forwarded to the mount only through this field, so an unridden mount is not
        /// animated.
        /// </summary>
        protected Actor mActiveMountActor;
        /// <summary>
        /// Wanted mount config id, where 0 means no mount. It is kept while the mount is hidden, so
        /// ShowMount(true) can mount the same id again.
        /// </summary>
        public int mMountID;
        public bool IsShowMount = true;
        protected ConfigData.mountappearanceconf _mountConfig;
        private Transform _mountHP;
        /// <summary>
        /// Model root local position saved by MountActor and put back by UnMountActor, so riding
        /// offsets do not stay after dismounting.
        /// </summary>
        private Vector3 _beforeMountLocalPostion = Vector3.zero;
        /// <summary>
        /// 0 means no face has been applied. ChangeFace plays the expression clip named by this id
        /// minus one.
        /// </summary>
        public int CurrentFaceID;
        public int MaskLayer
        {
            get { return mMaskLayer; }
        }
        public Actor mountActor
        {
            get { return mMountActor; }
        }
        public GameObject mainAsset
        {
            get { return _modelBuilder.mainAsset; }
        }
        public float HeightOffset
        {
            get { return _modelBuilder.modelPoseMgr.heightOffset; }
        }
        /// <summary>
        /// Prefers the id held by the body's ActorAnimControl and falls back to the builder's id
        /// while no body animator exists.
        /// </summary>
        public int CurrentAnimationID
        {
            get
            {
                if (actorAnim != null)
                {
                    return actorAnim.AnimationID;
                }
                return _modelBuilder.GetAnimationID();
            }
        }
        public int ModelAniamtionID
        {
            get { return _modelBuilder.GetAnimationID(); }
        }
        /// <summary>
        /// False when no body is loaded. Animation ids -1 and 0 both count as idle.
        /// </summary>
        public bool IsAnimationIdle
        {
            get
            {
                if (actorAnim == null)
                {
                    return false;
                }
                return actorAnim.AnimationID == -1 || actorAnim.AnimationID == 0;
            }
        }
        public int CurrentAnimationPose
        {
            get { return _modelBuilder.GetPoseID(); }
        }
        protected Quaternion _modelRoot_rotation;

        public eActorPhysicType ActorPhysicType
        {
            get { return _actorPhysicType; }
            set { _actorPhysicType = value; }
        }

        /// <summary>
        /// Besides switching renderer shadows, this picks the mask layer: the shadow-cast layer
        /// when casting and 0 otherwise. Both the layer and the flags are later applied to each
        /// slot that finishes loading.
        /// </summary>
        public void EnableShadow(bool cast, bool recv)
        {
            mCastShadow = cast;
            mRecvShadow = recv;
            _modelBuilder.EnableShadow(cast, recv);
            if (mCastShadow)
            {
                mMaskLayer = SceneDefault.LAYER_SHADOWCAST;
            }
            else
            {
                mMaskLayer = 0;
            }

            if (mMountActor != null)
            {
                mMountActor.EnableShadow(cast, recv);
            }
        }
        /// <summary>
        /// Leaves mCastShadow and mRecvShadow untouched, so ResumeShadow can bring back the
        /// settings in force before this call.
        /// </summary>
        public void DisableShadow()
        {
            _modelBuilder.EnableShadow(false, false);
            if (mMountActor != null)
            {
                mMountActor.EnableShadow(false, false);
            }
        }
        public void ResumeShadow()
        {
            _modelBuilder.EnableShadow(mCastShadow, mRecvShadow);
            if (mMountActor != null)
            {
                mMountActor.EnableShadow(mCastShadow, mRecvShadow);
            }
        }
        public bool IsLoadingBody()
        {
            return _modelBuilder.IsLoadingMainBody;
        }
        public bool IsBodyReady()
        {
            return _modelBuilder.isMainSlotReady;
        }

        protected FollowCamera mFollowCamera;
        protected int mCameraRefCount;
        protected bool mCastShadow;
        protected bool mRecvShadow;
        protected int mMaskLayer;
        protected EffectQuality mEffectQaulity;
        public eActorPhysicType _actorPhysicType;

        /// <summary>
        /// Builds the model root at once so that _modelBuilder exists for every later call. A mount
        /// Actor added by Mount gets its own model root under the same transform.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            //create a new gameobject as root node of model;
            GameObject modelRoot = new GameObject();
            modelRoot.transform.SetParent(this_transform, false);
            modelRoot.name = "modelRoot";
            _modelBuilder = modelRoot.AddComponent<ActorModelBuilder>();
            // The builder reports loads through these callbacks. OnDestroy and OnRecycle clear
            // them, and OnRespawn sets them again.
            _modelBuilder.SetCallbacks(OnMainAssetLoaded, OnAttachmentLoaded);
            _modelRoot = modelRoot.transform;
            // Saved so ResetModelRootRotation can undo rotations applied to the model root later.
            _modelRoot_rotation = modelRoot.transform.localRotation;
            // Runs the setter with the current value (-1 by default) so the new builder starts
            // with the same LOD. The setter itself needs _modelBuilder, so assigning rendererLOD
            // before Awake would throw.
            rendererLOD = m_rendererLOD;
        }

        /// <summary>
        /// Runs after the frame's Update and animation, so the rider follows the mount hard point
        /// at its animated position for that frame.
        /// </summary>
        private void LateUpdate()
        {
            if (IsMountGameObjectActive && _modelRoot != null && _mountHP != null)
            {
                _modelRoot.position = _mountHP.position;
            }
        }

        protected override void OnDestroy()
        {
            _modelBuilder.SetCallbacks(null, null);
            _modelBuilder = null;
        }

        /// <summary>
        /// The rider is always forced into the new state. The mount receives the same id, speed and
        /// leave flag, but forceChange is false, so it is not restarted if already in that state.
        /// </summary>
        public void RunAnimator(int animationID, bool leaveState = false, float speed = 1.0f)
        {
            _modelBuilder.SetAnimator(animationID, leaveState, speed, true);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.SetAnimator(animationID, speed, leaveState, false);
            }
        }

        /// <summary>
        /// Does nothing unless the story system reports a story playing, so story animations cannot
        /// leak into normal play.
        /// </summary>
        public void RunStoryAnimator(int animationID, bool leaveState, float speed)
        {
            if (!Framework.StorySystem.Instance.IsPlayStory())
                return;

            _modelBuilder.SetAnimator(animationID, leaveState, speed, true);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.SetAnimator(animationID, speed, leaveState, false);
            }
        }

        public void RemoveAnimationID(int keyID)
        {
            if (actorAnim != null)
            {
                actorAnim.RemoveAnimationID(keyID);
            }
        }

        public void ReplaceAnimationID(int keyID, int valueID)
        {
            if (actorAnim != null)
            {
                actorAnim.ReplaceAnimationID(keyID, valueID);
            }
        }

        public void StopAnimator()
        {
            _modelBuilder.StopAnimator();
        }

        /// <summary>
        /// Uses speed 1. The rider is forced into the state and the mount is not.
        /// </summary>
        public void SetAnimator(int animationID, bool leaving = false)
        {
            _modelBuilder.SetAnimator(animationID, leaving, 1, true);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.SetAnimator(animationID, 1, leaving, false);
            }
        }

        /// <summary>
        /// Unlike the other overload, the mount receives the same forceChange value as the rider.
        /// </summary>
        public void SetAnimator(int animationID, float speed, bool leave, bool forceChange)
        {
            _modelBuilder.SetAnimator(animationID, leave, speed, forceChange);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.SetAnimator(animationID, speed, leave, forceChange);
            }
        }

        public void SetAnimatorSpeed(float value)
        {
            _modelBuilder.SetAnimatorSpeed(value);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.SetAnimatorSpeed(value);
            }
        }

        public void SetInteger(int animationID)
        {
            _modelBuilder.SetInteger(animationID);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.SetInteger(animationID);
            }
        }

        public void SetLeave(bool leave)
        {
            _modelBuilder.SetLeave(leave);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.SetLeave(leave);
            }
        }

        /// <summary>
        /// Sets the pose on the builder and, by default, fires its trigger so the animator takes up
        /// the new pose at once. Pass trigger false to change several values before a later
        /// trigger.
        /// </summary>
        public void SetAnimationPose(int iPose, bool trigger = true, bool customSet = false)
        {
            _modelBuilder.SetActorAnimtorPose(iPose, customSet);
            if (trigger)
            {
                _modelBuilder.SetTrigger();
            }
        }

        protected void ResetAnimationPose()
        {
            _modelBuilder.FlushActorAnimtorPose();
        }

        /// <summary>
        /// Forces animation 0 at speed 1 on the rider only. An active mount keeps its current
        /// animation.
        /// </summary>
        public void ResetAction()
        {
            _modelBuilder.SetAnimator(0, false, 1, true);
        }

        public void FilterAttachment(eRenderBody groupid, FilterCallback cb)
        {
            _modelBuilder.FilterAttachment(groupid, cb);
        }

        public void FilterAttachment(FilterCallback cb)
        {
            _modelBuilder.FilterAttachment(cb);
        }

        public void SetModelRootPosition(Vector3 pos)
        {
            _modelRoot.localPosition = pos;
        }

        public void SetModelRootScale(Vector3 scale)
        {
            _modelRoot.localScale = scale;
        }

        public void SetActorIdleId(float id)
        {
            _modelBuilder.SetActorIdle(id);
        }

        /// <summary>
        /// Default -1 is pushed into the builder by Awake. Later assignments are copied into the
        /// builder's field as well.
        /// </summary>
        private int m_rendererLOD = -1;
        public int rendererLOD
        {
            get { return m_rendererLOD; }
            set
            {
                m_rendererLOD = value;
                _modelBuilder.m_rendererLOD = value;
            }
        }

        /// <summary>
        /// Id 0 and a repeat of the current id are ignored. The id is stored before the body check,
        /// so a face requested while the body is still loading is applied by OnMainAssetLoaded. For
        /// example, FaceId 3 plays the clip "2".
        /// </summary>
        public void ChangeFace(int FaceId)
        {
            if (FaceId == 0)
            {
                return;
            }
            if (CurrentFaceID == FaceId)
            {
                return;
            }
            CurrentFaceID = FaceId;
            if (bodyAsset == null)
            {
                return;
            }
            Charactors.ExpressionPlay CPLAY = bodyAsset.GetComponentInChildren<Charactors.ExpressionPlay>();
            if (CPLAY == null)
            {
                return;
            }
            CPLAY.Play((CurrentFaceID - 1).ToString());
        }

        protected int mCurrentAnimationPose;
        /// <summary>
        /// Called by the builder when the main body slot finishes loading. Failed slots are dropped
        /// before any state changes.
        /// </summary>
        public void OnMainAssetLoaded(AttachmentSlot slot, bool changeSkeleton)
        {
            if( slot.HasError )
            {
                return;
            }
            // Applies the layer, shadow flags and effect quality chosen earlier, so a body that
            // loads late matches calls made while it was loading.
            slot.SetupSlot(mMaskLayer, mCastShadow, mRecvShadow, mEffectQaulity);
            if (changeSkeleton)
            {
                if( slot.NeedLoadModel)
                {
                    SetMainAsset(slot.gameObject);
                }

                // CurrentFaceID is cleared before calling ChangeFace, because otherwise its
                // same-id guard would skip replaying the face on the new skeleton.
                if (CurrentFaceID > 0)
                {
                    var tempId = CurrentFaceID;
                    CurrentFaceID = 0;
                    ChangeFace(tempId);
                }
                // A new skeleton has a fresh animator, so the pose held by the builder is flushed
                // onto it.
                ResetAnimationPose();
                // Brings a ridden mount back in step with the rider's current animation after the
                // rider's skeleton changes.
                if (mActiveMountActor != null && mActiveMountActor._modelBuilder.isMainSlotVaild)
                {
                    mActiveMountActor.SetAnimator(_modelBuilder.GetAnimationID(), false);
                }
            }
            if (bodyChangeCallback != null)
            {
                bodyChangeCallback(slot, changeSkeleton);
            }
        }

        /// <summary>
        /// Called by the builder when a non-main attachment finishes loading. Failed slots are
        /// ignored.
        /// </summary>
        protected void OnAttachmentLoaded(AttachmentSlot slot, bool changeSkeleton)
        {
            if (slot.HasError)
            {
                return;
            }
            slot.SetupSlot(mMaskLayer, mCastShadow, mRecvShadow, mEffectQaulity);
            if (partChangeCallback != null)
            {
                partChangeCallback(slot, changeSkeleton);
            }
            // When a body-part attachment brings a new skeleton, it copies the main builder's
            // controller, pose and animation id, so it moves in step with the body. An attachment
            // with BodyPartID None is left alone.
            if (changeSkeleton && slot.BodyPartID != eBodyParts.None)
            {
                slot.SetRuntimeAnimatorController(_modelBuilder.GetRunAnimatorCtrIndex());
                slot.SetActorAnimtorPose(_modelBuilder.GetPoseID());
                slot.SetAnimator(_modelBuilder.GetAnimationID(), false, 1, true);
            }
        }

        /// <summary>
        /// Returns true only when the visibility flag actually changes and a mount id is set. For
        /// example, with IsShowMount true and mMountID 5, ShowMount(false) dismounts and returns
        /// true, and mMountID stays 5 for a later ShowMount(true).
        /// </summary>
        public bool ShowMount(bool show)
        {
            if (show != IsShowMount)
            {
                IsShowMount = show;
                if (IsShowMount)
                {
                    if (mMountID != 0)
                    {
                        Mount(mMountID, false);
                        return true;
                    }
                }
                else
                {
                    if (mMountID != 0)
                    {
                        _UnMount(false);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Hidden mounts or an inactive actor only record the id, and id 0 dismounts. With no mount
        /// yet, a new Actor is added to this GameObject. The activeInHierarchy check means its
        /// Awake has already run, so its builder exists before EnableShadow and LoadMainAsset are
        /// called. Mounting finishes in OnMountLoadFinish.
        /// </summary>
        public virtual void Mount(int id, bool queueLoad)
        {
            if (IsShowMount == false || !gameObject.activeInHierarchy)
            {
                mMountID = id;
                return;
            }
            if (id == 0)
            {
                mMountID = id;
                UnMount(false);
                return;
            }
            if (mMountActor == null)
            {
                mMountID = id;
                mMountActor = gameObject.AddComponent<Actor>();
                mMountActor.EnableShadow(mCastShadow, mRecvShadow);
                mMountActor.SetBodyLoadCallback(OnMountLoadFinish, null);
                mMountActor.LoadMainAsset(mMountID, queueLoad);
            }
            else
            {
                // Any current ride is undone first. The same id then remounts at once without
                // loading, while a different id notifies mountSwitchCallBack and reloads, and the
                // load callback mounts again.
                _UnMount(false);
                if (id == mMountID)
                {
                    IsMountGameObjectActive = true;
                    MountActor(mMountActor);
                }
                else
                {
                    mMountID = id;
                    if (mountSwitchCallBack != null)
                    {
                        mountSwitchCallBack();
                    }
                    mMountActor.LoadMainAsset(mMountID, queueLoad);
                }
            }
        }

        /// <summary>
        /// Clears the wanted id before dismounting, so ShowMount(true) will not remount afterwards.
        /// </summary>
        public virtual void UnMount(bool isImmediate = false)
        {
            mMountID = 0;
            _UnMount(false);
        }

        /// <summary>
        /// Reduces the current animation to run (1) or idle (0). A moving owner always gets 1,
        /// otherwise any id other than 1 becomes 0. For example, id 7 with a stationary owner
        /// becomes 0.
        /// </summary>
        protected void ResetAnimator()
        {
            int nAniID = _modelBuilder.GetAnimationID();

            if (mOwner != null && mOwner.StateIsMoving())
            {
                nAniID = 1;
            }
            else
            {
                if (nAniID != 1)
                {
                    nAniID = 0;
                }
            }

            SetAnimator(nAniID, false);
        }

        /// <summary>
        /// Clearing _mountHP stops LateUpdate from following the mount. When unMountCallBack is set
        /// and the call is not immediate, that callback takes over, and otherwise the mount's model
        /// root is hidden directly.
        /// </summary>
        protected void _UnMount(bool isImmediate = false)
        {
            IsMountGameObjectActive = false;
            //setup hp
            _mountHP = null;
            if (mMountActor != null)
            {
                UnMountActor(base.transform);

                if (unMountCallBack != null && !isImmediate)
                {
                    unMountCallBack();
                }
                else
                {
                    mMountActor.SetModelRootUnVisible();
                }
            }
        }

        /// <summary>
        /// Mounts only when the mount model has the configured mount hard point and nothing is
        /// ridden yet. In every other case, including an already-active mount, it logs the error
        /// and changes nothing.
        /// </summary>
        protected void MountActor(Actor mount)
        {
            Transform pMount = null;
            bool ret = mount._modelBuilder.GetHardPoint(Framework.CommonConfigModel.GetConfig(true).HP_MOUNT,out pMount,false,true);
            if (ret && mActiveMountActor == null)
            {
                _mountHP = pMount;
                mActiveMountActor = mount;

                ModelPoseManager mountPoseMgr = mActiveMountActor._modelBuilder.modelPoseMgr;
                // Copies the mount's pose priority, pose id and height offset into the rider's
                // pose manager. The pose is flushed only when AddPose reports a change.
                bool ret1 = _modelBuilder.modelPoseMgr.AddPose(mountPoseMgr.mCurPriority, mountPoseMgr.poseID, mountPoseMgr.heightOffset);

                mount._modelRoot.gameObject.SetActive(true);
                // The mount plays the rider's current animation at the rider's speed. The rider
                // then drops to run (1) or idle (0), like ResetAnimator but without checking the
                // owner's movement.
                mount.RunAnimator(_modelBuilder.GetAnimationID(), false, _modelBuilder.GetSpeed());
                int nAniID = _modelBuilder.GetAnimationID();
                if (nAniID != 1)
                {
                    nAniID = 0;
                }
                SetAnimator(nAniID, false);
                if (ret1)
                {
                    ResetAnimationPose();
                }

                // Saved here for UnMountActor to restore.
                _beforeMountLocalPostion = _modelRoot.localPosition;

                if (mountCallBack != null)
                {
                    mountCallBack(mActiveMountActor._modelBuilder.mainSlot,true);
                }
            }
            else
            {
                Debug.LogError("Not Exit HP_MOUNT!");
            }
        }

        /// <summary>
        /// Removes the pose entry added for the mount's priority, flushing only when something was
        /// removed. It then reapplies the rider's animation and restores the saved local position.
        /// </summary>
        protected void UnMountActor(Transform parent)
        {
            if (mActiveMountActor != null)
            {
                bool ret = _modelBuilder.modelPoseMgr.RemovePose(mActiveMountActor._modelBuilder.modelPoseMgr.mCurPriority);
                if (ret)
                {
                    ResetAnimationPose();
                }
                mActiveMountActor = null;
            }

            SetAnimator(_modelBuilder.GetAnimationID(), false);
            _modelRoot.localPosition = _beforeMountLocalPostion;
        }

        /// <summary>
        /// Ignores loads that complete after the mount was cancelled (mMountID 0). It attaches only
        /// when the load changed the skeleton, so a load without a skeleton change marks the mount
        /// active without mounting.
        /// </summary>
        protected void OnMountLoadFinish(AttachmentSlot slot, bool changeSkeleton)
        {
            if (mMountID == 0)
            {
                return;
            }

            if (slot != null)
            {
                IsMountGameObjectActive = true;

                if (changeSkeleton)
                {
                    MountActor(mMountActor);
                }
            }
        }

        Vector3 speed = Vector3.zero;
        void SetModelRootParent(Transform parent)
        {
            _modelRoot.SetParent(parent, false);
        }

        public void SetModelRootUnVisible()
        {
            _modelRoot.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows or hides the mount through ShowMount. On becoming visible with a moving owner, the
        /// run animation (1) is restarted at the current speed.
        /// </summary>
        public void SetVisible(bool visible)
        {
            ShowMount(visible);
            if (visible)
            {
                if (mOwner != null && mOwner.StateIsMoving())
                {
                    RunAnimator(1, false, _modelBuilder.GetSpeed());
                }
            }
        }

        /// <summary>
        /// Makes sure the body has an ActorAnimControl, adding one if needed, and routes its
        /// end-of-animation events to the builder.
        /// </summary>
        public void SetMainAsset(GameObject asset)
        {
            bodyAsset = asset;
            bodyTransform = asset.transform;
            bodyTransform.name = this_transform.name;
            actorAnim = bodyAsset.GetComponent<ActorAnimator.ActorAnimControl>();
            if (actorAnim == null)
            {
                actorAnim = bodyAsset.AddComponent<ActorAnimator.ActorAnimControl>();
            }
            actorAnim.mOnEndOfAnimationDelegate = _modelBuilder.OnEndOFAnimation;
        }

        /// <summary>
        /// Only a positive delay with a live builder is forwarded, so a delay of 0 or less does
        /// nothing here.
        /// </summary>
        public override void DespawnSelf(float delay)
        {
            if (delay > 0 && _modelBuilder != null)
            {
                _modelBuilder.OnDespawnSelf(delay);
            }
        }

        private void OnMainAssetLoad(string key, GameObject asset)
        {
            SetMainAsset(asset);
        }

        /// <summary>
        /// Looks up the body config by id. An unknown id logs an error and loads nothing.
        /// </summary>
        public void LoadMainAsset(int id, bool queueLoad = false)
        {
            charModelInfo t = ActorModelBuilder.s_bodyConfig.Get(id, true);
            if (t == null)
            {
                Debug.LogError("LoadMainAsset No Config Defined :" + id);
                return;
            }
            LoadMainAsset(t, queueLoad);
        }
        /// <summary>
        /// Virtual, so derived actors can intercept every load, including loads made through the id
        /// overload.
        /// </summary>
        public virtual void LoadMainAsset(charModelInfo config, bool queueLoad)
        {
            _modelBuilder.LoadMainAsset(config, queueLoad);
        }

        public void LoadAttachment(eBodyParts part, int id, bool queueLoad = false)
        {
            _modelBuilder.LoadAttachment(part, id, queueLoad);
        }

        public void SwitchToNormalAnimator(int AnimControlID)
        {
            _modelBuilder.SetRuntimeAnimatorController(AnimControlID);
            actorAnim.RestoreAnimationCullMode();
        }

        public void SwitchToBornAnimator(int AnimControlID)
        {
            _modelBuilder.SetRuntimeAnimatorController(AnimControlID);
            actorAnim.SetAnimationCullMode(AnimatorCullingMode.AlwaysAnimate);
        }

        public void SwitchToAnimator(int AnimControlID, AnimatorCullingMode mode)
        {
            _modelBuilder.SetRuntimeAnimatorController(AnimControlID);
            actorAnim.SetAnimationCullMode(mode);
        }

        public void SetAnimatorOverrideController(int AnimControlID)
        {
            if (actorAnim != null)
            {
                actorAnim.SetAnimatorOverrideController(AnimControlID);
            }
        }

        [LuaInterface.NoToLua]
        public void SetAnimatorCullingMode(AnimatorCullingMode mode)
        {
            actorAnim.SetAnimationCullMode(mode);
        }

        public void SetRuntimeAnimatorController(int RunTimeCtrlID)
        {
            if (actorAnim != null)
            {
                actorAnim.SetRuntimeAnimatorController(RunTimeCtrlID);
            }
        }

        public void ResetAnimation()
        {
            if (actorAnim != null)
            {
                actorAnim.ResetAnimation();
            }
        }

        public void SetSpeed(float speed)
        {
            _modelBuilder.SetSpeed(speed);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.SetSpeed(speed);
            }
        }
        public float GetSpeed()
        {
            return _modelBuilder.GetSpeed();
        }
        public void RemoveAttachment(string key)
        {
            _modelBuilder.RemoveAttachment(key);
        }

        public int GetAttachmentID(string key)
        {
            return _modelBuilder.GetAttachmentID(key);
        }

        public AttachmentSlot GetAttachment(eBodyParts key)
        {
            return _modelBuilder.GetAttachment(key);
        }

        public AttachmentSlot GetMainAttach()
        {
            return _modelBuilder.mainSlot;
        }

        /// <summary>
        /// Returns null when the hard point is not found. logError decides whether the builder
        /// reports the miss.
        /// </summary>
        public Transform GetAttachmentPoint(string key, bool logError = false)
        {
            Transform h = null;
            if(_modelBuilder.GetHardPoint(key, out h, false, logError))
            {
                return h;
            }
            return null;
        }

        public Transform GetModelRoot()
        {
            return _modelRoot;
        }

        public void ResetModelRootRotation()
        {
            _modelRoot.localRotation = _modelRoot_rotation;
        }

        public void HideAttchmentPoint(bool hide, string key)
        {
            _modelBuilder.HideAttachment(hide, key);
        }
        public void HideAllAttachment(bool hide)
        {
            _modelBuilder.HideAllAttachment(hide);
        }

        /// <summary>
        /// An empty hangPoint uses the actor's own transform, and an unknown hard point falls back
        /// to the builder's transform (the model root). With attach, the effect is parented and
        /// keeps its local placement. Without it, the effect is only moved to the point's current
        /// position. Returns the effect handle, or -1 when no effect was created.
        /// </summary>
        public int PlayEffect(string hangPoint, int effectID, bool attach = true)
        {
            Transform hangPointTransform = base.transform;
            if (!string.IsNullOrEmpty(hangPoint) && !_modelBuilder.GetHardPoint(hangPoint, out hangPointTransform, false, false))
            {
                hangPointTransform = _modelBuilder.transform;
            }

            var mgr = SharedSingletonBehaviour<GameEffectMgr>.Instance;
            var effect = mgr.PlayEffect(effectID, 0, 0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
            if (effect != null)
            {
                if (attach)
                {
                    effect.transform.SetParent(hangPointTransform, false);
                }
                else
                {
                    effect.transform.position = hangPointTransform.position;
                }

                return effect.Handle;
            }
            else
            {
                return -1;
            }
        }
         /// <summary>
         /// Here the hard point is required and a miss is logged before falling back to the model
         /// root. offset is applied in the hang point's local space after parenting.
         /// </summary>
         public int PlayEffect(string hangPoint, int effectID, Vector3 offset)
        {
            Transform hangPointTransform;
            if (!_modelBuilder.GetHardPoint(hangPoint, out hangPointTransform, false, true))
            {
                hangPointTransform = _modelBuilder.transform;
            }

            var mgr = SharedSingletonBehaviour<GameEffectMgr>.Instance;
            var effect = mgr.PlayEffect(effectID, 0, 0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
            if (effect != null)
            {
                effect.transform.SetParent(hangPointTransform, false);
                effect.transform.localPosition = offset;
                return effect.Handle;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Stored so slots that finish loading later get the same quality through SetupSlot. The
        /// setting is also passed on to the mount.
        /// </summary>
        public void ShowEffect(EffectQuality quality)
        {
            mEffectQaulity = quality;
            _modelBuilder.ShowEffect(mEffectQaulity);
            if (mMountActor != null)
            {
                mMountActor.ShowEffect(mEffectQaulity);
            }
        }

        /// <summary>
        /// Reference counted: the first call creates the camera under this actor, and each call
        /// adds one to the count. Every call moves the model onto the 3D GUI layer and targets the
        /// given render texture.
        /// </summary>
        public FollowCamera SetFollowCameraRenderTexture(RenderTexture render)
        {
            if (mFollowCamera == null)
            {
                var go = new GameObject("FollowCamera");
                go.transform.SetParent(this.transform, false);
                mFollowCamera = go.AddComponent<FollowCamera>();
                mCameraRefCount = 0;
            }
            else
            {
                mFollowCamera.EnableCamera(true);
            }

            ++mCameraRefCount;
            SetLayerMask(SceneDefault.LAYER_3DGUI);
            mFollowCamera.SetRendertexture(render);

            return mFollowCamera;
        }

        /// <summary>
        /// The camera is disabled only when the count reaches zero or below. For example, after two
        /// SetFollowCameraRenderTexture calls the first disable leaves the count at 1 and changes
        /// nothing, and the second disables the camera. The layer then goes back to the shadow-cast
        /// layer, or 0, depending on mCastShadow.
        /// </summary>
        public void DisableFollowCamera()
        {
            --mCameraRefCount;

            if (mCameraRefCount <= 0 && mFollowCamera != null)
            {
                mFollowCamera.EnableCamera(false);

                if (mCastShadow)
                {
                    SetLayerMask(SceneDefault.LAYER_SHADOWCAST);
                }
                else
                {
                    SetLayerMask(0);
                }
            }
        }

        /// <summary>
        /// Skips work when the layer is unchanged. That check also stops the recursion into the
        /// mount once both share the layer.
        /// </summary>
        public void SetLayerMask(int layer)
        {
            if (mMaskLayer != layer)
            {
                mMaskLayer = layer;
                _modelBuilder.SetMaskLayer(layer);

                if (mMountActor != null)
                {
                    mMountActor.SetLayerMask(layer);
                }
            }
        }

        public void SetRendererEnable(bool enable)
        {
            _modelBuilder.SetRendererEnable(enable);
            if (mMountActor != null)
            {
                mMountActor.SetRendererEnable(enable);
            }
        }

        private void OnDrawGizmosSelected()
        {

        }

        /// <summary>
        /// Hides or shows the model root, and the ridden mount's model along with it.
        /// </summary>
        public void showModel(bool show)
        {
            (_modelRoot.gameObject).SetActive(show);
            if (mActiveMountActor != null)
            {
                mActiveMountActor.showModel(show);
            }
        }

        /// <summary>
        /// Pool lifecycle: OnRecycle detaches the load callbacks so loads still pending cannot
        /// reach a recycled actor, and OnRespawn attaches them again.
        /// </summary>
        public void OnRespawn()
        {
            _modelBuilder.SetCallbacks(OnMainAssetLoaded, OnAttachmentLoaded);
        }
        public void OnRecycle()
        {
            _modelBuilder.SetCallbacks(null, null);
            _modelBuilder.OnRecycle();
        }
        public void FlushLoadQueue()
        {
            _modelBuilder.FlushLoadQueue();
        }

		public Transform FindNode(string name)
        {
            return _modelBuilder.FindNode(name);
        }

        public void SetPreloadExtendAnimations(bool flag)
        {
            _modelBuilder.SetPreloadExtendAnimations(flag);
        }

        public delegate int OnBehaviorTreeEvent(int which, string eventname);
        public delegate int OnBehaviorTreeEvent_2f(int which, string eventname, float x, float z);
        protected int moveEndRestoreStateID = -1;
        OnBehaviorTreeEvent behaviorTreeEventCallback;
        OnBehaviorTreeEvent_2f behaviorTreeEvent_2f_Callback;

        public int Gender;//性别
        public bool mIsBlocked = false;
    }
}
