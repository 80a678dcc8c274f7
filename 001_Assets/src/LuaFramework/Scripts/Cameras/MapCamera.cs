/*
 * Drives one persistent scene camera rig that follows a creature or a fixed point on every
 * LateUpdate. Zoom resolves the focus point. LookAt eases the stored euler rotation toward
 * mEndAngle, SmoothDamps the look point, and places the rig distance units behind that point along
 * the view direction. SetMapCameraParams loads a per-id config (distance, angles, speeds, an
 * optional second target that switches on boss mode, screen effects) and sets up the rotation
 * blend that LookAt then plays out; a negative deltaTime makes LookAt jump instead of blend.
 * ResetCameraFromTransform records the gap to another camera so LookAt fades it out over about one
 * second, while the DOTween helpers add zoom, punch and shake motion on the zoom root and the
 * child camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using GameLogic;
using ConfigData;
using GameState;
using DG.Tweening;
using GameEffects;
using EasyCollider2D;

namespace Cameras
{
    /// <summary>
    /// With ExecuteInEditMode, Awake and LateUpdate also run in the editor, so the rig repositions
    /// itself while the scene is being edited.
    /// </summary>
    [ExecuteInEditMode]
    public class MapCamera : MapCameraRootBase
    {
        /// <summary>
        /// OnSpotOnCallback
        /// </summary>
        [HideInInspector]
        public SpotOnCallback OnSpotOnCallback;
        /// <summary>
        /// Stored and exposed in the Inspector only; nothing in this class plays it.
        /// </summary>
        public Animation _PathAnimation;
        #region 数据
        #region 调试数据
        /// <summary>
        /// Weak handle to the followed creature; Zoom sets it to null once IsValid fails, and from
        /// then on the camera keeps looking at the last SpotOnPosition.
        /// </summary>
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "朝向的目标")]
        [AdvancedInspector.Group("Debug")]
        public CreaturePtr mTarget;

        /// <summary>
        /// World point the camera turns toward in boss mode; it is filled only from a three-element
        /// secondTarget in the config.
        /// </summary>
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "朝向第二目标位置")]
        [AdvancedInspector.Group("Debug")]
        public Vector3 mSecondPosition = Vector3.zero;

        /// <summary>
        /// Added to the pitch that boss mode computes, so the camera keeps looking down at this
        /// many degrees more than the straight line to the second target.
        /// </summary>
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "朝向第二目标X轴修正")]
        [AdvancedInspector.Group("Debug")]
        public float _angleXFixed = 30f;

        /// <summary>
        /// When true, LookAt takes its rotation from the direction to mSecondPosition and skips the
        /// eased rotation blend.
        /// </summary>
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "朝向第二目标")]
        [AdvancedInspector.Group("Debug")]
        public bool mEnableBossModel = false;

        /// <summary>
        /// False until the first non-boss LookAt; while false, both SetMapCameraParams and LookAt
        /// snap instead of blending.
        /// </summary>
        private bool mIsWasLookAtSet = false;

        /// <summary>
        /// Smoothed point the rig looks at; SmoothDamp moves it toward the requested point each
        /// frame.
        /// </summary>
        [AdvancedInspector.Group("Debug")]
        private Vector3 mWasLookAtPosition;
        /// <summary>
        /// Euler angles currently applied to the rig; it is the start of any new rotation blend.
        /// </summary>
        [AdvancedInspector.Group("Debug")]
        public Vector3 mWasLookAtRotation = Vector3.zero;
        /// <summary>
        /// Progress of the current rotation blend, measured in the same units as
        /// mTotalRotationDistance and advanced by deltaTime times rotationSpeed times
        /// followSpeedRatio.
        /// </summary>
        [AdvancedInspector.Group("Debug")]
        public float mCurRotationDistance = 0f;
        /// <summary>
        /// Euclidean length between the start and end euler triples; for example, start (30,350,0)
        /// and end (30,370,0) gives 20.
        /// </summary>
        [AdvancedInspector.Group("Debug")]
        public float mTotalRotationDistance = 0f;
        /// <summary>
        /// Easing curve applied to the linear blend fraction before Vector3.Lerp between
        /// mStartAngle and mEndAngle.
        /// </summary>
        [AdvancedInspector.Descriptor(Name = "旋转缓动类型")]
        [AdvancedInspector.Group("镜头参数")]
        public Ease mRotaionEase = Ease.OutQuad;
        [AdvancedInspector.Group("Debug")]
        public Vector3 mStartAngle = Vector3.zero;
        [AdvancedInspector.Group("Debug")]
        public Vector3 mEndAngle = Vector3.zero;
        /// <summary>
        /// While true, LookAt advances the rotation blend; it is cleared once progress reaches the
        /// total, or when there is nothing to rotate.
        /// </summary>
        [AdvancedInspector.Group("Debug")]
        public bool mIsRotNow = true;

        /// <summary>
        /// Transform of this rig, cached in Awake; LookAt writes the rig position through this
        /// reference.
        /// </summary>
        private Transform this_transform;

        // look offset...
        private bool mLookTargetRoot = false;
        /// <summary>
        /// Field-of-view gap between the captured camera and mChildCameraFOV; it is scaled by
        /// mLookOffsetTime during the fade.
        /// </summary>
        public float mLookFOVOffset = 0f;
        /// <summary>
        /// Base field of view for the child camera, read from it in Awake; the look-offset fade
        /// ends on this value.
        /// </summary>
        public float mChildCameraFOV = 28f;
        /// <summary>
        /// Fade weight for the captured offsets: it starts at 1 and drops by Time.deltaTime on
        /// every LookAt, so the fade lasts about one second.
        /// </summary>
        public float mLookOffsetTime = 0f;
        public bool mLookOffset = false;
        /// <summary>
        /// World-space gap between the captured camera position and the computed rig position.
        /// </summary>
        public Vector3 mLookPostionOffset = Vector3.zero;
        /// <summary>
        /// Gap between the captured camera forward vector and the computed view direction, added to
        /// the direction before LookRotation.
        /// </summary>
        public Vector3 mLookRotationOffset = Vector3.zero;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "摄像机离目标距离")]
        public float distance = 20.0f;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "目标Y轴偏移值")]
        public float _LookAtOffset = 0f;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "角度Y")]
        public float angleY = 45.0f;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "角度X")]
        public float angleX = 0f;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "角度Z")]
        public float angleZ = 0f;


        /// <summary>
        /// Rate at which mCurRotationDistance grows per second, so a 20-unit blend at 30 finishes
        /// in about 0.67 s before easing.
        /// </summary>
        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "镜头速度（秒/度）")]
        public float rotationSpeed = 30f;

        /// <summary>
        /// Multiplies the rotation rate and divides the SmoothDamp time; a value of 2 makes both
        /// the rotation and the translation about twice as fast.
        /// </summary>
        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "镜头全局速度（秒/度）")]
        public float followSpeedRatio = 1f;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "最近距离")]
        public float minDistance = 3.0f;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "最远距离")]
        public float maxDistance = 20;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "缩放速度")]
        public float zoomSpeed = 10.0f;

        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "是否只是看地面")]
        public bool LookAtGroundOnly = true;

        /// <summary>
        /// Radius around the look point that Zoom passes to SetSceneLayerDirty, and that the gizmo
        /// draws.
        /// </summary>
        [AdvancedInspector.Group("镜头参数")]
        [AdvancedInspector.Descriptor(Name = "可视球检测半径")]
        public float VisibleSphereRadius = 20;

        /// <summary>
        /// Point that Zoom feeds to LookAt; it is refreshed from the target each frame, otherwise
        /// it keeps whatever SetLookAt set.
        /// </summary>
        [AdvancedInspector.Group("Debug")]
        public Vector3 SpotOnPosition = Vector3.zero;
        /// <summary>
        /// Last focus point passed on by Zoom; comparing against it lets scene layers be marked
        /// dirty only when the focus actually moves.
        /// </summary>
        [AdvancedInspector.Group("Debug")]
        public Vector3 LastLookAt = Vector3.zero;
        /// <summary>
        /// Camera config id that RestoreStoredCameraParams reapplies; -1 means fall back to the
        /// scene default.
        /// </summary>
        [AdvancedInspector.Group("Debug")]
        public int StoredCameraParamsID = -1;
        [AdvancedInspector.Group("Debug")]
        public bool ShowVisibleSphere = false;
        [AdvancedInspector.Group("Debug")]
        [AdvancedInspector.Descriptor(Name = "矩形")]
        public Rectangle VisibleRectangle = new Rectangle();

        [AdvancedInspector.Group("特效")]
        [AdvancedInspector.Descriptor(Name = "镜头特效")]
        public EffectObjectBase CameraSpaceEffect;
        /// <summary>
        /// Compared with a new effect id in SwitchCameraSpaceEffect; the shown code never assigns
        /// it.
        /// </summary>
        private int mEffectID = 0;

        /// <summary>
        /// Inspector button that starts a blend from the current rotation to the
        /// angleX/angleY/angleZ fields, using the same wrap and distance steps as
        /// SetMapCameraParams.
        /// </summary>
        [AdvancedInspector.Group("镜头参数", 255)]
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "应用镜头参数")]
        void TestApplyCameraCfg()
        {
            mEndAngle.x = this.angleX;
            mEndAngle.y = this.angleY;
            mEndAngle.z = this.angleZ;
            mIsRotNow = true;

            mStartAngle = mWasLookAtRotation;
            // Each axis is wrapped to within 180 degrees of the start, so the blend takes the
            // short way round.
            mEndAngle.x = RoundClampValue(mStartAngle.x, mEndAngle.x, 180f);
            mEndAngle.y = RoundClampValue(mStartAngle.y, mEndAngle.y, 180f);
            mEndAngle.z = RoundClampValue(mStartAngle.z, mEndAngle.z, 180f);
            mCurRotationDistance = 0f;
            mTotalRotationDistance = Vector3.Distance(mStartAngle, mEndAngle);
            // A zero-length blend is marked finished right away, so LookAt never divides by a zero
            // total.
            if (mTotalRotationDistance <= 0f)
            {
                mCurRotationDistance = 1f;
                mIsRotNow = false;
            }
        }

        #region property
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("Debug")]
        public Creature Target
        {
            // Returns the creature behind mTarget, or null when no handle is set.
            get
            {
                if (mTarget != null)
                    return mTarget.Object;
                return null;
            }
            // Always wraps the value in a new CreaturePtr, so even a null creature leaves mTarget
            // non-null; Zoom clears it later when IsValid fails.
            set
            {
                mTarget = new CreaturePtr(value);
            }
        }

        /// <summary>
        /// 开启 Beautify Effects
        /// </summary>
        [AdvancedInspector.Group("特效")]
        [AdvancedInspector.Descriptor(Name = "开启Beautify")]
        public bool SupportBeautify
        {
            get
            {
                return mSupportBeautify;
            }
            set
            {
            }
        }
        /// <summary>
        /// Backing flag read by SupportBeautify.
        /// </summary>
        protected bool mSupportBeautify = false;
        [AdvancedInspector.Group("特效")]
        [AdvancedInspector.Descriptor(Name = "鱼眼特效")]
        public Colorful.RadialBlur mRadialBlur;
        [AdvancedInspector.Group("特效")]
        [AdvancedInspector.Descriptor(Name = "离屏特效")]
        public List<Behaviour> mScreenEffectList = new List<Behaviour>();
        [AdvancedInspector.Group("特效")]
        [AdvancedInspector.Descriptor(Name = "换场景特效")]
        public SwitchScene _SwitchScene;
        [AdvancedInspector.Group("特效")]
        [AdvancedInspector.Descriptor(Name = "当前激活的离屏特效")]
        public int mAcitveScreenEffectIndex = -1;
        #endregion
        #endregion

        [AdvancedInspector.Descriptor(Name = "平移动画平滑时长")]
        [AdvancedInspector.Group("镜头参数")]
        public float translateSmoothTime = 0.3f;
        /// <summary>
        /// SmoothDamp velocity state; it must persist between frames, because every SmoothDamp call
        /// in this class reads and updates it.
        /// </summary>
        private Vector3 translateSmoothVelocity = Vector3.zero;
        #endregion

        /// <summary>
        /// Parent of the child camera; DOTweenZoom moves its local Z, so zoom motion adds to the
        /// rig placement without being overwritten.
        /// </summary>
        private Transform CameraZoomRoot;
        /// <summary>
        /// Running zoom sequence; it is killed before a new one starts and cleared by the end
        /// callback.
        /// </summary>
        private Sequence CameraZoomRootTweener;
        /// <summary>
        /// Running punch or shake tween on the child camera; a new one kills the old one first.
        /// </summary>
        private Tweener ChildCameraLocalTweener;

        /// <summary>
        /// Singleton set in Awake; a second rig is deactivated rather than replacing this one.
        /// </summary>
        private static MapCamera _Instance;

        /// <summary>
        /// 额外的补间动画
        /// </summary>
        private MapCameraTweener mMapCameraTweener;

        /// <summary>
        /// 获取
        /// </summary>
        public static MapCamera Instance
        {
            get { return _Instance; }
        }
        public MapCameraTweener MapCameraTweener
        {
            get
            {
                return mMapCameraTweener;
            }
        }
        int mCullingMask;
        public bool mEnable;
        /// <summary>
        /// Sets up the singleton and the child camera; later code relies on ChildCamera,
        /// CameraZoomRoot and mMapCameraTweener having been assigned here.
        /// </summary>
        protected override void Awake()
        {
            // A rig that finds an existing instance deactivates itself before base.Awake, so the
            // first instance stays in charge.
            if (_Instance != null)
            {
                Debug.LogErrorFormat("场景镜头只能有一个,请删除{0}", name);
                gameObject.SetActive(false);
                return;
            }
            base.Awake();
            DontDestroyOnLoad(gameObject);
            this_transform = transform;
            _Instance = this;
            GameFrame.mainMapCameraRoot = this;
            // Reuses an attached MapCameraTweener or adds one, because SetMapCameraParams calls it
            // without a null check.
            mMapCameraTweener = GetComponent<MapCameraTweener>(); ;
            if (mMapCameraTweener == null)
            {
                mMapCameraTweener = gameObject.AddComponent<MapCameraTweener>();
            }
            if (CompareTag("Untagged"))
            {
                tag = "MainCameraRoot";
            }
            if (ChildCamera == null)
            {
                ChildCamera = GetComponentInChildren<Camera>();
            }
            // Removes these layers from the main view; the mask saved next is the one that
            // EnableMapCamera restores.
            ChildCamera.cullingMask &= ~(1 << SceneDefault.LAYER_SCENE_INVISIBLE);
            ChildCamera.cullingMask &= ~(1 << SceneDefault.LAYER_3DGUI);
            ChildCamera.cullingMask &= ~(1 << SceneDefault.LAYER_UI3D_SHOWCASE0);
            ChildCamera.cullingMask &= ~(1 << SceneDefault.LAYER_UI3D_SHOWCASE1);
            ChildCamera.cullingMask &= ~(1 << SceneDefault.LAYER_UI3D_SHOWCASE2);
            ChildCamera.cullingMask &= ~(1 << SceneDefault.LAYER_UI3D_SHOWCASE3);
            mCullingMask = ChildCamera.cullingMask;
            // Both the camera and its parent start at zero local offset, so the rig transform
            // alone decides the view until a tween moves them.
            ChildCamera.transform.localRotation = Quaternion.identity;
            ChildCamera.transform.localPosition = Vector3.zero;
            CameraZoomRoot = ChildCamera.transform.parent;
            CameraZoomRoot.transform.localRotation = Quaternion.identity;
            CameraZoomRoot.transform.localPosition = Vector3.zero;
            // Captures the authored field of view as the resting value for the look-offset fade.
            mChildCameraFOV = ChildCamera.fieldOfView;
            mIsWasLookAtSet = false;
            if (mSupportBeautify)
            {
                this.SupportBeautify = true;
            }
            else
            {
                SupportBeautify = false;
            }
            // Starts the render-toggle state from the component's enabled flag.
            mEnable = enabled;

        }
        /// <summary>
        /// Kills both tweens without completing them, so no callback runs on a destroyed rig.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (CameraZoomRootTweener != null)
            {
                CameraZoomRootTweener.Kill(false);
                CameraZoomRootTweener = null;
            }
            if (ChildCameraLocalTweener != null)
            {
                ChildCameraLocalTweener.Kill(false);
                ChildCameraLocalTweener = null;
            }
        }
        /// <summary>
        /// 设置摄影机
        /// </summary>
        /// <param name="flag"></param>
        public bool EnableMapCamera(bool flag)
        {
            if (null == ChildCamera)
            {
                return false;
            }
            if (mEnable != flag)
            {

                mEnable = flag;
                if (mEnable)
                {
                    ChildCamera.cullingMask = mCullingMask;
                }
                else
                {
                    // Saves the current mask before blanking it, so masks set while the camera was
                    // enabled come back when it is enabled again.
                    mCullingMask = ChildCamera.cullingMask;
                    ChildCamera.cullingMask = 0;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns the Camera component itself on or off, separately from the culling-mask toggle in
        /// EnableMapCamera.
        /// </summary>
        public void StopRender(bool stopRender)
        {
            if ((ChildCamera != null))
            {
                ChildCamera.enabled = !stopRender;
            }         
        }

        public bool IsMapCameraEnabled()
        {
            return mEnable;
        }
        /// <summary>
        /// Applies config cameraid to the rig and returns it, or returns null when the lookup
        /// fails. Fields whose config values are zero or negative keep their current values, and
        /// the rotation change is set up here but played out later by LookAt.
        /// </summary>
        public ConfigData.camera_config SetMapCameraParams(int cameraid, bool storeValue, float TweenDistanceSpeed = 0f, Ease TweenDistanceEaseFunc = Ease.Unset)
        {
            SceneModel sceneModel = UnityCommon.Singleton<SceneModel>.Instance();
            ConfigData.camera_config cfg = ((ConfigData.RawDataDictionary<int, ConfigData.camera_config>)sceneModel.cameraConfig).Get(cameraid, true);
            // Switches to space effect 0 of the current scene's config, before and regardless of
            // whether this lookup succeeds.
            SwitchCameraSpaceEffect(0);
            if (cfg != null)
            {
                if (TweenDistanceSpeed > 0f)
                {
                    // A positive speed hands the distance change to MapCameraTweener; otherwise a
                    // positive config distance is applied at once.
                    mMapCameraTweener.StartTweenZoom(this.distance, cfg.distance, TweenDistanceSpeed, TweenDistanceEaseFunc);
                }
                else if (cfg.distance > 0f)
                {
                    this.distance = cfg.distance;
                }
                if (cfg.min_distance > 0f)
                {
                    this.minDistance = cfg.min_distance;
                }
                if (cfg.max_distance > 0f)
                {
                    this.maxDistance = cfg.max_distance;
                }
                // 处理角度
                if (cfg.angles != null && cfg.angles.Count == 3)
                {
                    mEndAngle.x = cfg.angles[0];
                    mEndAngle.y = cfg.angles[1];
                    mEndAngle.z = cfg.angles[2];
                }
                mIsRotNow = true;
                // 更具当前的旋转缓慢变化
                if (!mIsWasLookAtSet)
                {
                    mStartAngle = mEndAngle;
                    mWasLookAtRotation = mEndAngle;
                    mCurRotationDistance = 1;
                    mTotalRotationDistance = 0f;
                    mIsRotNow = true;
                }
                else
                {
                    mStartAngle = mWasLookAtRotation;
                    // Wrap example: start Y 350 and target Y 10 give a difference of -340, which
                    // is below -180, so the target becomes 370 and the blend turns 20 degrees.
                    mEndAngle.x = RoundClampValue(mStartAngle.x, mEndAngle.x, 180f);
                    mEndAngle.y = RoundClampValue(mStartAngle.y, mEndAngle.y, 180f);
                    mEndAngle.z = RoundClampValue(mStartAngle.z, mEndAngle.z, 180f);
                    mCurRotationDistance = 0f;
                    mTotalRotationDistance = Vector3.Distance(mStartAngle, mEndAngle);
                    if (mTotalRotationDistance <= 0f)
                    {
                        mCurRotationDistance = 1;
                        mIsRotNow = false;
                    }
                }
                if (cfg.translateSmoothTime > 0f)
                {
                    this.translateSmoothTime = cfg.translateSmoothTime;
                }
                if (cfg.rotatespeed > 0)
                {
                    this.rotationSpeed = cfg.rotatespeed;
                }
                if (cfg.zoomspeed > 0)
                {
                    this.zoomSpeed = cfg.zoomspeed;
                }
                // Only stored calls change the id that RestoreStoredCameraParams returns to.
                if (storeValue)
                {
                    StoredCameraParamsID = cameraid;
                }

                // A three-value secondTarget switches on boss mode; any other shape switches it
                // off.
                if (cfg.secondTarget != null && cfg.secondTarget.Count == 3)
                {
                    mSecondPosition.x = cfg.secondTarget[0];
                    mSecondPosition.y = cfg.secondTarget[1];
                    mSecondPosition.z = cfg.secondTarget[2];
                    mEnableBossModel = true;
                }
                else
                {
                    mEnableBossModel = false;
                }

                _LookAtOffset = cfg.hightOffset;
                // A height offset of zero or more looks at the raised point itself; a negative one
                // makes LookAt query the ground height instead.
                if (cfg.hightOffset >= 0f)
                {
                    LookAtGroundOnly = false;
                }
                else
                {
                    LookAtGroundOnly = true;
                }

                _angleXFixed = cfg.angleYFixed;

                // -1 means no screen effect; a missing userData block is treated the same way.
                int screenEffectId = -1;
                if (cfg.userData != null)
                {
                    screenEffectId = cfg.userData.screenEffectID;
                }
                if (screenEffectId == -1)
                {
                    // Disables the active effect but leaves the index set, so a later call
                    // disables the same entry again.
                    if (mAcitveScreenEffectIndex != -1)
                    {
                        mScreenEffectList[mAcitveScreenEffectIndex].enabled = false;
                    }
                }
                else
                {
                    if (mAcitveScreenEffectIndex != -1)
                    {
                        mScreenEffectList[mAcitveScreenEffectIndex].enabled = false;
                    }
                    // An out-of-range id leaves no effect active and resets the index to -1.
                    if (screenEffectId >= 0 && screenEffectId < mScreenEffectList.Count)
                    {
                        mAcitveScreenEffectIndex = screenEffectId;
                        mScreenEffectList[mAcitveScreenEffectIndex].enabled = true;
                    }
                    else
                    {
                        mAcitveScreenEffectIndex = -1;
                    }
                }

            }
            return cfg;
        }
        /// <summary>
        /// Applies the current scene's camera_param_id and records it as the stored id; it returns
        /// null when no scene is configured.
        /// </summary>
        public ConfigData.camera_config RestoreDefaultCameraParams(float TweenDistanceSpeed = 0f, Ease TweenDistanceEaseFunc = Ease.Unset)
        {
            SceneEnterParam param = UnityCommon.Singleton<SceneModel>.Instance().CurrentSceneConfig;
            if (param != null)
            {
                return SetMapCameraParams(param.camera_param_id, true, TweenDistanceSpeed, TweenDistanceEaseFunc);
            }
            return null;
        }
        public void ResetCameraPositionNow()
        {
            // A negative deltatime sends LookAt down its jump path, so the rig lands on the target
            // with no easing.
            Zoom(0f, false, -1);
        }
        public void RestoreStoredCameraParams(float TweenDistanceSpeed = 0f, Ease TweenDistanceEaseFunc = Ease.Unset)
        {
            // With no stored id (-1) the scene default is applied and stored; otherwise the stored
            // id is reapplied without being stored again.
            if (this.StoredCameraParamsID < 0)
                RestoreDefaultCameraParams(TweenDistanceSpeed, TweenDistanceEaseFunc);
            else
                SetMapCameraParams(this.StoredCameraParamsID, false, TweenDistanceSpeed, TweenDistanceEaseFunc);
        }

        private void LateUpdate()
        {
            // Runs after Update, so the rig follows the target's position for the current frame.
            Zoom(0f, false, Time.deltaTime);
        }
        /// <summary>
        /// 强制更新摄影机Transform 
        /// </summary>
        public void ForceUpdate()
        {
            // A zero delta leaves rotation progress where it is; SmoothDamp still moves the
            // position, because that overload reads Time.deltaTime itself.
            Zoom(0f, false, 0f);
        }
        /// <summary>
        /// 缩放调整摄像机离人物的距离   调整视野广度
        /// </summary>
        /// <param name="zoomDelta"></param>
        public void Zoom(float zoomDelta, bool isMouse, float deltatime)
        {
            // Only the mouse path applies scroll input and clamps distance; other callers leave
            // distance as it is.
            if (isMouse)
            {
                //调整距离  
                distance -= (zoomDelta * zoomSpeed);
                distance -= Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
                distance = Mathf.Clamp(distance, minDistance, maxDistance);
            }
            //摄影机跟踪的物体  
            if (WeakPtr<Creature>.IsValid<Creature>(mTarget))
            {
                SpotOnPosition = mTarget.Object.GetCameraFocusPosition();
                SpotOnPosition.y += _LookAtOffset;
            }
            else
            {
                mTarget = null;
            }

            // The threshold of 0.0001 squared means a move of about 0.01 units; smaller drifts do
            // not mark scene layers dirty.
            if ((LastLookAt - SpotOnPosition).sqrMagnitude > 0.0001f)
            {
                SceneMap.MapManager.Instance.SetSceneLayerDirty(SpotOnPosition, VisibleSphereRadius);
            }
            LastLookAt = SpotOnPosition;
            LookAt(SpotOnPosition.x, SpotOnPosition.y, SpotOnPosition.z, deltatime);
        }
        /// <summary>
        /// Computes the rig pose for a look point and writes it to the transform. A negative
        /// deltaTime or the first call jumps; later calls blend the rotation and SmoothDamp the
        /// position; boss mode aims at mSecondPosition; and an active look offset is layered on
        /// top.
        /// </summary>
        public void LookAt(float tx, float ty, float tz, float deltaTime)
        {
            if (LookAtGroundOnly)
            {
                // ty is passed by reference, so the ground query can replace the requested height.
                AStarPathFinder.GridMap.Instance.DetectGround(tx, tz, ref ty);
            }
            Vector3 pointFollowTo = new Vector3(tx, ty, tz);
            if (mEnableBossModel)
            {
                // Boss mode aims along the line from the follow point to the second target and
                // keeps that line's roll-free angles.
                Vector3 d = mSecondPosition - pointFollowTo;
                d = Quaternion.LookRotation(d).eulerAngles;

                mEndAngle.x = _angleXFixed + d.x;
                mEndAngle.y = d.y;
                // The rotation is applied directly with no blend, while the position is still
                // SmoothDamped.
                mWasLookAtRotation = mEndAngle;
                mWasLookAtPosition = Vector3.SmoothDamp(mWasLookAtPosition, pointFollowTo, ref translateSmoothVelocity, translateSmoothTime * (1 / followSpeedRatio));
            }
            else if (!mIsWasLookAtSet || deltaTime < 0)
            {
                // 直接跳转

                this.mWasLookAtPosition = pointFollowTo;
                this.mWasLookAtRotation = this.mEndAngle;
                mStartAngle = mEndAngle;
                mIsRotNow = false;
                mCurRotationDistance = 1;
                mTotalRotationDistance = 0f;

                // Boss mode never sets this flag, so the first non-boss look-at after setup still
                // jumps.
                mIsWasLookAtSet = true;

            }
            else
            {
                //控制旋转角度
                if (mIsRotNow)
                {
                    // Example: a total of 20 with rotationSpeed 30 and ratio 1 reaches 15 after
                    // 0.5 s, so t is 0.75, which OutQuad turns into 0.9375.
                    mCurRotationDistance += deltaTime * rotationSpeed * followSpeedRatio;
                    float t = 1f;
                    if (mCurRotationDistance < mTotalRotationDistance)
                    {
                        t = mCurRotationDistance / mTotalRotationDistance;
                    }
                    else
                    {
                        // Once progress passes the total, t stays 1, so this frame lands exactly
                        // on mEndAngle.
                        mIsRotNow = false;
                    }

                    t = DOVirtual.EasedValue(0f, 1f, t, mRotaionEase);
                    mWasLookAtRotation = Vector3.Lerp(mStartAngle, mEndAngle, t);
                }
                else
                {
                    this.mWasLookAtRotation = this.mEndAngle;
                }
                this.mWasLookAtPosition = Vector3.SmoothDamp(this.mWasLookAtPosition, pointFollowTo, ref this.translateSmoothVelocity, this.translateSmoothTime * (1 / followSpeedRatio));
            }
            if (mLookOffset)
            {
                // Once the weight has fallen below zero, the fade is ended and the weight reset to
                // 0, so this last frame applies no offset and restores the base field of view.
                if (mLookOffsetTime < 0f)
                {
                    mLookOffset = false;
                    mLookOffsetTime = 0f;
                }
                Vector3 direction = Quaternion.Euler(this.mWasLookAtRotation) * Vector3.forward;
                // The rig sits distance units back from the look point, opposite the view
                // direction.
                Vector3 cameraPosition = this.mWasLookAtPosition + (direction * -distance);
                this_transform.position = cameraPosition + (mLookPostionOffset * mLookOffsetTime);
                transform.localRotation = Quaternion.LookRotation(direction + (mLookRotationOffset * mLookOffsetTime));
                ChildCamera.fieldOfView = mChildCameraFOV + (mLookFOVOffset * mLookOffsetTime);
                // Counts down by Time.deltaTime rather than the passed delta, so ForceUpdate and
                // jump calls also shorten the fade.
                mLookOffsetTime -= Time.deltaTime;
            }
            else
            {
                Vector3 direction = Quaternion.Euler(this.mWasLookAtRotation) * Vector3.forward;
                Vector3 cameraPosition = this.mWasLookAtPosition + (direction * -distance);
                this_transform.position = cameraPosition;
                transform.localRotation = Quaternion.LookRotation(direction);
            }
        }
        /// <summary>
        /// Records how far camera is from the pose the rig would compute, so LookAt starts at the
        /// camera's pose and fades back over about one second. Without a valid target the rig
        /// simply jumps to its look point.
        /// </summary>
        protected override void ResetCameraFromTransform(Camera camera)
        {
            if (WeakPtr<Creature>.IsValid<Creature>(mTarget))
            {
                Transform cameraTransform = camera.transform;
                // Boss-mode angles are recomputed first, so the recorded gap is measured against
                // the angles LookAt is about to use.
                if (mEnableBossModel)
                {
                    Vector3 pos = mTarget.Object.GetCameraFocusPosition();
                    pos.y += _LookAtOffset;
                    Vector3 d = mSecondPosition - pos;
                    d = Quaternion.LookRotation(d).eulerAngles;

                    mEndAngle.x = _angleXFixed + d.x;
                    mEndAngle.y = d.y;
                    mWasLookAtRotation = mEndAngle;
                    mWasLookAtPosition = Vector3.SmoothDamp(mWasLookAtPosition, pos, ref translateSmoothVelocity, translateSmoothTime * (1 / followSpeedRatio));
                }

                Vector3 direction = Quaternion.Euler(this.mWasLookAtRotation) * Vector3.forward;
                Vector3 cameraPosition = this.mWasLookAtPosition + (direction * -distance);
                // The gaps are stored as differences, so at weight 1 LookAt reproduces the
                // camera's position, forward vector and field of view.
                mLookPostionOffset = cameraTransform.position - cameraPosition;
                mLookRotationOffset = cameraTransform.forward - direction;
                mLookFOVOffset = camera.fieldOfView - mChildCameraFOV;
                mLookOffset = true;
                mLookOffsetTime = 1f;
            }
            else
            {
                this.ResetCameraPositionNow();
            }
        }
        /// <summary>
        /// 将目标角度换算为与起始角度相差不超过halfRound的等价角度
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="halfRound"></param>
        /// <returns></returns>
        public float RoundClampValue(float start, float end, float halfRound)
        {
            float d = end - start;
            if (d > halfRound)
            {
                return end - (halfRound * 2);
            }
            else if (d < -halfRound)
            {
                return end + (halfRound * 2);
            }
            else
            {
                return end;
            }
        }

        public void DoShakeAction(float duration = 0.5f, float strength = 0.2f, int vibrato = 15, float randomness = 0)
        {
            // Skips the shake while any tween is running on the rig transform, so shakes never
            // stack.
            if (false == DG.Tweening.DOTween.IsTweening(this_transform))
            {
                this_transform.DOShakePosition(duration, strength, vibrato, randomness, false, true);
            }
        }

        /// <summary>
        /// 在现有的距离基础上加减
        /// </summary>
        /// <param name="seed"></param>
        /// <param name="speed"></param>
        public void SetDistance(float seed, float speed = 10f)
        {
            // Adds seed times speed without clamping to minDistance or maxDistance.
            this.distance += (seed * speed);
        }
        /// <summary>
        /// 设置镜头跟随目标
        /// </summary>
        /// <param name="target"></param>
        public void SetFollowTarget(CreaturePtr target, bool now = true)
        {
            mTarget = target;
            if (now && mTarget != null)
            {
                Vector3 pos = target.Object.transform.position;
                LookAt(pos.x, pos.y + _LookAtOffset, pos.z, -1f);
            }
        }
        /// <summary>
        /// 直接看向某个位置
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="now"></param>
        public void SetLookAt(Vector3 pos, bool now = false)
        {
            // Stores the raised point for Zoom to use while no valid target is set.
            SpotOnPosition = pos;
            SpotOnPosition.y += _LookAtOffset;
            if (now)
            {
                // The immediate jump uses pos as given, without _LookAtOffset; the next Zoom then
                // moves to the raised point.
                this.LookAt(pos.x, pos.y, pos.z, -1f);
            }
        }

        /// <summary>
        /// Spawns entry index of the current scene config's effect list under the child camera, or
        /// removes the current effect when index is negative. A config without effects also removes
        /// it; with no scene config nothing changes.
        /// </summary>
        public void SwitchCameraSpaceEffect(int index)
        {
            //index = -1 关闭特效
            if (index < 0)
            {
                if (null != CameraSpaceEffect)
                {
                    CameraSpaceEffect.RequestSleep(true);
                    CameraSpaceEffect = null;
                }
                return;
            }
            ConfigData.RawDataDictionary<int, ConfigData.camera_config> dic = UnityCommon.Singleton<SceneModel>.Instance().cameraConfig;
            SceneEnterParam param = UnityCommon.Singleton<SceneModel>.Instance().CurrentSceneConfig;
            if (null != param)
            {
                ConfigData.camera_config cameraConfig = dic.Get(param.camera_param_id, true);
                if (null != cameraConfig.userData && null != cameraConfig.userData.effectList && cameraConfig.userData.effectList.Length>0)
                {
                    // The existing effect is put to sleep before the index is checked, so an
                    // out-of-range index leaves no effect.
                    if (null != CameraSpaceEffect)
                    {
                        CameraSpaceEffect.RequestSleep(true);
                        CameraSpaceEffect = null;
                    }
                    ConfigData.camera_effect_data[] dataArray = cameraConfig.userData.effectList;
                    if (0 > index || index >= dataArray.Length)
                    {
                        return;
                    }
                    int newId = dataArray[index].id;
                    if (null != CameraSpaceEffect && mEffectID == newId)
                    {
                        return;
                    }
                    // The new effect is parented to the child camera with worldPositionStays
                    // false, so the configured position and rotation are taken as camera-local.
                    CameraSpaceEffect = GameEffectMgr.Instance.PlayEffect(newId, 0, 0, eParticleLifeEndEvent.eDestroy, null, true, AssetBundleBuilder.eABLoadPriority.eMid);
                    if (CameraSpaceEffect)
                    {
                        CameraSpaceEffect.transform.SetParent(ChildCamera.transform, false);
                        CameraSpaceEffect.transform.localPosition = dataArray[index].positon;
                        CameraSpaceEffect.transform.localEulerAngles = dataArray[index].rotation;
                    }
                }
                else
                {
                    if (null != CameraSpaceEffect)
                    {
                        CameraSpaceEffect.RequestSleep(true);
                        CameraSpaceEffect = null;
                    }
                }
            }
        }

        public void EnableSwitchSceneEffect()
        {
            if (_SwitchScene != null)
            {
                _SwitchScene.EnableEffect();
            }
        }
        /// <summary>
        /// 沿着Z轴缩放进入   缩放摄影机根节点，位移之和正确
        /// </summary>
        /// <param name="zoom"></param>
        /// <param name="startDuration"></param>
        /// <param name="startSpeedBase"></param>
        /// <param name="startTweenEase"></param>
        /// <param name="delay"></param>
        /// <param name="endDuration"></param>
        /// <param name="endSpeedBase"></param>
        /// <param name="endTweenEase"></param>
        public void DOTweenZoom(float zoom, float startDuration, bool startSpeedBase, Ease startTweenEase, float delay, float endDuration, bool endSpeedBase, Ease endTweenEase)
        {
            if (CameraZoomRootTweener != null)
            {
                CameraZoomRootTweener.Kill(false);
            }
            CameraZoomRootTweener = DG.Tweening.DOTween.Sequence();
            Tweener tw1 = CameraZoomRoot.DOLocalMoveZ(zoom, startDuration, false).SetSpeedBased(startSpeedBase).SetEase(startTweenEase);
            Tweener tw2 = CameraZoomRoot.DOLocalMoveZ(0, endDuration, false).SetSpeedBased(endSpeedBase).SetEase(endTweenEase);
            CameraZoomRootTweener.Append(tw1);
            CameraZoomRootTweener.AppendInterval(delay);
            CameraZoomRootTweener.Append(tw2);
            // The final callback clears the field, so a later call sees no sequence to kill.
            CameraZoomRootTweener.AppendCallback(EndOFCameraZoomRootTweener);
        }
        /// <summary>
        /// 沿着世界空间指定方向进入
        /// </summary>
        /// <param name="pos">向量方向和强度</param>
        /// <param name="duration">时长</param>
        /// <param name="vibrato">震动次数</param>
        /// <param name="elasticity">回位弹力</param>
        public void DOTweenPunch(Vector3 pos, float duration, int vibrato, float elasticity)
        {
            if (ChildCameraLocalTweener != null)
            {
                ChildCameraLocalTweener.Kill(false);
            }
            if (ChildCamera == null)
            {
                return;
            }
            // On completion the child camera is put back at zero local offset.
            ChildCameraLocalTweener = ChildCamera.transform.DOPunchPosition(pos, duration, vibrato, elasticity, false).OnComplete(EndOFChildCameraLocalTweener);
        }
        /// <summary>
        /// 沿着相机view方向的世界轴移动
        /// </summary>
        /// <param name="src">参考对象</param>
        /// <param name="power">参考轴的强度向量</param>
        /// <param name="duration">时长</param>
        /// <param name="vibrato">震动次数</param>
        /// <param name="elasticity">回位弹力</param>
        public void DOTweenPunchRelative(Transform src, Vector3 power, float duration, int vibrato, float elasticity)
        {
            if (ChildCamera != null)
            {
                // src.forward becomes a Vector4 with w = 0, so worldToLocalMatrix turns only the
                // direction into camera-local axes and ignores translation.
                Vector4 forward = (ChildCamera.transform.worldToLocalMatrix * src.forward).normalized;
                // Example: if the local forward is (0,0,1) and power is (1,1,2), the punch is
                // (0,0,2).
                Vector3 relativePower = new Vector3(forward.x * power.x, forward.y * power.y, forward.z * power.z);
                DOTweenPunch(relativePower, duration, vibrato, elasticity);
            }
        }
        /// <summary>
        /// 摄影机抖动
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="strength"></param>
        /// <param name="vibrato"></param>
        /// <param name="randomness"></param>
        public void DOShakePosition(float duration, float strength, int vibrato, float randomness)
        {
            if (ChildCameraLocalTweener != null)
            {
                ChildCameraLocalTweener.Kill(false);
            }
            if (ChildCamera == null)
            {
                return;
            }
            ChildCameraLocalTweener = ChildCamera.DOShakePosition(duration, strength, vibrato, randomness, true).OnComplete(EndOFChildCameraLocalTweener);
        }


        void EndOFCameraZoomRootTweener()
        {
            CameraZoomRootTweener = null;
        }

        /// <summary>
        /// Puts the child camera back at the zero local offset set in Awake, so rig placement alone
        /// decides the view again.
        /// </summary>
        void EndOFChildCameraLocalTweener()
        {
            ChildCameraLocalTweener = null;
            ChildCamera.transform.localPosition = Vector3.zero;
        }

        public void OnDrawGizmos()
        {
            // Draws the dirty-marking radius and the rectangle only when ShowVisibleSphere is on.
            if (ShowVisibleSphere)
            {
                Gizmos.DrawWireSphere(SpotOnPosition, VisibleSphereRadius);
                VisibleRectangle.DrawGizmos();
            }
        }

        /// <summary>
        /// Signature of OnSpotOnCallback: no arguments and no return value.
        /// </summary>
        [HideInInspector]
        public delegate void SpotOnCallback();
    }
}
