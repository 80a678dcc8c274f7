/*
 * Shows a character model standing on a loaded stage prefab, for 3D UI screens, and adds a small
 * camera helper. A Create overload makes the host GameObject, and Init requests the stage asset
 * and builds an Actor/Creature pair right away. Two callbacks join the pieces: OnLoadStageFinish
 * reparents the actor under the new stage's _actorRoot, and OnBodyPartChanged marks the body as
 * loaded. Pose, animation, buff, shader, effect and transform settings made before the body loads
 * are kept in fields and replayed in OnBodyPartChanged. UIActorCamera separately switches a camera
 * between bottom and top depth, spawns effects under itself and forwards gray and material
 * settings to a bloom effect.
 */
using Loaders;
using ActorSystem;
using ResData;
using GameLogic;
using UnityEngine;
using System.Collections.Generic;
using AssetBundleBuilder;
using Config;
using ConfigData;
using GameState;
using VELNOZO;
using CSG;
using System;
using NetWorkUnit;
using SceneMap;
using GameEffects;
using LuaInterface;
using AdvancedInspector;


namespace ActorSystem
{
    /// <summary>
    /// Host component for one UI model; the stage and the body arrive through separate load
    /// callbacks in either order, so most setters store their value and apply it only once the
    /// parts they touch exist.
    /// </summary>
    public class UIActor : AssetRefGameObjectLoaderMono
    {
        protected Actor _actor;
        protected Creature _creature;
        /// <summary>
        /// Stage instance from the last finished stage load; null until then, and replaced whole
        /// when ChangeStage loads another asset.
        /// </summary>
        UIActorStage _stage;
        charModelInfo _charInfo;

        string _strStageAsset = string.Empty;

        int _actorLayer;
        public int _modelID = -1;
        public int _weaponID = -1;
        /// <summary>
        /// Animation ID replayed whenever the body finishes loading or the stage is swapped; each
        /// Create overload and Init pass their own value, which overwrites this initial one.
        /// </summary>
        int _animationID = 8100;
        int _poseID = -1;

        /// <summary>
        /// Set by OnBodyPartChanged and cleared when a new main asset load starts; setters check it
        /// to decide between applying now and deferring.
        /// </summary>
        bool _bodyLoadFinish = false;

        float _modelDistance = 1.0f;                //模型距离

        Vector3 _modelOffset = Vector3.zero;
        float _rotationY = 0f;
        int _buffID = -1;
        /// <summary>
        /// Counter that hands out a new buffer handle on every AddBuff that applies, so a re-added
        /// buff never reuses the handle of the one just removed.
        /// </summary>
        int _buffHandleID = 0;
        /// <summary>
        /// Buffer object reused across AddBuff calls; after the first apply it keeps its effects
        /// list and gets a new handle and id each time.
        /// </summary>
        otherPlayerbufferStruct _Buffer = null;

        bool _enableRotaion = false;

        bool _hideMainCamera = false;
        Camera _mainCamera = null;

        string _shader = string.Empty;
        float _rationSpeed = 1.0f;

        float _modelScale = 1f;

        GameObject _lightRoot;
        bool _enableFog = false;
        bool _sceneCameraEnable = true;
        /// <summary>
        /// Previous actor kept visible while a model from a different asset bundle loads;
        /// OnBodyPartChanged destroys it once the replacement body is ready.
        /// </summary>
        Actor _oldActor;
        Creature _oldCreature;

        /// <summary>
        /// Local position and rotation of the stage's _actorRoot; kept here so they can be
        /// reapplied after a stage load or a body load.
        /// </summary>
        Vector3 _initPosition = Vector3.zero;
        Vector3 _initRotation = Vector3.zero;

        /// <summary>
        /// Effects requested before the body loaded, keyed by hang point (the last request per
        /// point wins); replayed as attached effects in OnBodyPartChanged.
        /// </summary>
        Dictionary<string, int> effectInfos;
        /// <summary>
        /// Handles of attached effects that are playing, one per hang point, so a new effect on the
        /// same point can stop the previous one.
        /// </summary>
        Dictionary<string, int> _effectHandle;

        bool _isWaitAnimationEnd;
        bool _isUIModel = false;
        float _initClipPlaneOffset;

        [HideInInspector]
        public HedgehogTeam.EasyTouch.EasyTouch.SimpleTapHandler OnSimpleTap;
        [HideInInspector]
        public HedgehogTeam.EasyTouch.EasyTouch.DoubleTapHandler OnDoubleTap;
        bool _enableSimpleTab = false;
        bool _enableDoubleTab = false;

