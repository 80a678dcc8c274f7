/*
 * A singleton kept across scene loads that runs a UI character display. It shows and hides a
 * background stage and its lights, and turns the map camera and player input off while the stage
 * is visible. Player models and other objects are kept in dictionaries keyed by integer index.
 * Each public static method forwards to an underscore instance method, and those look up the entry
 * by index and do nothing when it is missing. Only _ChangeModel and _ChangeOther create entries. A
 * line renderer can be tied to effect hang points on one player and is refreshed every frame.
 * Instance is set in Awake, so static calls made before that fail.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using SceneMap;
using GameEffects;
using Framework;
using DG.Tweening;
using ActorSystem;
using CustomShaders;


namespace ActorSystem
{
    public class UIActorScene : MonoBehaviour
    {
        /// <summary>
        /// Stage that supplies the scene camera, background, camera effects and actor position
        /// mapping. Awake and most static methods use it without a null check.
        /// </summary>
        [NoToLua]
        public UIActorGround mStage;
        [NoToLua]
        public GameObject mActorRoot;
        [NoToLua]
        public GameObject mLightRoot;
        /// <summary>
        /// Players keyed by caller-chosen index. _ChangeModel adds entries and _DestoryPlayer
        /// removes them. _HideScene hides the players but keeps them.
        /// </summary>
        [NoToLua]
        public Dictionary<int, UIActorPlayer> mPlayers = new Dictionary<int, UIActorPlayer>();
        /// <summary>
        /// Non-player display objects keyed by index. _ChangeOther adds them and _ClearOthers
        /// destroys and removes all of them.
        /// </summary>
        [NoToLua]
        public Dictionary<int, UIActorOther> mOthers = new Dictionary<int, UIActorOther>();
        [NoToLua]
        public float mRotationSpeed = 3;
        bool mEnableFog;

        /// <summary>
        /// Set in Awake. A later Awake replaces it, and every static method dereferences it without
        /// a check.
        /// </summary>
        public static UIActorScene Instance = null;

        public LineRenderer lineRenderer;
        /// <summary>
        /// Copied onto each newly created player in _ChangeModel. Changing it later does not affect
        /// players that already exist.
        /// </summary>
        public int rendererLOD = 20;
        /// <summary>
        /// Hang-point names whose effect positions Update copies into the line each frame. Set by
        /// _SetLineRendererByHP.
        /// </summary>
        string[] HPsName;
        /// <summary>
        /// Index of the player whose effects the line follows. The initial -1 matches no player
        /// unless one was registered at -1.
        /// </summary>
        int curLineAtIndex = -1;
        /// <summary>
        /// Gates the per-frame line refresh in Update. _EnableLineRenderer sets it together with
        /// the renderer's enabled flag.
        /// </summary>
        public bool isShowLine;

        [NoToLua()]
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("镜面倒影")]
        [AdvancedInspector.Descriptor(Name = "倒影组件")]
        public GameEffects.MirrorReflection mMirrorReflection;




        /// <summary>
        /// Returns the stage's scene camera, or null when the stage or its scene camera is missing.
        /// GetEffectPosByHP depends on this null result to bail out.
        /// </summary>
        public Camera GetUIActorCamera()
        {
            if (null!=mStage && null!=mStage.mSceneCamera)
            {
                return mStage.mSceneCamera.mCamera;
            }
            else
            {
                return null;
            }
        }


        #region mono

        /// <summary>
        /// mono调用
        /// </summary>
        void Awake()
        {
            // The object survives scene loads, so mPlayers and mOthers keep their entries across
            // scenes.
            Instance = this;
            DontDestroyOnLoad(gameObject);
            //这边这么做是为了把stage隐藏，因为特效初始化在OninitCamera的时候lua才调用，需要等下一帧
            mStage.Show(false);
        }


        /// <summary>
        /// mono调用
        /// </summary>
        void Update()
        {
            // Repeats the projection from _SetLineRendererByHP each frame so the line follows
            // moving effects. A point whose effect is missing keeps its previous position, because
            // SetPosition is skipped for it.
            if (isShowLine)
            {
                if (HPsName != null && HPsName.Length > 0)
                {
                    UIActorPlayer uiactorPlayer;
                    if (mPlayers.TryGetValue(curLineAtIndex, out uiactorPlayer))
                    {
                        lineRenderer.positionCount = HPsName.Length;
                        for (int i = 0; i < HPsName.Length; i++)
                        {
                            EffectObjectBase effectObject = uiactorPlayer.GetEffect(HPsName[i]);
                            if (effectObject)
                            {
                                lineRenderer.SetPosition(i, effectObject.transform.position);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region IStageActor
        /// <summary>
        /// lua调用
        /// </summary>
        void _ShowScene(int backType, float cameraAngleX, float offsetX, float offsetY, float offsetZ, bool enableRotation)
        {
            // Camera offsets map 0..1 to -1..1 through (v - 0.5) * 2; for example offsetX 0.75
            // gives 0.5 and offsetX 0 gives -1. offsetZ is passed on unchanged. The map camera and
            // player input are switched off only after the stage is shown.
            mLightRoot.SetActive(true);
            mStage.ShowSceneBack(true, backType);
            mStage.SetCameraPara(cameraAngleX, new Vector3((offsetX - 0.5f) * 2, (offsetY - 0.5f) * 2, offsetZ));
            mStage.Show(true);

            DisableSceneCamera();
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _HideScene()
        {
            // Reverses _ShowScene: it gives the map camera and input back first, then hides the
            // stage and lights. Players are only hidden and stay in mPlayers, so a later
            // _ChangeModel with the same index reuses them.
            EnableSceneCamera();

            mStage.Show(false);
            mLightRoot.SetActive(false);
            foreach (var kv in mPlayers)
            {
                kv.Value.ShowActor(false);
            }
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _HideModel(bool hide)
        {
            // 灯光与背景不隐藏
            mActorRoot.SetActive(!hide);
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _SetCameraAngleX(float angle)
        {
            // Forwards the angle to the stage. Only the X angle set in _ShowScene is changed.
            mStage.SetCameraAngle(angle);
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _SetRotate(int index, Vector3 rotate)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.SetRotate(rotate);
            }
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _ChangeModel(int index, int modelID, int PoseID, int AnimationID,
        float offsetX, float offsetY, float offsetZ, float rotationY, float idleID = 0)
        {
            // The root is reactivated because _HideModel or ShowActor may have turned it off, and
            // hidden children would not show. X and Y offsets are doubled and Z is not; for
            // example (0.5, -0.25, 3) becomes (1, -0.5, 3).
            mActorRoot.SetActive(true);
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                // An existing player is shown again and checked against the new model ID before
                // the model changes.
                uiactorPlayer.ShowActor(true);
                uiactorPlayer.CheckResource(modelID);
                uiactorPlayer.ChangeModel(modelID, PoseID, AnimationID, rotationY,
                new Vector3(offsetX * 2, offsetY * 2, offsetZ), idleID);
            }
            else
            {
                // A new player gets its own "UIPlayer<index>" object parented without keeping
                // world position. It is initialised with the stage before ChangeModel and
                // registered only after that, so lookups by this index fail until the model call
                // returns.
                GameObject obj = new GameObject(string.Format("UIPlayer{0}", index));
                obj.transform.SetParent(mActorRoot.transform, false);
                uiactorPlayer = obj.AddComponent<UIActorPlayer>();
                uiactorPlayer.rendererLOD = rendererLOD;
                uiactorPlayer.Init(mStage, mActorRoot.transform);
                uiactorPlayer.ChangeModel(modelID, PoseID, AnimationID, rotationY,
                new Vector3(offsetX * 2, offsetY * 2, offsetZ), idleID);
                mPlayers.Add(index, uiactorPlayer);
            }
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _DestoryPlayer(int index)
        {
            // The entry is removed before destruction. The null check covers an entry whose Unity
            // object is already gone, because Unity's equality reports destroyed objects as null.
            // An unknown index does nothing.
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                mPlayers.Remove(index);
                if (uiactorPlayer != null)
                {
                    uiactorPlayer.DestorySelf();
                }
            }
        }
        /// <summary>
        /// Unlike _DestoryPlayer, this tears down only the player's stage and keeps the player in
        /// mPlayers.
        /// </summary>
        void _DestoryStage(int index)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                if (uiactorPlayer != null)
                {
                    uiactorPlayer.DestoryStage();
                }
            }
        }
        /// <summary>
        /// lua调用
        /// </summary>
        void _LoadAttachment(int index, int partID, int id)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.LoadAttachment(partID, id);
            }
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _SetStage(int index, string stage)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.SetStage(stage);
            }
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _SetPose(int index, int poseID)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.SetPose(poseID);
            }
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _SetAnimation(int index, int animationID)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.SetAnimation(animationID);
            }
        }

        void _SetSkill(int index, int skillID)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.SetSkill(0, skillID);
            }
        }

        /// <summary>
        /// lua调用
        /// </summary>
        void _UseSkill(int index, int skillID)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.UseSkill(0, skillID);
            }
        }

        void _UseSkillAlone(int index, int skillID)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.UseSkillAlone(0, skillID);
            }
        }

        void _ShowStage(int index, bool show)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.ShowStage(show);
            }
        }

        void _PlayActorRootEffect(int index, int[] EffectID)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.PlayRootEffect(EffectID);
            }
        }

        void _RemoveActorRootEffect(int index)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.RemoveRootEffect();
            }
        }

        void _PlayCameraEffect(int[] EffectID)
        {
            mStage.PlayCameraEffect(EffectID);
        }

        void _RemoveCameraEffect()
        {
            mStage.RemoveCameraEffect();
        }

        void _PlayActorEffect(int index, string hangPoint, int EffectID, Vector3 offset)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.PlayEffect(hangPoint, EffectID, offset);
            }
        }

        void _StopActorEffect(int index, string hangPoint)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.StopEffet(hangPoint);
            }
        }

        void _RemoveAllActorEffect(int index)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.RemoveAllEffect();
            }
        }

        void _AddBuff(int index, int buffID)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.AddBuff(buffID);
            }
        }

        void _RemoveBuff(int index)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.RemoveBuff();
            }
        }

        void _HideActorByIndex(int index, bool isShow)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                // Toggles the whole player GameObject directly, unlike _UIActorShow, which goes
                // through the player's ShowActor.
                uiactorPlayer.gameObject.SetActive(isShow);
            }
        }

        GameObject _GetBackGroundObj(int index)
        {
            return mStage.GetBackGroundObj(index);
        }

        void _SetRotateSpeed(int index, float speed)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.SetRotateSpeed(speed);
            }

        }

        void _EnableRotation(int index, bool enable)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.EnableRotate(enable);
            }
        }

        void _SetBackGroundOffset(int index, Vector3 offset)
        {
            mStage.SetBackGroundOffset(index, offset);
        }

        void _ClearUIAcotorRes(int index)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.ClearResoure();
            }
        }

        void _UIActorShow(int index, bool isShow)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.ShowActor(isShow);
            }
        }
        void _SetActorLayer(int index, int layer)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.SetLayer(layer);
            }
        }
        /// <summary>
        /// lua调用
        /// </summary>
        void _ChangeOther(int index, string abName, Vector3 pos, Vector3 rotation)
        {
            // Reactivates the shared root for the same reason as _ChangeModel. Positions go
            // through the stage's CalculateActorPosition, and the rotation is Euler angles in
            // degrees. Reusing an index swaps the loaded object and reactivates it in case
            // _HideOther turned it off.
            mActorRoot.SetActive(true);
            UIActorOther ilobby;
            if (mOthers.TryGetValue(index, out ilobby))
            {
                ilobby.gameObject.SetActive(true);
                ilobby.SetObject(abName);
                ilobby.transform.localPosition = mStage.CalculateActorPosition(pos);
                ilobby.transform.localRotation = Quaternion.Euler(rotation);
            }
            else
            {
                GameObject obj = new GameObject(string.Format("UIOther{0}", index));
                obj.transform.SetParent(mActorRoot.transform, false);
                ilobby = obj.AddComponent<UIActorOther>();
                ilobby.SetObject(abName);
                ilobby.transform.localPosition = mStage.CalculateActorPosition(pos);
                ilobby.transform.localRotation = Quaternion.Euler(rotation);
                mOthers.Add(index, ilobby);
            }
        }

        void _HideOther(int index, bool isShow)
        {
            UIActorOther ilobby;
            if (mOthers.TryGetValue(index, out ilobby))
            {
                ilobby.gameObject.SetActive(isShow);
            }
        }
        /// <summary>
        /// lua调用
        /// </summary>
        public void _ClearOthers()
        {
            // The dictionary is cleared only after the loop, because changing it during
            // enumeration would throw.
            foreach (UIActorOther ilobby in mOthers.Values)
            {
                ilobby.DestroySelf();
            }
            mOthers.Clear();
        }

        public void _SetIdle(int index, float idleID)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                uiactorPlayer.SetIdleID(idleID);
            }
        }

        /// <summary>
        /// MapManager.Instance is used without a null check; PlayerInput.Instance is skipped when
        /// absent. Input is subscribed again together with the map camera.
        /// </summary>
        protected void EnableSceneCamera()
        {
            MapManager.Instance.EnableMapCamera(true);
            if (Framework.PlayerInput.Instance != null)
                Framework.PlayerInput.Instance.Subscribe();
        }

        protected void DisableSceneCamera()
        {
            MapManager.Instance.EnableMapCamera(false);
            if (Framework.PlayerInput.Instance != null)
                Framework.PlayerInput.Instance.UnSubcribe();
        }
        void _SetLineRenderer(Vector3[] positions)
        {
            // The count is set before SetPositions so that the array fills the line exactly. This
            // method also enables the line. HPsName and curLineAtIndex are left as they are, so
            // after an earlier _SetLineRendererByHP call Update keeps replacing these fixed points
            // with that player's effect positions while the player exists.
            lineRenderer.positionCount = positions.Length;
            lineRenderer.SetPositions(positions);
            _EnableLineRenderer(true);
        }
        void _EnableLineRenderer(bool isShow)
        {
            lineRenderer.enabled = isShow;
            isShowLine = isShow;
        }
        /// <summary>
        /// Does nothing unless the player exists. Hang points with no effect start at Vector3.zero,
        /// and Update then keeps live positions for the names stored here.
        /// </summary>
        void _SetLineRendererByHP(int index, string[] hps)
        {
            UIActorPlayer uiactorPlayer;
            if (mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                Vector3[] positions = new Vector3[hps.Length];
                HPsName = hps;
                curLineAtIndex = index;
                for (int i = 0; i < hps.Length; i++)
                {
                    string hp = hps[i];
                    var eft = uiactorPlayer.GetEffect(hp);
                    positions[i] = eft ? eft.transform.position : Vector3.zero;
                }
                _SetLineRenderer(positions);
            }
        }



        // 静态指针调用
        public static void ShowScene(int backType, float cameraAngleX, float offsetX, float offsetY, float offsetZ, bool enableRotation)
        {
            // Static entry points. Each forwards to the instance method of the same name through
            // Instance.
            Instance._ShowScene(backType, cameraAngleX, offsetX, offsetY, offsetZ, enableRotation);
        }

        public static void HideScene()
        {
            Instance._HideScene();
        }

        public static void HideModel(bool hide)
        {
            Instance._HideModel(hide);
        }

        public static void SetCameraAngleX(float angle)
        {
            Instance._SetCameraAngleX(angle);
        }

        public static void SetRotate(int index, float rotateX, float rotateY, float rotateZ)
        {
            Instance._SetRotate(index, new Vector3(rotateX, rotateY, rotateZ));
        }

        public static void SetRotate(int index, Vector3 rotate)
        {
            Instance._SetRotate(index, rotate);
        }

        public static void ChangeModel(int index, int modelID, int PoseID, int AnimationID,
        float offsetX, float offsetY, float offsetZ, float rotationY)
        {
            Instance._ChangeModel(index, modelID, PoseID, AnimationID, offsetX, offsetY, offsetZ, rotationY, 0);
        }

        public static void ChangeModel(int index, int modelID, int weaponId, int PoseID, int AnimationID,
        float offsetX, float offsetY, float offsetZ, float rotationY)
        {
            Instance._ChangeModel(index, modelID, PoseID, AnimationID, offsetX, offsetY, offsetZ, rotationY, 0);
            // The weapon and wing loads come after _ChangeModel because _LoadAttachment only acts
            // on a player that is already in mPlayers, and on a first call _ChangeModel is what
            // creates it.
            LoadWeapon(index, weaponId);
        }

        public static void ChangeModel(int index, int modelID, int weaponId, int wingId, int PoseID, int AnimationID,
        float offsetX, float offsetY, float offsetZ, float rotationY)
        {
            Instance._ChangeModel(index, modelID, PoseID, AnimationID, offsetX, offsetY, offsetZ, rotationY, 0);
            LoadWeapon(index, weaponId);
            // The wing ID is loaded as attachment part 6.
            LoadAttachment(index, 6, wingId);
        }

        public static void ChangeModel(int index, int modelID, int weaponId, int wingId, int PoseID, int AnimationID,
        float offsetX, float offsetY, float offsetZ, float rotationY, string stagePath)
        {
            Instance._ChangeModel(index, modelID, PoseID, AnimationID, offsetX, offsetY, offsetZ, rotationY, 0);
            LoadWeapon(index, weaponId);
            LoadAttachment(index, 6, wingId);
            // The stage path is applied last, once the player exists.
            Instance._SetStage(index, stagePath);
        }

        public static void ChangeModelAndIdle(int index, int modelID, int PoseID, int AnimationID,
        float offsetX, float offsetY, float offsetZ, float rotationY, float idleID)
        {
            Instance._ChangeModel(index, modelID, PoseID, AnimationID, offsetX, offsetY, offsetZ, rotationY, idleID);
        }

        public static void ChangeModelAndIdle(int index, int modelID, int weaponId, int wingId, int PoseID, int AnimationID,
        float offsetX, float offsetY, float offsetZ, float rotationY, float idleID)
        {
            Instance._ChangeModel(index, modelID, PoseID, AnimationID, offsetX, offsetY, offsetZ, rotationY, idleID);
            LoadWeapon(index, weaponId);
            LoadAttachment(index, 6, wingId);
        }

        public static void ChangeModelAndPlaySkill(int index, int modelID, int weaponId, int wingId,
        float offsetX, float offsetY, float offsetZ, float rotationY, int skillID)
        {
            // Uses pose 1, animation 0 and idle 0, then starts the skill right after the model and
            // attachments are requested.
            Instance._ChangeModel(index, modelID, 1, 0, offsetX, offsetY, offsetZ, rotationY, 0);
            LoadWeapon(index, weaponId);
            LoadAttachment(index, 6, wingId);
            Instance._UseSkill(index, skillID);
        }

        public static void DestoryModelAndHide(int[] indexArray)
        {
            // The scene is hidden first, which gives back the map camera and input, and then each
            // listed player is destroyed. A null array only hides the scene.
            Instance._HideScene();
            if (indexArray != null)
            {
                for (int i = 0; i < indexArray.Length; i++)
                {
                    Instance._DestoryPlayer(indexArray[i]);
                }
            }

        }

        /// <summary>
        /// Only the stages of the listed players are torn down; the players stay registered. A null
        /// array does nothing.
        /// </summary>
        public static void DestoryStage(int[] indexArray)
        {
            if (indexArray != null)
            {
                for (int i = 0; i < indexArray.Length; i++)
                {
                    Instance._DestoryStage(indexArray[i]);
                }
            }
        }

        public static void LoadWeapon(int index, int weaponID)
        {
            // A weapon ID of 0 or less is sent to both parts 4 and 5.
            if (weaponID <= 0)
            {
                LoadAttachment(index, 4, weaponID);
                LoadAttachment(index, 5, weaponID);
            }
            else
            {
                // A positive ID looks up its attachment config under the HP_LH part name, and the
                // config's hang-point name chooses the single part that receives it.
                var config = ActorModelBuilder.GetAttachmentConfig(ActorModelBuilder.GetPartName(eBodyParts.HP_LH), weaponID);
                var part = ActorModelBuilder.GetPartEnum(config.GetHPName());
                LoadAttachment(index, (int)part, weaponID);
            }
        }

        public static void LoadAttachment(int index, int partID, int id)
        {
            Instance._LoadAttachment(index, partID, id);
        }

        public static void SetStage(int index, string stage)
        {
            Instance._SetStage(index, stage);
        }

        public static void ShowStage(int index, bool show)
        {
            Instance._ShowStage(index, show);
        }

        public static void ShowActor(bool show)
        {
            // Toggles the shared root, so every player and other object shows or hides together.
            Instance.mActorRoot.SetActive(show);
        }

        public static void SetPose(int index, int poseID)
        {
            Instance._SetPose(index, poseID);
        }

        public static void SetAnimation(int index, int animationID)
        {
            Instance._SetAnimation(index, animationID);
        }

        public static void UseSkill(int index, int skillID)
        {
            Instance._UseSkill(index, skillID);
        }

        public static void UseSkillAlone(int index, int skillID)
        {
            Instance._UseSkillAlone(index, skillID);
        }

        public static void PlayActorRootEffect(int index, int[] EffectID)
        {
            Instance._PlayActorRootEffect(index, EffectID);
        }

        public static void RemoveActorRootEffect(int index)
        {
            Instance._RemoveActorRootEffect(index);
        }

        public static void PlayCameraEffect(int index, int[] EffectID)
        {
            Instance._PlayCameraEffect(EffectID);
        }

        public static void RemoveCameraEffect()
        {
            Instance._RemoveCameraEffect();
        }

        /// <summary>
        /// 播放(单个)特效
        /// </summary>
        /// <param name="index">角色index</param>
        /// <param name="hangPoint">挂点</param>
        /// <param name="EffectID">特效ID</param>
        /// <param name="offsetX">X轴偏移</param>
        /// <param name="offsetY">Y轴偏移</param>
        /// <param name="offsetZ">Z轴偏移</param>
        public static void PlayActorEffect(int index, string hangPoint, int EffectID, float offsetX, float offsetY, float offsetZ)
        {
            Instance._PlayActorEffect(index, hangPoint, EffectID, new Vector3(offsetX, offsetY, offsetZ));
        }

        public static void StopActorEffect(int index, string hangPoint)
        {
            Instance._StopActorEffect(index, hangPoint);
        }

        public static void RemoveAllActorEffect(int index)
        {
            Instance._RemoveAllActorEffect(index);
        }

        public static void AddBuff(int index, int buffID)
        {
            Instance._AddBuff(index, buffID);
        }

        public static void RemoveBuff(int index)
        {
            Instance._RemoveBuff(index);
        }

        public static void HideByIndex(int index, bool isShow)
        {
            Instance._HideActorByIndex(index, isShow);
        }

        public static GameObject GetBackGroundObj(int index)
        {
            return Instance._GetBackGroundObj(index);
        }

        public static void SetRotateSpeed(int index, float speed)
        {
            Instance._SetRotateSpeed(index, speed);
        }

        public static void EnableRotation(int index, bool enable)
        {
            Instance._EnableRotation(index, enable);
        }

        public static void SetBackGroundOffset(int index, float x, float y, float z)
        {
            Instance._SetBackGroundOffset(index, new Vector3(x, y, z));
        }

        public static void ClearUIActorRes(int Index)
        {
            Instance._ClearUIAcotorRes(Index);
        }

        public static void UIActorShow(int Index, bool IsShow)
        {
            Instance._UIActorShow(Index, IsShow);
        }
        public static void HideByLayer(int Index, bool isShow)
        {
            // Showing sets layer 0 and hiding moves the actor to SceneDefault.LAYER_OUTUI, so the
            // actor is hidden by layer while its object stays active.
            int hideLayer = isShow ? 0 : SceneDefault.LAYER_OUTUI;
            Instance._SetActorLayer(Index, hideLayer);
        }

        public static void ChangeOther(int Index, string abName, Vector3 pos, Vector3 rotation)
        {
            Instance._ChangeOther(Index, abName, pos, rotation);
        }

        public static void HideOther(int Index, bool isShow)
        {
            Instance._HideOther(Index, isShow);
        }

        public static void ClearOthers()
        {
            Instance._ClearOthers();
        }

        public static void SetCameraFOV(float fov)
        {
            Instance.mStage.SetCameraFOV(fov);
        }

        public static void EnableHighEffectModel(bool enable)
        {
            ShaderHelper.EnableHighEffectModel(enable);
        }
        /// <summary>
        /// Does nothing when no mirror reflection component is assigned.
        /// </summary>
        void _SetClipPlaneOffset(float value)
        {
            if (mMirrorReflection != null)
            {
                mMirrorReflection.m_ClipPlaneOffset = value;
            }
        }
        public static void SetClipPlaneOffset(float value)
        {
            Instance._SetClipPlaneOffset(value);
        }

        public static void PlayCreateRoleAnimation(int roleId)
        {
            // Stops sound effects before the sequence starts. Needs an active object named
            // "AnimationRoot" with a BehaviorTree, because GameObject.Find returns null otherwise.
            // "Select" is set to roleId + 1, so roleId 0 selects 1.
            GameCore.SoundManager.Instance.StopAllEffect();
            var animationRoot = GameObject.Find("AnimationRoot");
            var bt = animationRoot.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();
            bt.SetVariableValue("Select", roleId + 1);
            bt.EnableBehavior();
        }

        /// <summary>
        /// 设置连载渲染到指定位置
        /// </summary>
        /// <param name="positions">带有lua特性的Vector3</param>
        public static void SetLineRenderer(Lua.DataProp[] positions)
        {
            // Each DataProp gives x, y and z through the keys eID, eName and eIndex in that order.
            // The result replaces the line's points and enables it.
            Vector3[] vec3Arr = new Vector3[positions.Length];
            for (int i = 0; i < positions.Length; i++)
            {
                Vector3 point;
                point = new Vector3();
                point.x = positions[i].GetSingle(Lua.DataPropKey.eID);
                point.y = positions[i].GetSingle(Lua.DataPropKey.eName);
                point.z = positions[i].GetSingle(Lua.DataPropKey.eIndex);
                vec3Arr[i] = point;
            }
            Instance._SetLineRenderer(vec3Arr);
        }

        public static void EnableLineRenderer(bool isShow)
        {
            Instance._EnableLineRenderer(isShow);
        }

        public static void SetLineRendererByHP(int index, Lua.DataProp HPs)
        {
            // Reads keys 1 to Count into array slots 0 to Count-1; for example, Count 3 reads keys
            // 1, 2 and 3 into hps[0..2]. A missing key becomes an empty string, so the array
            // length always equals Count.
            string[] hps = new string[HPs.Count];
            for (int i = 1; i <= HPs.Count; i++)
            {
                object value;
                string v;
                if (HPs.TryGetValue(i, out value))
                {
                    v = value.ToString();
                }
                else
                {
                    v = string.Empty;
                }
                hps[i - 1] = v;
            }
            Instance._SetLineRendererByHP(index, hps);
        }
        /// <summary>
        /// 出场前打开摄像头改变shader
        /// </summary>
        /// <param name="isGray"></param>
        public static void SetCameraIsGray(bool isGray)
        {
            Instance.mStage.mSceneCamera.SetIsGray(isGray);
        }

        public static void SetCameraMaterialValue(string key, object value)
        {
            Instance.mStage.mSceneCamera.SetMaterialValue(key, value);
        }

        /// <summary>
        /// Returns Vector3.zero when the player, the effect or either camera is missing. Otherwise
        /// it projects the effect's world position to screen space with the actor camera and
        /// converts that back to a world point for the UI camera.
        /// </summary>
        public static Vector3 GetEffectPosByHP(int index, string hp)
        {
            UIActorPlayer uiactorPlayer;
            if (!Instance.mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                return Vector3.zero;
            }

            var eff = uiactorPlayer.GetEffect(hp);
            if (eff == null)
                return Vector3.zero;

            var cam = Instance.GetUIActorCamera();
            if (GameFrame.UICamera == null || cam == null)
                return Vector3.zero;

            // convert to world pos of ui camera
            var pos = cam.WorldToScreenPoint(eff.transform.position);
            // ScreenToWorldPoint reads pos.z as distance from the UI camera, and that z here is
            // the effect's depth from the actor camera.
            return GameFrame.UICamera.ScreenToWorldPoint(pos);
        }

        public static void SetShader(int index, string ShaderPath, string MainColor, string RaimColor, int RaimValue, bool OpenSet = false)
        {
            UIActorPlayer uiactorPlayer;
            if (!Instance.mPlayers.TryGetValue(index, out uiactorPlayer))
            {
                return;
            }
        }
        #endregion
    }
}
