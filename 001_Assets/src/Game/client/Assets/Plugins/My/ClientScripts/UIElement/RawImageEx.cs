/*
 * Shows a 3D character inside a UI RawImage: a follow camera renders into a RenderTexture, and
 * that texture becomes this image's texture. A SetTarget call either borrows an existing
 * creature's actor and camera, or builds a private actor object away from the UI and loads a model
 * by id. In the model-by-id case, camera setup, animation and any queued weapon are finished in
 * OnMainAssetLoaded once the body has loaded. The many SetTarget overloads funnel into the
 * CreaturePtr form and the modelID form. Dragging spins the model when IsRotation is set, and
 * SelfDestoryAsset or OnDestroy release the camera hookup, the private actor and the texture.
 */
using AdvancedInspector;

using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using ActionSystem;
using ConfigData;
using GameState;
using Framework;
using GameState.Effect;
using GameLogic;
using Common;
using ActorSystem;

using UnityCommon;

public class RawImageEx : RawImage, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    protected CreaturePtr _target = null;              //需要显示的角色的Creature对象
    protected RenderTexture _renderTex = null;         //渲染的图片
    protected Creature _creature = null;
    protected Actor _actor = null;                     //角色Actor对象
    protected float _size = 0f;                        //摄像机远近
    protected int _modelID = -1;                       //显示模型ID
    protected int _animationID = -1;                   //当前播放动画ID
    protected Vector3 _offset = Vector3.zero;          //偏移
    protected Vector3 _rotation = Vector3.zero;        //朝向
    protected float _rotationY;
    protected int CameraLayer = SceneDefault.LAYER_3DGUI;

    protected ActionManager _actionManager = null;
    internal skillaction _mAction = null;

    /// <summary>
    /// World position given to a privately built actor when it is first created; changing it later
    /// does not move an actor that already exists.
    /// </summary>
    protected Vector3 halfBodyRootOffset = new Vector3(-200.0f, -200.0f, -200.0f);


    /// <summary>
    /// Camera from the latest setup; it is used for touch raycasts and is the object that carries
    /// the bloom effect.
    /// </summary>
    private FollowCamera mfollowCamera = null;
    private Bloom_ImageEffect mBloom = null;

    [SerializeField, Inspect]
    public bool IsRotation = false;      //是否可旋转

    [SerializeField, Inspect]
    public float RotationSpeed = 1f;    //旋转速度

    private Transform rotation_root = null;

    /// <summary>
    /// Rect size captured once in Awake; GetViewPointOnTouch divides by these values, so later rect
    /// resizes are not reflected there.
    /// </summary>
    private float _width;
    private float _height;

    /// <summary>
    /// Weapon id requested before the body finished loading; OnMainAssetLoaded replays it.
    /// </summary>
    private int _weaponLoadID;
    /// <summary>
    /// Set to false when a model load starts and back to true in OnMainAssetLoaded; while it is
    /// false, LoadWeapon only queues the id.
    /// </summary>
    private bool _bodyLoadFinish = false;

    /// <summary>
    /// Id of the weapon currently loaded; LoadWeapon skips a request equal to it, and
    /// SelfDestoryAsset resets it to 0.
    /// </summary>
    public int _weaponID;

    protected override void Awake()
    {
        _width = rectTransform.rect.width;
        _height = rectTransform.rect.height;

        // An image with no texture yet is hidden; SetTarget or OnMainAssetLoaded reactivate it
        // once the render texture is assigned.
        if (this.gameObject.activeSelf && !texture)
        {
            this.gameObject.SetActive(false);
            return;
        }
    }

    protected override void OnEnable()
    {
        // Shows the private actor again, mirroring OnDisable hiding it; the base graphic is
        // enabled only when a texture exists.
        if (_actor)
        {
            _actor.gameObject.SetActive(true);
        }
        if(texture)
        {
            base.OnEnable();
        }

    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (_actor)
        {
            _actor.gameObject.SetActive(false);
        }
    }

    private void SetRenderTexture()
    {
        // Created only once, at the rect size current at the first call, with a 24-bit depth
        // buffer; it is reused for every later target until OnDestroy or SelfDestoryAsset release
        // it.
        if (null == _renderTex)
        {
            _renderTex = new RenderTexture((int)rectTransform.rect.width, (int)rectTransform.rect.height, 24, RenderTextureFormat.Default);
        }
    }

    public void SetTarget(long handle, float size, Vector3 position, Vector3 rotation, int animationID, int layer, Vector3 rootOffset)
    {
        Creature creature = null;

        // If no entity has this handle, nothing changes, not even the root offset or the layer.
        if (EntityManager.Instance.FindEntity(handle, out creature))
        {
            halfBodyRootOffset = rootOffset;
            // A layer of -1 selects the default 3D GUI layer.
            CameraLayer = layer == -1 ? SceneDefault.LAYER_3DGUI : layer;
            SetTarget(creature.ThisWeakPtr, size, position, rotation, animationID);
        }
    }

    public void SetTarget(CreaturePtr target, float size, Vector3 position, Vector3 rotation, int animationID)
    {
        _animationID = animationID;

        // Switching to a different creature first detaches the old creature's follow camera from
        // this image.
        if (null != _target && _target != target && WeakPtr<Creature>.IsValid(_target) && _target.Object.hasActor)
        {
            _target.Object.actor.DisableFollowCamera();
            _target = null;
        }

        // Any private model actor is hidden so that only the borrowed creature is shown.
        if (null != _actor)
            _actor.gameObject.SetActive(false);

        _target = target;
        // An invalid pointer, or a creature without an actor, changes only _target and
        // _animationID.
        if (WeakPtr<Creature>.IsValid(_target) && _target.Object.hasActor)
        {
            SetRenderTexture();

            // The creature's own actor renders into this image's texture, framed on the attachment
            // point named by the HP_BODY_CAMERA config.
            FollowCamera followCamera = _target.Object.actor.SetFollowCameraRenderTexture(_renderTex);
            followCamera.SetCamera(size, position, rotation, _target.Object.actor.GetAttachmentPoint(CommonConfigModel.GetConfig().HP_BODY_CAMERA));

            mfollowCamera = followCamera;
            mBloom = mfollowCamera.gameObject.AddComponent<Bloom_ImageEffect>();
            mBloom.enabled = false;

            texture = _renderTex;

            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
        }
    }

    public void SetTarget(int modelID, float size, Vector3 position, Vector3 rotation, int animationID)
    {
        _animationID = animationID;

        // Showing a model by id releases the camera of any borrowed creature that is still valid.
        if (null != _target && WeakPtr<Creature>.IsValid(_target) && _target.Object.hasActor)
        {
            _target.Object.actor.DisableFollowCamera();
            _target = null;
        }

        // Stored so OnMainAssetLoaded can frame the camera once an asynchronous load completes.
        _size = size;
        _rotation = rotation;
        _offset = position;

        // Same id as the loaded model: the actor is reused and re-framed at once. E.g. calling
        // SetTarget(1001, ...) twice loads the model once, and the second call takes this branch;
        // the -1 check stops a first call from matching the initial value.
        if (modelID == _modelID && -1 != _modelID)
        {
            _actor.gameObject.SetActive(true);
            _actor._modelRoot.gameObject.SetActive(true);

            SetRenderTexture();

            FollowCamera followCamera = _actor.SetFollowCameraRenderTexture(_renderTex);
            followCamera.SetCamera(_size, position, rotation, _actor.GetAttachmentPoint(CommonConfigModel.GetConfig().HP_BODY_CAMERA));
            mfollowCamera = followCamera;
            mBloom = mfollowCamera.gameObject.AddComponent<Bloom_ImageEffect>();

            texture = _renderTex;

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            if (_animationID > 0)
            {
                _actor.SetAnimator(_animationID);
            }
        }
        else
        {
            // An id of -1 hides the model but keeps the actor, and returns before _modelID
            // changes.
            if (-1 == modelID)
            {
                if (null != _actor)
                {
                    _actor._modelRoot.gameObject.SetActive(false);
                }

                return;
            }
            else
            {
                // Switching models on an existing actor: it is reactivated and the animation is
                // applied before the new body loads.
                if (null != _actor)
                {
                    _actor.gameObject.SetActive(true);
                    _actor._modelRoot.gameObject.SetActive(true);

                    if (_animationID > 0)
                    {
                        _actor.SetAnimator(_animationID);
                    }
                }
            }

            // Blocks LoadWeapon until OnMainAssetLoaded runs; weapons requested in the meantime
            // are queued.
            _bodyLoadFinish = false;

            if (null == _actor)
            {
                // The actor lives on its own root object placed at halfBodyRootOffset,
                // (-200,-200,-200) by default; DontDestroyOnLoad keeps it across scene loads until
                // OnDestroy destroys it.
                GameObject actorObj = new GameObject("HalfBodyImageObj");    //actor对象
                actorObj.transform.position = halfBodyRootOffset;   //actor在隐藏点显示
                _creature = actorObj.AddComponent<Creature>();
                _actor = actorObj.AddComponent<Actor>();
                _creature.entityWorld = actorObj.AddComponent<EntityLookup>();
                _creature.InitActor(_actor);

                actorObj.AddComponent<UIEffectChecker>();

                DontDestroyOnLoad(actorObj);

                // The load callbacks are registered once here; OnDestroy clears them before
                // destroying the actor.
                _actor.SetBodyLoadCallback(OnMainAssetLoaded, OnPartChangeCallback);
                _actor.LoadMainAsset(modelID, false);

            }
            else
            {
                // Undoes any drag rotation left from the previous model.
                _actor.ResetModelRootRotation();
                _actor.LoadMainAsset(modelID, false);
            }

            _modelID = modelID;
        }
    }

    public void SetTarget(int modelID, int weaponId, int wingId, float size, Vector3 position, Vector3 rotation, int animationID, int layer, Vector3 rootOffset)
    {
        halfBodyRootOffset = rootOffset;
        CameraLayer = layer == -1? SceneDefault.LAYER_3DGUI : layer;
        SetTarget(modelID, size, position, rotation, animationID);

        // Ids of 0 or below skip the weapon or wing, leaving whatever is already attached.
        if(0 < weaponId)
            LoadWeapon(weaponId);

        if (0 < wingId)
            LoadWing(wingId);
    }

    public void SetTarget(long handle, float size, float offsetX, float offsetY, float rotation, int animationID)
    {
        Creature target = null;
        if (EntityManager.Instance.FindEntity(handle, out target))
        {
            SetTarget(target.ThisWeakPtr, size, offsetX, offsetY, rotation, animationID);
        }
    }

    public void SetTarget(CreaturePtr target, float size, float offsetX, float offsetY, float rotation, int animationID)
    {
        // The float form maps the offsets to a position (x, y, 0) and the rotation to a yaw of (0,
        // rotation, 0).
        SetTarget(target, size, new Vector3(offsetX, offsetY, 0f), new Vector3(0f, rotation, 0f), animationID);
    }

    public void SetTarget(int modelID, float size, float offsetX, float offsetY, float rotation, int animationID, Vector3 rootOffset)
    {
        halfBodyRootOffset = rootOffset;
        SetTarget(modelID, size, offsetX, offsetY, rotation, animationID);
    }

    public void SetTarget(int modelID, int weaponId, int wingId, float size, float offsetX, float offsetY, float rotation, int animationID, int layer)
    {
        // Here the layer is stored exactly as given, and weapon and wing are loaded even when 0,
        // so a wing id of 0 removes the back attachment.
        CameraLayer = layer;
        SetTarget(modelID, size, offsetX, offsetY, rotation, animationID);
        LoadWeapon(weaponId);
        LoadWing(wingId);
    }

    public void SetTarget(int modelID, float size, float offsetX, float offsetY, float rotation, int animationID)
    {
        SetTarget(modelID, size, new Vector3(offsetX, offsetY, 0f), new Vector3(0f, rotation, 0f), animationID);
    }

    public void SetTarget(int modelID, int weaponId, int wingId, float size, float offsetX, float offsetY, float rotation, int animationID, Vector3 rootOffset)
    {
         SetTarget(modelID, size, offsetX, offsetY, rotation, animationID, rootOffset);
         LoadWeapon(weaponId);
         LoadWing(wingId);
    }

    /// <summary>
    /// 设置装备武器
    /// </summary>
    /// <param name="id"></param>
    public void LoadWeapon(int id)
    {
        // Before the body has loaded, the id is only queued; a later call overwrites an id queued
        // earlier.
        if(!_bodyLoadFinish)
        {
            _weaponLoadID = id;
            return;
        }

        if (null != _actor)
        {
            if (0 != id)
            {
                // Repeating the current weapon id does nothing.
                if (id != _weaponID)
                {
                    _weaponID = id;

                    // The weapon's config is looked up under the left-hand part, and the
                    // attachment point named in that config decides where the weapon is mounted.
                    ConfigData.attachmentInfo attachmentConfig = ActorModelBuilder.GetAttachmentConfig(ActorModelBuilder.GetPartName(eBodyParts.HP_LH), _weaponID);

                    eBodyParts realHp = ActorModelBuilder.GetPartEnum(attachmentConfig.GetHPName());

                    _actor.LoadAttachment(realHp, _weaponID);
                }
            }
        }
    }

    /// <summary>
    /// 装备翅膀
    /// </summary>
    /// <param name="id"></param>
    public void LoadWing(int id)
    {
        // Wings go on the back hardpoint; unlike weapons, wings are not queued while the body is
        // loading.
        LoadAttachment((int)eBodyParts.HP_BACK, id);
    }

    /// <summary>
    /// 装备物件
    /// </summary>
    /// <param name="part"></param>
    /// <param name="id"></param>
    public void LoadAttachment(int part, int id)
    {
        // With no actor this does nothing; an id of 0 removes whatever is on the part.
        if (null != _actor)
        {
            if (0 != id)
            {
                _actor.LoadAttachment((eBodyParts)part, id);
            }
            else
            {
                _actor.RemoveAttachment(ActorModelBuilder.GetPartName((eBodyParts)part));
            }
        }
    }
    
    //释放创建对象
    public void SelfDestoryAsset()
    {
        // Runs the same release as OnDestroy, then resets state, so the next SetTarget by id
        // builds a new actor and reloads the model because _modelID is -1 again.
        OnDestroy();
        
        _modelID = -1;
        _animationID = -1;
        _size = 0f;
        _offset = Vector3.zero;
        _rotation = Vector3.zero;
        _rotationY = 0f;
        _weaponID = 0;
        _actor = null;

        if (null != _renderTex)
            GameObject.Destroy(_renderTex);

        _renderTex = null;

        gameObject.SetActive(false);
    }

    protected void OnMainAssetLoaded(AttachmentSlot slot, bool changeSkeleton)
    {
        if (null == gameObject)
        {
            return;
        }

        // Marks the body as ready, so LoadWeapon stops queuing.
        _bodyLoadFinish = true;

        if (null != slot && null != _actor)
        {
            if (_animationID > 0)
            {
                _actor.SetAnimator(_animationID);
            }

            SetRenderTexture();

            var followCamera = _actor.SetFollowCameraRenderTexture(_renderTex);
            // Frames the model with the size, offset and rotation stored by the last SetTarget by
            // id.
            followCamera.SetCamera(_size, _offset, _rotation, _actor.GetAttachmentPoint(CommonConfigModel.GetConfig().HP_BODY_CAMERA));

            mfollowCamera = followCamera;
            mBloom = mfollowCamera.gameObject.AddComponent<Bloom_ImageEffect>();

            // Applies CameraLayer, so the layer passed to SetTarget takes effect at this point.
            mfollowCamera.SetCameraMask(CameraLayer);

            texture = _renderTex;

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            // Replays a queued weapon; the field starts at 0, and LoadWeapon(0) does nothing.
            if (_weaponLoadID != -1)
            {
                LoadWeapon(_weaponLoadID);
                _weaponLoadID = -1;
            }

            //翅膀的层级
            int LayerIndex = SceneDefault.LAYER_3DGUI;

            //下面全是把角色相关的部件设为RenderTexture专用的3dUIlayer
            Transform[] _allSlotTransform = slot.gameObject.GetComponentsInChildren<Transform>();
            // Only active transforms are found, because includeInactive defaults to false; the
            // layer set is LAYER_3DGUI, not CameraLayer.
            for (int i = 0; i < _allSlotTransform.Length; i++)
            {
                _allSlotTransform[i].gameObject.layer = LayerIndex;
            }
        }
    }

    protected void OnPartChangeCallback(AttachmentSlot slot, bool changeSkeleton)
    {
        // Gives parts attached after the body the same layer as the body.
        if (null != slot)
        {
            //翅膀的层级
            int LayerIndex = SceneDefault.LAYER_3DGUI;

            //下面全是把角色相关的部件设为RenderTexture专用的3dUIlayer
            Transform[] _allSlotTransform = slot.gameObject.GetComponentsInChildren<Transform>();
            for (int i = 0; i < _allSlotTransform.Length; i++)
            {
                _allSlotTransform[i].gameObject.layer = LayerIndex;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Releases a borrowed creature's camera; the private actor's object is destroyed
        // immediately after its callbacks are cleared.
        if (null != _target && WeakPtr<Creature>.IsValid(_target) && _target.Object.hasActor)
        {
            _target.Object.actor.DisableFollowCamera();
            texture = null;
            _target = null;
        }

        if (null != _actor)
        {
            _actor.SetBodyLoadCallback(null, null);
            DestroyImmediate(_actor.gameObject);
        }

        if (null != _renderTex)
        {
            GameObject.Destroy(_renderTex);
            _renderTex = null;
        }
    }

    private void OnBeginTouchActor(Vector3 pos)
    {
        // Converts the world touch point into the parent's space, where the image's local position
        // also lives, so the two can be compared.
        Vector3 l_vec_pos = this.gameObject.transform.parent.InverseTransformPoint(pos);
        
        Vector3 l_vec_pos3 = this.gameObject.transform.localPosition;
        Vector2 l_vec_pos2 = l_vec_pos3;

        var l_new_vector = GetViewPointOnTouch(l_vec_pos, l_vec_pos2);

        if(null != mfollowCamera)
        {
            // Casts a ray through the viewport point; the model root of the Actor that was hit
            // becomes rotation_root.
            Ray l_ray = mfollowCamera.mCamera.ViewportPointToRay(l_new_vector);
            RaycastHit hit;
            //发射射线
            if (Physics.Raycast(l_ray, out hit))
            {
                GameObject l_gb_obj = hit.transform.gameObject;
                //转动自己
                rotation_root = l_gb_obj.GetComponent<Actor>()._modelRoot.transform;
            }
        }
    }

    /// <summary>
    /// Maps a point in parent space to 0..1 viewport coordinates of this image for pivots 0, 0.5
    /// and 1. E.g. with pivot x 0.5, width 200, point x 50 and image x 0: (50 - 0 + 100) / 200 =
    /// 0.75. Any other pivot leaves that axis at 0, and if either axis is not above 0 the method
    /// returns Vector2.zero.
    /// </summary>
    private Vector2 GetViewPointOnTouch(Vector2 l_pos_p, Vector2 l_pos)
    {
        float l_pos_x = 0f;
        float l_pos_y = 0f;
        if (this.rectTransform.pivot.x == 0f)
        {
            l_pos_x = (l_pos_p.x - l_pos.x) / _width;
        }
        if (this.rectTransform.pivot.x == 0.5f)
        {
            l_pos_x = (l_pos_p.x - l_pos.x + 0.5f * _width) / _width;
        }
        if (this.rectTransform.pivot.x == 1f)
        {
            l_pos_x = (_width - (l_pos.x - l_pos_p.x)) / _width;
        }

        if (this.rectTransform.pivot.y == 0f)
        {
            l_pos_y = (l_pos_p.y - l_pos.y) / _height;
        }
        if (this.rectTransform.pivot.y == 0.5f)
        {
            l_pos_y = (l_pos_p.y - l_pos.y + 0.5f * _height) / _height;
        }
        if (this.rectTransform.pivot.y == 1f)
        {
            l_pos_y = (_height - (l_pos.y - l_pos_p.y)) / _height;
        }
        if (l_pos_x > 0f && l_pos_y > 0f)
            return new Vector2(l_pos_x, l_pos_y);

        return Vector2.zero;
    }

    /// <summary>
    /// Empty; only OnDrag acts on a drag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsRotation && null != _actor)
        {
            // Turns the model root about its local up axis by -delta.x times RotationSpeed
            // degrees; a 10-pixel drag to the right at speed 1 turns it by -10 degrees.
            _actor._modelRoot.transform.Rotate(Vector3.up, -eventData.delta.x * RotationSpeed);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void UseSkill(int skillId)
    {
        // _mAction comes from the skill's action id, or is null when that id is not positive; a
        // behavior id of 0 stops the method after this.
        skillconfig l_skillconfig = SkillModel.Instance().GetSkill(skillId);
        if (l_skillconfig.mActionId > 0)
        {
            _mAction = SkillModel.Instance().GetSkillAction(l_skillconfig.mActionId);
        }
        else
        {
            _mAction = null;
        }
        int behaviorId = l_skillconfig.behaviorid;
        if (behaviorId == 0)
        {
            return;
        }

        // The ActionManager is added to the private actor once and reused, which requires _actor
        // to exist.
        if (null == _actionManager)
        {
            _actionManager = _actor.gameObject.AddComponent<ActionManager>();
        }

        bool l_isSuccess = ActionSystemConfig.Instance().SetupSkill(_actionManager, skillId, behaviorId);

        // The action is enabled only if the skill was set up successfully.
        if(l_isSuccess)
        {
            _actionManager.EnableAction();
        }
    }

    /// <summary>
    /// 局部界面展示播放模型动画
    /// </summary>
    public void PlayerAnimation(int animationId)
    {
        // Ignored when there is no actor or the id is not above 0.
        if (animationId > 0 && _actor)
        {
            _actor.SetAnimator(animationId, true);
        }
    }

    public void SetBloomEffectEnable(bool value)
    {
        // mBloom belongs to the latest follow camera; before any setup these calls do nothing.
        if (mBloom)
        {
            mBloom.enabled = value;
        }
    }

    public void SetBloomEffectParams(float intensity, int bloomType, int resolution, int blurType)
    {
        if (mBloom)
        {
            mBloom.intensity = intensity;
            // The integers are cast straight to the effect's enums, with no range check.
            mBloom.bloomType = (Bloom_ImageEffect.BloomType)bloomType;
            mBloom.resolution = (Bloom_ImageEffect.Resolution)resolution;
            mBloom.blurType = (Bloom_ImageEffect.BlurType)blurType;
        }
    }
}