        internal skillconfig _mConfig;
        internal skillaction _mAction;
        [NoToLua]
        internal int SkillID;
        [NoToLua]
        internal int AnimationtorID;

        [NoToLua]
        internal ActionSystem.ActionManager mActionManager;
        [NoToLua]
        internal Creature mCreature;
        bool _isSkillPlay;

        Camera _uiCamera;
        float _uiCameraSize = 1.0f;
        string _uiCameraName = string.Empty;
        string _uiCameraTag = string.Empty;
        bool _isChangeByTag = false;
        bool _isChangeByName = false;

        [NoToLua]
        public static void InitModelPara(int modelID, out float distance, out Vector3 offset, out float rotationY)
        {
            // Returns fixed values: distance 1.0, zero offset and rotation 0; the looked-up config
            // does not affect the outputs.
            charModelInfo charInfo = ActorModelBuilder.s_bodyConfig.Get(modelID);
            distance = 1.0f;
            offset = Vector3.zero;
            rotationY = 0f;
        }

        public static bool CheckNeedReplaceActor(int curModelID, int preModelID)
        {
            // Replacement is needed only when both configs exist and their AssetbundleName values
            // differ; e.g. the same ID, an unknown previous ID, an unknown current ID or two IDs
            // in one bundle all return false.
            if ( curModelID == preModelID )
            {
                return false;
            }

            var charInfoPre = ActorModelBuilder.s_bodyConfig.Get( preModelID );

            if ( charInfoPre == null )
            {
                return false;
            }

            var charInfoCur = ActorModelBuilder.s_bodyConfig.Get( curModelID );

            if ( charInfoCur == null || charInfoCur.AssetbundleName == charInfoPre.AssetbundleName )
            {
                return false;
            }

            return true;
        }

        public static UIActor Create(string stageAsset, int modelID)
        {
            // This overload and the next two parent the new object under the shared UI actor root,
            // so Init will not mark it DontDestroyOnLoad.
            Transform actorRoot = VELNOZOManager.Instance.UIActorRoot;

            GameObject obj = new GameObject("UIActor");
            obj.transform.SetParent(actorRoot);
            UIActor uiActor = obj.AddComponent<UIActor>();
            float distance = 0f;
            Vector3 offset = Vector3.zero;
            float rotationY = 0f;

            InitModelPara(modelID, out distance, out offset, out rotationY);
            uiActor.Init(stageAsset, modelID, 0, 0, distance, offset, rotationY, true);
            return uiActor;
        }

        public static UIActor Create(string stageAsset, int modelID, int poseID, int animationID)
        {
            Transform actorRoot = VELNOZOManager.Instance.UIActorRoot;

            GameObject obj = new GameObject("UIActor");
            obj.transform.SetParent(actorRoot);
            UIActor uiActor = obj.AddComponent<UIActor>();
            float distance = 0f;
            Vector3 offset = Vector3.zero;
            float rotationY = 0f;

            InitModelPara(modelID, out distance, out offset, out rotationY);
            uiActor.Init(stageAsset, modelID, poseID, animationID, distance, offset, rotationY, true);
            return uiActor;
        }

        public static UIActor Create(string stageAsset, int modelID, int poseID, int animationID, float modelDistance, float offsetX, float offsetY, float offsetZ, bool hideMainCemara)
        {
            Transform actorRoot = VELNOZOManager.Instance.UIActorRoot;

            GameObject obj = new GameObject("UIActor");
            obj.transform.SetParent(actorRoot);
            UIActor uiActor = obj.AddComponent<UIActor>();
            // The rotation is passed as 0 here, and the hideMainCemara argument is not forwarded;
            // true is always passed instead.
            uiActor.Init(stageAsset, modelID, poseID, animationID, modelDistance, new Vector3(offsetX, offsetY, offsetZ), 0f, true);
            return uiActor;
        }

        protected void Init(string stageAsset, int modelID, int poseID, int animationID, float modelDistance, Vector3 offset, float rotationY, bool hidemainCemara)
        {
            // Only a top-level object (as made by the modelScale overload of Create) is kept
            // across scene loads; a child is kept or dropped with its parent.
            if (transform.root == transform)
            {
                DontDestroyOnLoad( gameObject );
            }
            _strStageAsset = stageAsset;
            _modelID = modelID;
            _animationID = animationID;
            _poseID = poseID;

            _modelDistance = modelDistance;
            _modelOffset = offset;
            _rotationY = rotationY;

            _hideMainCamera = hidemainCemara;
            _actorLayer = SceneDefault.LAYER_3DGUI;

            // The stage arrives through OnLoadStageFinish; the actor is built right after the
            // request, so it may exist before the stage and is reparented when the stage arrives.
            LoadStage(_strStageAsset);
            CreateActor(_modelID, _rotationY);

        }

        void CreateActor(int modelID, float rotationY)
        {
            GameObject actorNode = new GameObject("_actorNode");
            actorNode.layer = _actorLayer;
            // Moves the whole UIActor root to a fixed position; every call, including the one from
            // ChangeSkeleton, sets it again.
            transform.position = new Vector3(-80, -80, -80);
            actorNode.transform.SetParent(transform, false);
            actorNode.transform.localEulerAngles = new Vector3(0, rotationY, 0);

            _creature = actorNode.AddComponent<Creature>();
            _creature.SupportDIR = false;
            _creature.SupportDIRAnimation = false;
            _actor = actorNode.AddComponent<Actor>();
            _actor.EnableShadow(true, true);
            // The Creature must be linked to the Actor before load callbacks are set, because
            // OnAttachmentChanged forwards straight to the Creature.
            _creature.InitActor(_actor);
            _actor.SetBodyLoadCallback(OnBodyPartChanged, OnAttachmentChanged);

            // A model ID of 0 or below creates an empty actor; no body load starts, so
            // _bodyLoadFinish stays as it was.
            if (modelID > 0)
            {
                _modelID = modelID;
                _actor.LoadMainAsset(modelID);
            }
        }
     
        public void SetActive(bool value)
        {
            this.gameObject.SetActive(value);
        }

        public void ChangeStage(string stageAsset)
        {
            // Reloading the same asset is skipped; the comparison is ordinal and case-sensitive,
            // and any difference triggers a full stage replacement.
            if (string.Compare(stageAsset, _strStageAsset) != 0)
            {
                _strStageAsset = stageAsset;
                LoadStage(stageAsset);
            }
        }

        public void AddShaderName(string shadename)
        {
            // The name is stored so OnBodyPartChanged can reapply it to a body that finishes
            // loading later; an empty name is passed on as null once the body is loaded.
            _shader = shadename;
            _creature.ReplaceShader(shadename);
            if (_bodyLoadFinish)
            {

                if (string.IsNullOrEmpty(shadename))
                {
                    _creature.ReplaceShader(null);
                }
                else
                {
                    _creature.ReplaceShader(shadename);
                }
            }
        }

        public void AddBuff(int buffID)
        {
            _buffID = buffID;
            // Before the body loads only the ID is stored; OnBodyPartChanged calls back here when
            // _buffID is 0 or above. Example: first apply gets handle 0 and the counter becomes 1;
            // the next removes handle 0 and applies handle 1.
            if (_bodyLoadFinish)
            {
                if (_Buffer != null)
                {
                    _creature.RemoveBuffer(_Buffer.buff_handle);
                    _Buffer.buff_handle = _buffHandleID;
                    ++_buffHandleID;
                }
                else
                {
                    _Buffer = new otherPlayerbufferStruct();
                    _Buffer.buff_handle = _buffHandleID;
                    ++_buffHandleID;
                    _Buffer.effects = new List<otherPlayerbufferStruct_Effect>();
                }

                _Buffer.id = _buffID;
                _creature.AddBuffer(_Buffer);
            }
        }

        public void RemoveBuff()
        {
            // Resetting _buffID to -1 stops OnBodyPartChanged from reapplying the buff after a
            // later body reload.
            if (_Buffer != null)
            {
                _buffID = -1;
                _creature.RemoveBuffer(_Buffer.buff_handle);
            }
        }

        public void PlayEffect(string hangPoint, int effectID, bool attach)
        {
            if (_actor != null)
            {
                if (_bodyLoadFinish)
                {
                    _playEffect(hangPoint, effectID, attach);
                }
                else
                {
                    // The attach flag is not stored with a queued request; queued effects are
                    // always replayed as attached.
                    if (effectInfos == null)
                    {
                        effectInfos = new Dictionary<string, int>();
                    }

                    effectInfos[hangPoint] = effectID;
                }
            }
        }

        void _playEffect(string hangPoint, int effectID, bool attach)
        {
            int handle = _actor.PlayEffect(hangPoint, effectID, attach);
            // Only attached effects with a valid handle are tracked; detached effects and failed
            // plays (handle -1) are left to run without tracking.
            if (attach && handle != -1)
            {
                if (_effectHandle != null)
                {
                    int value;
                    if (_effectHandle.TryGetValue(hangPoint, out value))
                    {
                        // A second attached effect on the same hang point stops the first, so each
                        // point holds at most one tracked effect.
                        GameEffectMgr.Instance.StopEffect(value);
                    }

                    _effectHandle[hangPoint] = handle;
                }
                else
                {
                    _effectHandle = new Dictionary<string, int>();
                    _effectHandle[hangPoint] = handle;
                }
            }
        }

        public void StopEffect(string hangPoint)
        {
            int effectHandle;
            if (_effectHandle != null && _effectHandle.TryGetValue(hangPoint, out effectHandle))
            {
                GameEffectMgr.Instance.StopEffect(effectHandle);
                _effectHandle.Remove(hangPoint);
            }
        }

        public void RemoveAllEffect()
        {
            if (_effectHandle != null)
            {
                foreach (var item in _effectHandle)
                {
                    GameEffectMgr.Instance.StopEffect(item.Value);
                }
                _effectHandle.Clear();
                // The dictionary is dropped as well as cleared; _playEffect makes a new one on the
                // next attached effect.
                _effectHandle = null;
            }
        }

        public void ChangeModel(int modelID)
        {
            // A model from another asset bundle needs a new skeleton, so the work goes through
            // ChangeSkeleton, which builds a fresh Actor.
            bool needReplaceActor = CheckNeedReplaceActor(modelID, _modelID);

            if ( needReplaceActor )
            {
                ChangeSkeleton(modelID);
                return;
            }

            InitModelPara(modelID, out _modelDistance, out _modelOffset, out _rotationY);
            // Within the same bundle the current actor is reused; its rotation is reset from the
            // config defaults before the model ID is compared.
            _actor.transform.localEulerAngles = new Vector3(0, _rotationY, 0);
            if (modelID > 0)
            {
                if (modelID != _modelID)//未同一模型
                {
                    _modelID = modelID;
                    // Clearing the flag makes setters defer again until OnBodyPartChanged reports
                    // the new body.
                    _bodyLoadFinish = false;
                    _actor.LoadMainAsset(modelID);
                    _actor.gameObject.SetActive(true);

                }
                else//同一模型
                {
                    _actor.gameObject.SetActive(true);
                    // Same model: nothing reloads, so the stored animation, pose and stage offset
                    // are applied directly.
                    _actor.RunAnimator(_animationID, false);
                    _actor.SetAnimationPose(_poseID, true);
                    if (_stage != null)
                    {
                        _stage.SetOffset(_modelDistance, _modelOffset);
                    }
                }
            }
            else //隐藏模型
            {
                // An ID of 0 or below hides the actor but keeps it, so a later positive ID can
                // show it again.
                _modelID = modelID;
                _actor.gameObject.SetActive(false);
            }
        }

        public void ChangeSkeleton(int modelID)
        {
            InitModelPara(modelID, out _modelDistance, out _modelOffset, out _rotationY);
           
            if (modelID > 0)
            {
                if (modelID != _modelID)//未同一模型
                {
                    // A replacement already in progress (an old actor is still waiting) reuses the
                    // new actor and only restarts its load, so at most one old actor is kept.
                    if (_oldActor != null && _actor != null)
                    {
                        _modelID = modelID;
                        _actor.LoadMainAsset(modelID);
                    }
                    else//需新建Actor
                    {
                        // The current pair becomes the old one and stays visible until
                        // OnBodyPartChanged destroys it; CreateActor then overwrites _actor and
                        // _creature.
                        _oldActor = _actor;
                        _oldCreature = _creature;

                        _modelID = modelID;
                        CreateActor(modelID, _rotationY);
                        // Set after CreateActor, so a callback fired during the creation is not
                        // overwritten by this line in the wrong order.
                        _bodyLoadFinish = false;

                    }
                }
                else//同一模型
                {
                    _actor.gameObject.SetActive(true);
                    _actor.RunAnimator(_animationID, false);
                    _actor.SetAnimationPose(_poseID, true);
                    _actor.transform.localEulerAngles = new Vector3(0, _rotationY, 0);

                    if (_stage != null)
                    {
                        _stage.SetOffset(_modelDistance, _modelOffset);
                    }
                }

                return;
            }
            else//隐藏模型
            {
                _modelID = modelID;
                _actor.transform.localEulerAngles = new Vector3(0, _rotationY, 0);
                _actor.gameObject.SetActive(false);
            }
        }

        public void LoadAttachment(int part, int id)
        {
            if (_actor != null)
            {
				// An ID of 0 means removal: the part is looked up by its name and detached instead
				// of loaded.
				if(id != 0)
				{
                	_actor.LoadAttachment((eBodyParts)part, id);
				}
				else
				{
					_actor.RemoveAttachment(ActorModelBuilder.GetPartName((eBodyParts)part));
				}
            }
        }

        public void LoadWeapon(int id)
        {
            // Repeating the current weapon ID does nothing.
            if (_actor != null && id != _weaponID)
            {
                _weaponID = id;
                // The weapon config is looked up under the left-hand part name, and the part
                // actually loaded is the one named by that config's hang point.
                attachmentInfo attrInfo = ActorModelBuilder.GetAttachmentConfig(ActorModelBuilder.GetPartName(eBodyParts.HP_LH), _weaponID);
                eBodyParts ePart = ActorModelBuilder.GetPartEnum(attrInfo.GetHPName());
                _actor.LoadAttachment(ePart, _weaponID);
            }
        }

        public void DestroySelf()
        {
            // Turns off the global high-effect shader mode that OnBodyPartChanged turned on,
            // before effects and objects are destroyed.
            CustomShaders.ShaderHelper.EnableHighEffectModel( false );
            RemoveAllEffect();
            if (_actor != null)
            {
                // The actor is destroyed first, then the host; when the actor is still a child of
                // the host it would also be removed with it.
                DestroyImmediate(_actor.gameObject);
            }
            DestroyImmediate(this.gameObject);
        }

        public void SetPoseID(int poseID)
        {
            _poseID = poseID;
            if (_bodyLoadFinish)
            {
                // Applied immediately only when a body is present; otherwise OnBodyPartChanged
                // applies the stored pose after load.
                _actor.SetAnimationPose(_poseID, true, true);
            }
        }

        public void SetAnimation(int animationID)
        {
            _animationID = animationID;
            if (_bodyLoadFinish)
            {
                _actor.RunAnimator(_animationID, false);
            }
        }

        public void SetAnimator(int poseID, int animationID)
        {
            _poseID = poseID;
            _animationID = animationID;

            if (_bodyLoadFinish)
            {
                // The pose is set before the animation runs, the same order used after body load.
                _actor.SetAnimationPose(_poseID, true, true);
                _actor.RunAnimator(_animationID, false);
            }
        }

        public void SetRotationSpeed(float speed)
        {
            _rationSpeed = speed;
            // The flag is remembered so a stage that loads later gets touch rotation enabled in
            // OnLoadStageFinish.
            _enableRotaion = true;
            if (_stage)
            {
                _stage.EnableTouch(_rationSpeed);
            }
        }

        public void DisableRotation()
        {
            _enableRotaion = false;
            if (_stage)
            {
                _stage.DisbaleTouch();
            }
        }


        protected void EnableSceneCamera()
        {
            // Turns the map camera and player input back on and restores the fog state saved by
            // DisableSceneCamera.
            MapManager.Instance.EnableMapCamera(true);

            if (null != Framework.PlayerInput.Instance)
            {
                Framework.PlayerInput.Instance.Subscribe();
            }

            // Restores the saved value; if DisableSceneCamera never ran, _enableFog is still false
            // and fog is switched off.
            RenderSettings.fog = _enableFog;
        }

        protected void DisableSceneCamera()
        {
            MapManager.Instance.EnableMapCamera(false);

            if (null != Framework.PlayerInput.Instance)
            {
                Framework.PlayerInput.Instance.UnSubcribe();
            }

            // Saves the scene's fog setting before turning it off, so EnableSceneCamera can
            // restore it; calling this twice would save the already-disabled value.
            _enableFog = RenderSettings.fog;
            RenderSettings.fog = false;
        }

        protected void LoadStage(string stage)
        {
            // The null args mean OnLoadStageFinish is called without a dialog ID from this path.
            LoadAsset(stage, null, OnLoadStageFinish);
        }

        private void OnLoadStageFinish(object[] args, GameObject prefab)
        {
            // A failed load (null prefab) leaves the current stage in place.
            if (prefab != null)
            {
                bool first = false;
                if (_stage)
                {
                    //若场景已存在，移除场景
                    _actor.transform.SetParent(null, false);
                    _stage.DestroySelf();
                    first = true;
                    _stage = null;
                }

                GameObject stageObj = Instantiate<GameObject>(prefab);
                Transform stageTransform = stageObj.transform;
                stageTransform.SetParent(transform, false);
                _stage = stageObj.GetComponent<UIActorStage>();
                // A prefab without a UIActorStage component is still instantiated under this
                // object, but no actor placement or offsets are applied.
                if (_stage)
                {
                    _stage.Init();
                    _stage.SetOffset(_modelDistance, _modelOffset);

                    if (_enableRotaion)
                    {
                        _stage.EnableTouch(_rationSpeed);
                    }

                    if (_actor)
                    {
                       _actor.transform.SetParent(_stage._actorRoot, false);

                        _actor.RunAnimator(_animationID, false);
                        _actor.SetAnimationPose(_poseID, true);
                        _actor.transform.localEulerAngles = new Vector3(0, _rotationY, 0);
                        // Visibility follows the stored model ID, so a model hidden by ID 0 stays
                        // hidden on the new stage.
                        if (_modelID > 0)
                        {
                            _actor.gameObject.SetActive(true);
                        }
                        else
                        {
                            _actor.gameObject.SetActive(false);
                        }
                    }

                    _stage._actorRoot.localPosition = _initPosition;
                    _stage._actorRoot.localRotation = Quaternion.Euler( _initRotation );
                }

                if (args != null)
                {
                    // Sends the first argument along with whether a previous stage was replaced.
                    GameCore.MsgDispatcher.SendMessage(GameCore.GlobalEventType.DIALOG_LOAD_FINISH, args[0], first);
                }
            }
        }

        protected void OnBodyPartChanged(AttachmentSlot slot, bool changeSkeleton)
        {
            // Reached after a cross-bundle swap: the old model is removed only now, once the new
            // body exists, so the screen never shows an empty stage.
            if (_oldActor != null)
            {
                DestroyImmediate(_oldActor.gameObject);
                _oldActor = null;
                _oldCreature = null;
            }

            CustomShaders.ShaderHelper.EnableHighEffectModel(true);

            // From here on setters apply immediately; the steps below replay every value stored
            // while the body was loading.
            _bodyLoadFinish = true;
            _actor.RunAnimator(_animationID, false);
            _actor.SetAnimationPose(_poseID, true);
            _actor.ShowEffect(EffectQuality.eHigh);

            if (_stage != null )
            {
                _actor.transform.SetParent(_stage._actorRoot, false);
                _stage.SetOffset(_modelDistance, _modelOffset);
            }

            if (_buffID >= 0)
            {
                AddBuff(_buffID);
            }

            if (!string.IsNullOrEmpty(_shader))
            {
                AddShaderName(_shader);
            }

            if (effectInfos != null)
            {
                // Attached effects from the previous body are stopped before the queued requests
                // are replayed; the queue is not cleared and is replayed again on the next body
                // load.
                RemoveAllEffect();
                foreach (var item in effectInfos)
                {
                    _playEffect(item.Key, item.Value, true);
                }
            }

            // Stored position and rotation go last, after SetOffset and reparenting, so the values
            // from SetPostion and SetRotation are the ones that remain.
            if(_stage != null)
            {
                _stage._actorRoot.localPosition = _initPosition;
                _stage._actorRoot.localRotation = Quaternion.Euler(_initRotation);
            }
        }

        protected void OnAttachmentChanged(AttachmentSlot slot, bool changeSkeleton)
        {
            _creature.OnAttachmentChanged(slot, changeSkeleton);
         }

        public static UIActor Create(string stageAsset, int modelID, int poseID, int animationID, float modelScale, bool hideMainCemara)
        {
            GameObject obj = new GameObject("UIActor");

            UIActor uiActor = obj.AddComponent<UIActor>();
            uiActor.Init(stageAsset, modelID, poseID, animationID, modelScale, hideMainCemara);

            return uiActor;
        }

        protected void Init(string stageAsset, int modelID, int poseID, int animationID, float modelScale, bool hidemainCemara)
        {
            // The scale is stored, then Init runs with zero distance, zero offset and zero
            // rotation.
            _modelScale = modelScale;

            float distance = 0;
            Vector3 offset = Vector3.zero;
            float rotationY = 0;
            Init(stageAsset, modelID, poseID, animationID, distance, offset, rotationY, hidemainCemara);
        }

        public void WaitAnimationEnd(bool isWaitAnimEnd)
        {
            _isWaitAnimationEnd = isWaitAnimEnd;
        }

        public void EnableTouch(bool isUIModel)
        {
            _isUIModel = isUIModel;
            if (_isUIModel)
            {
                // UI compatibility in EasyTouch is switched off only for UI models; DisbaleTouch
                // switches it back on only if this call switched it off.
                HedgehogTeam.EasyTouch.EasyTouch.SetUICompatibily(false);
            }
        }

        public void DisbaleTouch()
        {
            if (_isUIModel)
            {
                HedgehogTeam.EasyTouch.EasyTouch.SetUICompatibily(true);
                _isUIModel = false;
            }
            // Also drops the tap subscriptions and stage touch rotation, so one call undoes all
            // touch input for this actor.
            DisbaleActorSimpleTab();
            DisbaleActorDoubleTab();
            DisableRotation();
        }

        private void PlayAnimation()
        {
            // While waiting for the current clip to end, a non-idle actor keeps its animation and
            // the request is dropped.
            if (_isWaitAnimationEnd && !_actor.IsAnimationIdle)
            {
                return;
            }

            _actor.RunAnimator(_animationID, false);
        }

        public void SetClipPlaneOffset(float value)
        {
            _initClipPlaneOffset = value;
        }
      
        private void OnMessageMapLoadFinish(params object[] args)
        {
            // A map that finishes loading may turn its camera back on, so the disable is applied
            // again when the scene camera should stay off.
            if (!_sceneCameraEnable)
            {
                DisableSceneCamera();
            }
        }

        public void SetRotation(float rotateX, float rotateY, float rotateZ)
        {
            _initRotation.Set(rotateX, rotateY, rotateZ);
            // Stored even when not applied; OnLoadStageFinish and OnBodyPartChanged apply it once
            // both stage and body exist.
            if (_bodyLoadFinish && null != _stage)
            {
                _stage._actorRoot.localRotation = Quaternion.Euler(_initRotation);
            }
        }

        public void SetPostion(float posX, float posY, float posZ)
        {
            _initPosition.Set(posX, posY, posZ);
            if (_bodyLoadFinish && null != _stage)
            {
                _stage._actorRoot.localPosition = _initPosition;
            }
        }

        public void SetAutoRotaion(float speed, bool isAuto)
        {
        }

        public void EnableActorSimpleTab()
        {
            // The flag prevents double subscription; the handler is added only if it is already
            // set when this runs.
            if (!_enableSimpleTab)
            {
                _enableSimpleTab = true;
                if (null != OnSimpleTap)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap += OnSimpleTap;
                }
            }

        }

        public void DisbaleActorSimpleTab()
        {
            if (_enableSimpleTab)
            {
                _enableSimpleTab = false;
                if (null != OnSimpleTap)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap -= OnSimpleTap;
                }
            }
        }

        public void EnableActorDoubleTab()
        {
            if (!_enableDoubleTab)
            {
                _enableDoubleTab = true;
                if (null != OnDoubleTap)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.On_DoubleTap += OnDoubleTap;
                }
            }
        }

        public void DisbaleActorDoubleTab()
        {
            // Unsubscribes only when enabled, so repeated calls or a call without a prior enable
            // are harmless.
            if (_enableDoubleTab)
            {
                _enableDoubleTab = false;
                if (null != OnDoubleTap)
                {
                    HedgehogTeam.EasyTouch.EasyTouch.On_DoubleTap -= OnDoubleTap;
                }
            }
        }

        [NoToLua]
        [Inspect]
        public void Test()
        {
        }

        public void UseSkill(int animatorID, int skillID)
        {
            _isSkillPlay = true;
            // Before the body loads the IDs are stored and _isSkillPlay stays true;
            // PlaySkillAction is what clears it.
            if (!_bodyLoadFinish)
            {
                SkillID = skillID;
                AnimationtorID = animatorID;
                return;
            }

            PlaySkillAction(skillID);
        }

        protected void PlaySkillAction(int skillID)
        {
            _isSkillPlay = false;
            _mConfig = SkillModel.Instance().GetSkill(skillID);
            // A skill with no action ID (0 or below) clears any earlier action instead of keeping
            // it.
            if (_mConfig.mActionId > 0)
                _mAction = SkillModel.Instance().GetSkillAction(_mConfig.mActionId);
            else
                _mAction = null;

            int behaviorId = _mConfig.behaviorid;
            // A behavior ID of 0 means there is nothing to set up, so no ActionManager is created.
            if (behaviorId == 0)
            {
                return;
            }

            if (mActionManager == null)
            {
                // The ActionManager is added to the actor's GameObject once and reused for later
                // skills on that actor.
                mActionManager = _actor.gameObject.AddComponent<ActionSystem.ActionManager>();
            }
            // The action is enabled only when the config reports that the skill was set up on the
            // manager.
            bool setup = ActionSystem.ActionSystemConfig.Instance().SetupSkill(mActionManager, skillID, behaviorId);
            if (setup)
            {
                mActionManager.EnableAction();
            }
        }

        public void SetUICameraSizeByName(float fSize, string cameraName)
        {
            _uiCameraSize = fSize;
            _uiCameraName = cameraName;

            _isChangeByName = true;
            // Applied now only when both stage and body exist; otherwise only the stored values
            // and flag remain.
            if(_stage != null && _bodyLoadFinish)
            {
                _stage.AjustCameraSize(fSize, cameraName);
            }
        }

        public void SetUICameraSizeByTag(float fSize, string cameraTag)
        {
            _isChangeByTag = true;
            // Without a stage, size and tag are stored and _isChangeByTag stays true; with a stage
            // the change is applied at once.
            if(null == _stage)
            {
                _uiCameraSize = fSize;
                _uiCameraTag = cameraTag;
                return;
            }

            ChangeUICameraByTag(fSize, cameraTag);
        }

        protected void ChangeUICameraByTag(float fSize, string cameraTag)
        {
            _isChangeByTag = false;
            // The camera found by the first tag is cached; later calls only change its size, so a
            // different tag passed later has no effect.
            if(null == _uiCamera)
            {
                GameObject camObj = GameObject.FindGameObjectWithTag(cameraTag);
                if(null != camObj)
                {
                    _uiCamera = camObj.GetComponentInChildren<Camera>();
                    // GetComponentInChildren also checks the tagged object itself before its
                    // children.
                    _uiCamera.orthographicSize = fSize;
                }
            }
            else
            {
                _uiCamera.orthographicSize = fSize;
            }
        }
    }

    /// <summary>
    /// Per-camera helper for 3D UI: switches draw depth, spawns effects as children and forwards
    /// post-effect settings to the bloom component.
    /// </summary>
    public class UIActorCamera : MonoBehaviour
    {
        public Camera mCamera;
        public int m_bottomSceneDepth;
        public int m_topSceneDepth = 50;

        public GameState.Effect.Bloom_ImageEffect cameraBloomEffect;

        /// <summary>
        /// Handles of effects started by PlayEffect, kept so RemoveEffect can stop them all at
        /// once.
        /// </summary>
        public List<int> mEffectHandle = new List<int>();

        /// <summary>
        /// 播放特效
        /// </summary>
        /// <param name="effectIDs"></param>
        public void PlayEffect(int[] effectIDs)
        {
            // Effects already running are stopped first, so each call replaces the whole set
            // instead of adding to it.
            RemoveEffect();

            for (int i = 0; i < effectIDs.Length; i++)
            {
                var effectObj = GameEffectMgr.Instance.PlayEffect(effectIDs[i], 0, 0, eParticleLifeEndEvent.eDestroy, null, true);
                // Effects that fail to spawn are skipped; the rest are parented under this camera
                // object and their handles stored.
                if (effectObj != null)
                {
                    effectObj.transform.SetParent(this.transform);
                    mEffectHandle.Add(effectObj.Handle);
                }
            }
        }

        public void RemoveEffect()
        {
            for (int i = 0; i < mEffectHandle.Count; i++)
            {
                GameEffectMgr.Instance.StopEffect(mEffectHandle[i]);
            }
            // The list is cleared after stopping, so a second call does nothing.
            mEffectHandle.Clear();
        }

        /// <summary>
        /// 设置相机为场景相机层
        /// </summary>
        public void UseSceneCamera()
        {
            // Solid-color clear at the bottom depth (0 by default) makes this camera draw its own
            // background beneath higher cameras.
            mCamera.clearFlags = CameraClearFlags.SolidColor;
            mCamera.depth = m_bottomSceneDepth;
        }

        /// <summary>
        /// 设置相机为3DUI顶层
        /// </summary>
        public void UseTopSceneCamera()
        {
            // Clearing only depth at depth 50 by default draws the model over whatever lower
            // cameras have already rendered.
            mCamera.clearFlags = CameraClearFlags.Depth;
            mCamera.depth = m_topSceneDepth;
        }

        /// <summary>
        /// 设置相机FOV
        /// </summary>
        /// <param name="fov"></param>
        public void SetCameraFOV(float fov)
        {
            mCamera.fieldOfView = fov;
        }

        /// <summary>
        /// 相机后期是否为灰度
        /// </summary>
        /// <param name="isGray"></param>
        public void SetIsGray(bool isGray)
        {
            // Requires cameraBloomEffect to be assigned; the gray setting is handled entirely by
            // the bloom effect.
            cameraBloomEffect.SetIsGray(isGray);
        }

        /// <summary>
        /// 设置shader参数
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetMaterialValue(string key, object value)
        {
            cameraBloomEffect.SetMaterialValue(key, value);
        }
    }
}
