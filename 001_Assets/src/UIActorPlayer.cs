/*
 * Drives one preview character in a 3D UI. It builds child roots for the model and ground effects,
 * swaps model assets, and loads an optional stage prefab under a separate root. Init must run
 * before the other calls, because it creates the roots and the Actor/Avatar pair that nearly every
 * method uses. Requests that arrive before the body is loaded are kept in fields (mBuffID,
 * mSkillID, mEffectInfos) and applied by Apply from the body-load callback. When a model change
 * needs a different asset bundle, the previous actor is kept as mOldActor until the new body
 * reports it has loaded. Swipes can rotate the whole object about its up axis, and Update counts
 * down how long the last standalone skill's behavior tree counts as running.
 */
using ActionSystem;
using AssetBundleBuilder;
using ConfigData;
using CustomShaders;
using GameEffects;
using GameLogic;
using HedgehogTeam.EasyTouch;
using Loaders;
using LuaInterface;
using NetWorkUnit;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;

namespace ActorSystem
{
    //effect param
    public class EffectOffset
    {
        /// <summary>
        /// Effect id to play at a hang point once the body has loaded.
        /// </summary>
        public int mEffectID;
        /// <summary>
        /// Offset passed unchanged to Actor.PlayEffect when the queued effect is played.
        /// </summary>
        public Vector3 mOffset;
    }

    //actor，可以控制动作，播放技能，有方向（可Touch拖拽改变方向）
    public class UIActorPlayer : AssetRefGameObjectLoaderMono
    {
        /// <summary>
        /// Set by Init. CaculateLocation uses it to place this object, and the stage callback reads
        /// its scene camera, so both need it assigned.
        /// </summary>
        public UIActorGround mGround;

        /// <summary>
        /// Current actor and its Avatar, both added to the same GameObject by CreateActor.
        /// </summary>
        private Actor mActor;
        private GameLogic.Avatar mCreature;

        /// <summary>
        /// Previous actor, kept while a model from a different asset bundle loads.
        /// OnBodyModelChanged, CheckResource or ShowModel(true) destroys it.
        /// </summary>
        private Actor mOldActor;
        private GameLogic.Avatar mOldCreature;

        private Transform mActorRoot;
        private Transform mEffectRoot;
        private Transform mStageRoot;

        /// <summary>
        /// Set true only by OnBodyModelChanged, and reset to false whenever a new body load starts.
        /// It decides whether buffs, effects and skills are applied now or deferred to Apply.
        /// </summary>
        private bool mLoadBodyFinish = false;

        //body part

        private int mModelID = -1;
        /// <summary>
        /// Pose, animation and idle values that Apply sends to the actor after every load.
        /// </summary>
        private int mPoseID = 1;
        private int mAnimationID = 0;
        private float mIdleID = 1f;
        /// <summary>
        /// Passed to mGround.CalculateActorPosition to get this object's local position.
        /// </summary>
        private Vector3 mRootOffset = new Vector3(0.3f, 0.1f, 1); //Actor相对于地面中心Cube的偏移

        //怪物角度
        private float mRotationY = 30f;
        /// <summary>
        /// Set by SetRotate with 180 already added to y, and reapplied by CaculateLocation.
        /// </summary>
        private Vector3 mRotation;

        //buff
        int mBuffHandle;
        /// <summary>
        /// -1 means no buff is requested. Apply re-adds any value of 0 or more after a load.
        /// </summary>
        int mBuffID = -1;
        /// <summary>
        /// A single buffer object, reused. Each time AddBuff runs after the body has loaded, it
        /// gets a fresh handle.
        /// </summary>
        otherPlayerbufferStruct mBuffer;

        //root effect
        private List<int> mRootEffectHandles = new List<int>();

        //stage
        private string mStageName;
        /// <summary>
        /// Instantiated stage prefab, parented under mStageRoot rather than under this object.
        /// </summary>
        private GameObject mStage;

        //effect param
        private Dictionary<string, EffectOffset> mEffectInfos;
        /// <summary>
        /// Maps a hang point to its effect handle from GameEffectMgr. It holds at most one handle
        /// per hang point and is null when no effect has been recorded.
        /// </summary>
        private Dictionary<string, int> mEffecthandles;

        //skill behavior tree
        internal ConfigData.skillconfig _mConfig;
        /// <summary>
        /// Resolved by PlaySkillAction from the skill config's action id; null when the config has
        /// none.
        /// </summary>
        internal ConfigData.skillaction _mAction;
        [NoToLuaAttribute]
        internal int AnimationtorID;
        [NoToLuaAttribute]
        internal ActionSystem.ActionManager mActionManager;
        /// <summary>
        /// EntityLookup on the ActorRoot object. Every Avatar created here is given it, and
        /// ClearResoure delegates to it.
        /// </summary>
        private Framework.IEntityWorld mEntityWorld;

        /// <summary>
        /// Reapplied by Apply and OnAttachmentChanged, so renderers that appear after a load end up
        /// on the same layer.
        /// </summary>
        private int m_layer = SceneDefault.LAYER_3DGUI;

        //skill
        private int mSkillID = -1;
        /// <summary>
        /// Last skill that UseSkillAlone started successfully. It is compared against to avoid
        /// restarting the same skill while the countdown is positive.
        /// </summary>
        private int oldSkillID = -1;
        /// <summary>
        /// Seconds left before the standalone skill counts as finished.
        /// </summary>
        private float skillBehaviorTreeRunTime = 0;

        //rotate
        [NoToLuaAttribute]
        protected float mRotateSpeed = 3f;
        /// <summary>
        /// Guards the static EasyTouch subscription so OnRotate is added at most once and removed
        /// only if it was added.
        /// </summary>
        protected bool mEnableRotate = false;

        /// <summary>
        /// Copied into each new Actor in CreateActor. Changing it later does not affect an actor
        /// that already exists.
        /// </summary>
        public int rendererLOD = 20;

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// The only per-frame work is the standalone-skill countdown.
        /// </summary>
        protected void Update()
        {
            UpdateSkillBehaviorTreeRunTime();
        }

        protected override void OnDisable()
        {
            // Clears the countdown, so a re-enabled player does not report a skill as still
            // running.
            skillBehaviorTreeRunTime = 0;
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            // Unsubscribes from the static swipe event so the event no longer points at this
            // destroyed object.
            UnRegisterRotate();
            base.OnDestroy();
        }

        public void Init(UIActorGround ground, Transform stageRoot)
        {
            // Roots are created only once. Later calls to Init only replace the ground and stage
            // root references.
            if (mActorRoot == null)
            {
                GameObject go = new GameObject("ActorRoot");
                mActorRoot = go.transform;
                mActorRoot.SetParent(transform, false);

                var go2 = new GameObject("EffectRoot");
                mEffectRoot = go2.transform;
                mEffectRoot.SetParent(transform, false);

                // EntityLookup is added to the ActorRoot object, with object recording turned on.
                mEntityWorld = go.AddComponent<Framework.EntityLookup>();
                mEntityWorld.recordingObjects = true;
            }
            mGround = ground;
            mStageRoot = stageRoot;

            // An actor is created only if none exists, so calling Init again keeps the current
            // model.
            if (mActor == null)
            {
                CreateActor();
            }
        }

        //隐藏Actor，显示Actor
        public void ShowActor(bool show)
        {
            // Hiding tears down skill, attachments, effects, buff, root effects and stage. Showing
            // only restores the 3D GUI layer. ActorRoot is toggled in both cases.
            if (show == false)
            {
                RemoveSkillAction();
                HideAllAttachment(true);
                RemoveAllEffect();
                RemoveBuff();
                RemoveRootEffect();
                ShowStage(false);
            }
            else
            {
                SetLayer(SceneDefault.LAYER_3DGUI);
            }
            mActorRoot.gameObject.SetActive(show);
        }

        //清理所有资源
        public void ClearResoure()
        {
            // Depends on Init having created mEntityWorld.
            mEntityWorld.ClearResoure();
        }

        public void CheckResource(int modelID)
        {
            // On a different id, both actors are destroyed and an empty one is created. mModelID
            // becomes 0, so the next ChangeModel with a positive id fails CheckNeedReplaceActor
            // (previous id is 0 or less) and loads straight into this fresh actor.
            if (modelID != mModelID)
            {
                mModelID = 0;
                if (mOldActor != null)
                {
                    GameObject.DestroyImmediate(mOldActor.gameObject);
                    mOldActor = null;
                    mOldCreature = null;
                }
                if (mActor != null)
                {
                    GameObject.DestroyImmediate(mActor.gameObject);
                    mActor = null;
                    mCreature = null;
                }
                CreateActor();
                mLoadBodyFinish = false;
            }
        }

        public void ShowModel(bool show)
        {
            // With true, both actors are destroyed and none is created. With false, nothing
            // happens.
            if (show)
            {
                if (mOldActor != null)
                {
                    GameObject.DestroyImmediate(mOldActor.gameObject);
                    mOldActor = null;
                    mOldCreature = null;
                }
                if (mActor != null)
                {
                    GameObject.DestroyImmediate(mActor.gameObject);
                    mActor = null;
                    mCreature = null;
                }
            }
        }

       /// <summary>
        /// 角色模型
        /// </summary>
        public void ChangeModel(int modelID, int poseID, int animationID, float rotaionY, Vector3 offset, float idleID)
        {
            // An id of 0 or less only records the id and hides the current actor.
            if (modelID > 0)
            {
                mPoseID = poseID;
                mAnimationID = animationID;
                mRotationY = rotaionY;
                mRootOffset = offset;
                mIdleID = idleID;
                // Placement is applied at once, before any asset has loaded.
                CaculateLocation();

                if (modelID != mModelID)
                {
                    // Only a model from a different asset bundle gets a second actor; otherwise
                    // the current actor reloads in place.
                    if (CheckNeedReplaceActor(modelID, mModelID))
                    {
                        //两个模型都在加载，就用这次加载的模型
                        mModelID = modelID;
                        // Both actors exist, so a replacement is already loading. The current
                        // actor is pointed at the newest id, and the old one stays until that load
                        // finishes.
                        if (mOldActor != null && mActor != null)
                        {
                            //目前模型没有改变，即目前模型为新加载的模型，不改变模型
                            mActor.LoadMainAsset(mModelID);
                        }
                        else
                        {
                            // The current actor becomes the old one, and a new actor loads the
                            // model.
                            mOldActor = mActor;
                            mOldCreature = mCreature;

                            CreateActor();
                            mLoadBodyFinish = false;
                            mActor.LoadMainAsset(mModelID); //加首次加载的模型
                        }
                    }
                    else
                    {
                        // Same bundle, or no previous model: the existing actor reloads in place.
                        mModelID = modelID;
                        mLoadBodyFinish = false;
                        mActor.gameObject.SetActive(true);
                        mActor.LoadMainAsset(mModelID);
                    }
                }
                else
                {
                    // Same model as before: the actor is shown again and its state is reapplied
                    // without reloading.
                    mActor.HideAllAttachment(false);
                    mActor.gameObject.SetActive(true);
                    Apply();
                    ShaderHelper.EnableHighEffectModel(true);
                }
            }
            else
            {
                mModelID = modelID;
                if (mActor != null)
                {
                    mActor.gameObject.SetActive(false);
                }
            }
        }

        public void SetRotate(Vector3 rotate)
        {
            // Example: an input of (0, 30, 0) is stored and applied as (0, 210, 0).
            rotate.y += 180; //调换角色方向面向镜头
            mRotation = rotate;
            transform.localEulerAngles = mRotation;
        }

        /// <summary>
        /// Like the other overload, but it resets pose to 1 and animation to 0, keeps mIdleID, and
        /// records a skill for Apply to play. It does not call EnableHighEffectModel.
        /// </summary>
        public void ChangeModel(int modelID, int skillID, float rotaionY, Vector3 offset)
        {
            if (modelID > 0)
            {
                mPoseID = 1;
                mAnimationID = 0;
                mRotationY = rotaionY;
                mRootOffset = offset;
                mSkillID = skillID;
                CaculateLocation();

                if (modelID != mModelID)
                {
                    if (CheckNeedReplaceActor(modelID, mModelID))
                    {
                        //两个模型都在加载，就用这次加载的模型
                        mModelID = modelID;
                        if (mOldActor != null && mActor != null)
                        {
                            //目前模型没有改变，即目前模型为新加载的模型，不改变模型
                            mActor.LoadMainAsset(mModelID);
                        }
                        else
                        {
                            mOldActor = mActor;
                            mOldCreature = mCreature;

                            CreateActor();
                            mLoadBodyFinish = false;
                            mActor.LoadMainAsset(mModelID); //加首次加载的模型
                        }
                    }
                    else
                    {
                        mModelID = modelID;
                        mLoadBodyFinish = false;
                        mActor.gameObject.SetActive(true);
                        mActor.LoadMainAsset(mModelID);
                    }
                }
                else
                {
                    mActor.HideAllAttachment(false);
                    mActor.gameObject.SetActive(true);
                    Apply();
                }
            }
            else
            {
                mModelID = modelID;
                if (mActor != null)
                {
                    mActor.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 角色装扮操作
        /// </summary>
        public void LoadAttachment(int part, int id)
        {
            // An id of 0 or less removes whatever attachment is on that body part, found by its
            // part name.
            if (id <= 0)
            {
                mActor.RemoveAttachment(ActorModelBuilder.GetPartName((eBodyParts)part));
            }
            else
            {
                mActor.LoadAttachment((eBodyParts)part, id);
            }
        }

        public void HideAllAttachment(bool hide)
        {
            mActor.HideAllAttachment(hide);
        }

        public void SetPose(int poseID)
        {
            // Repeating the current pose or animation is ignored, so the animation is not
            // restarted.
            if (mPoseID != poseID)
            {
                mPoseID = poseID;
                mActor.SetAnimationPose(poseID, true);
            }
        }

        public void SetAnimation(int animationID)
        {
            if (animationID != mAnimationID)
            {
                mAnimationID = animationID;
                mActor.SetAnimator(mAnimationID);
            }
        }

        public void AddBuff(int buffID)
        {
            // Stored first, so Apply or OnAttachmentChanged can add it after loading if the body
            // is not ready yet.
            mBuffID = buffID;
            //加载完成了再加, 这里添加bufferStruct里也要有buff_handle, 加载完成了会加, 不为-1, 这个功能和玩家自己身上的buff效果一样, 只是表现而已, 所以多少无所谓
            if (mLoadBodyFinish)
            {
                // The old buffer is removed from the Avatar by its handle, then re-added under the
                // next handle. Successive calls therefore use handles 0, 1, 2 and so on.
                if (mBuffer != null)
                {
                    mCreature.RemoveBuffer(mBuffer.buff_handle);
                    mBuffer.buff_handle = mBuffHandle;
                    mBuffHandle++;
                }
                else
                {
                    mBuffer = new otherPlayerbufferStruct();
                    mBuffer.buff_handle = mBuffHandle;
                    mBuffHandle++;
                    mBuffer.effects = new List<otherPlayerbufferStruct_Effect>();
                }
                mBuffer.id = mBuffID;
                mCreature.AddBuffer(mBuffer);
            }
        }

        /// <summary>
        /// Clears mBuffID but keeps mBuffer, so the next AddBuff removes its old handle and takes
        /// the reuse branch.
        /// </summary>
        public void RemoveBuff()
        {
            if (mBuffer != null)
            {
                mBuffID = -1;
                mCreature.RemoveBuffer(mBuffer.buff_handle);
            }
        }

        /// <summary>
        /// 获取特效
        /// </summary>
        public EffectObjectBase GetEffect(string hangPoint)
        {
            // Returns null when the hang point has no handle, or when FindEffect does not fill the
            // output.
            int handle;
            if (mEffecthandles != null && mEffecthandles.TryGetValue(hangPoint, out handle))
            {
                EffectObjectBase effect = null;
                UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.FindEffect(handle, out effect);

                return effect;
            }
            return null;
        }

        /// <summary>
        /// 播放指定挂点的特效
        /// </summary>
        public void PlayEffect(string hangPoint, int effectID, Vector3 offset)
        {
            // Before the body loads, the request is queued. A later request for the same hang
            // point replaces the earlier one.
            if (mLoadBodyFinish)
            {
                _playEffect(hangPoint, effectID, offset);
            }
            else
            {
                if (mEffectInfos == null)
                    mEffectInfos = new Dictionary<string, EffectOffset>();
                EffectOffset info = new EffectOffset();
                info.mEffectID = effectID;
                info.mOffset = offset;
                mEffectInfos[hangPoint] = info;
            }
        }

        /// <summary>
        /// 停止播放指定挂点的特效
        /// </summary>
        public void StopEffet(string hangPoint)
        {
            int handle;
            // Stops the effect and forgets the handle. Entries still queued in mEffectInfos are
            // left alone.
            if (mEffecthandles != null && mEffecthandles.TryGetValue(hangPoint, out handle))
            {
                UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.StopEffect(handle);
                mEffecthandles.Remove(hangPoint);
            }
        }
        /// <summary>
        /// 停止播放所有特效
        /// </summary>
        public void RemoveAllEffect()
        {
            // Stops every recorded effect and sets the map to null. Queued effects in mEffectInfos
            // are kept.
            if (mEffecthandles != null)
            {
                foreach (var item in mEffecthandles)
                {
                    UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.StopEffect(item.Value);
                }
                mEffecthandles.Clear();
                mEffecthandles = null;
            }
        }

        public void SetStage(string stage)
        {
            // A non-empty name either loads the stage or reuses it. An empty name only hides the
            // current stage.
            if (!string.IsNullOrEmpty(stage))
            {
                //舞台
                if (string.Compare(stage, mStageName) != 0)
                {
                    mStageName = stage;
                    if (mStage != null)
                    {
                        // The old stage is hidden while the new one loads. OnLoadStageFinish then
                        // destroys it.
                        mStage.SetActive(false);
                    }
                    LoadAsset(stage, null, OnLoadStageFinish);
                }
                else if (mStage != null)
                {
                    mStage.SetActive(true);
                }
                else
                {
                    // Same name but no instance yet (load pending or failed): the load is
                    // requested again.
                    LoadAsset(stage, null, OnLoadStageFinish);
                }
            }
            else if (mStage != null)
            {
                mStage.SetActive(false);
            }
        }

        public void ShowStage(bool show)
        {
            if (mStage != null)
            {
                mStage.SetActive(show);
            }
        }

        /// <summary>
        /// The stage name is cleared, so the next SetStage with any name starts a new load.
        /// </summary>
        public void DestoryStage()
        {
            if (mStage != null)
            {
                GameObject.Destroy(mStage);
            }
            mStageName = null;
        }

        public void SetLayer(int layer)
        {
            m_layer = layer;
            // Includes inactive children, so renderers hidden at the moment still get the layer.
            var renderers = GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].gameObject.layer = layer;
            }
        }

        /// <summary>
        /// 修改idle值
        /// </summary>
        public void SetIdleID(float id)
        {
            // Uses Unity's object truth test, so a destroyed or missing actor is skipped.
            if (mActor)
            {
                mActor.SetActorIdleId(id);
            }
        }

        //判断是否需要替换主角，切换新的主角
        public bool CheckNeedReplaceActor(int curModelID, int preModelID)
        {
            // Returns true only when both ids are positive and differ, both configs exist, and
            // their asset bundle names differ. Two models in the same bundle return false and are
            // swapped in place.
            if (curModelID == preModelID)
                return false;

            //如果之前没有模型，新模型加载时直接替换
            if (preModelID <= 0 || curModelID <= 0)
                return false;

            //有旧模型的情况下，判断新模型和旧模型的assetbundle是否相同，如果相同可以直接切换新模型
            charModelInfo preModelInfo = ActorModelBuilder.s_bodyConfig.Get(preModelID);
            if (preModelInfo == null)
                return false;

            charModelInfo curModelInfo = ActorModelBuilder.s_bodyConfig.Get(curModelID);
            if (curModelInfo == null || curModelInfo.AssetbundleName == preModelInfo.AssetbundleName)
                return false;

            return true;
        }

        public void Apply()
        {
            // Order matters: animator, pose and idle come first, then buff, skill and queued
            // effects, and the layer last so renderers created by those steps get it too.
            mActor.RunAnimator(mAnimationID);
            mActor.SetAnimationPose(mPoseID, true, true);
            mActor.SetActorIdleId(mIdleID);

            if (mBuffID >= 0)
            {
                AddBuff(mBuffID);
            }
            if (mSkillID > 0)
            {
                // The stored animation id is passed as the animator id. UseSkill resets mSkillID
                // to -1 after playing, so the skill runs once per pending request.
                UseSkill(mAnimationID, mSkillID);
            }

            //播放特效
            if (mEffectInfos != null)
            {
                // Recorded effects are stopped before the queued ones play. The queue is then
                // dropped so it is replayed only once.
                RemoveAllEffect();
                foreach (var item in mEffectInfos)
                {
                    var info = item.Value;
                    _playEffect(item.Key, info.mEffectID, info.mOffset);
                }
                mEffectInfos = null;
            }
            SetLayer(m_layer);
        }

        void CreateActor()
        {
            // The Avatar and Actor share one GameObject under ActorRoot. InitActor links them, and
            // the load callbacks connect the actor back to this player.
            GameObject go = new GameObject("ActorModel");
            go.transform.SetParent(mActorRoot, false);

            mCreature = go.AddComponent<GameLogic.Avatar>();
            mCreature.SupportDIR = false;
            mCreature.SupportDIRAnimation = false;

            mActor = go.AddComponent<Actor>();
            mActor.rendererLOD = rendererLOD;
            mActor.EnableShadow(true, true);
            mCreature.InitActor(mActor);

            mActor.SetBodyLoadCallback(OnBodyModelChanged, OnAttachmentChanged);
            mCreature.entityWorld = mEntityWorld;
        }

        /// <summary>
        /// Runs when the new body is ready. It drops the old actor, marks loading as finished,
        /// recomputes placement and reapplies all state.
        /// </summary>
        protected void OnBodyModelChanged(AttachmentSlot slot, bool changeSkeleton)
        {
            if (mOldActor != null)
            {
                UnityEngine.GameObject.DestroyImmediate(mOldActor.gameObject);
                mOldActor = null;
                mOldCreature = null;
            }
            mLoadBodyFinish = true;
            CustomShaders.ShaderHelper.EnableHighEffectModel(true);
            CaculateLocation();
            Apply();
        }

        protected void OnAttachmentChanged(AttachmentSlot slot, bool changeSkeleton)
        {
            // The buff is re-added so its effects are rebuilt for the changed attachment, then the
            // layer is reapplied to any new renderers.
            if (mLoadBodyFinish && mBuffID != -1)
            {
                int id = mBuffID;
                RemoveBuff();
                AddBuff(id);
            }
            SetLayer(m_layer);
        }

        //播放特效
        void _playEffect(string hangPoint, int effectID, Vector3 offset)
        {
            // A handle of -1 means the actor did not start the effect, and nothing is recorded.
            // Otherwise any effect already on that hang point is stopped and replaced.
            int handle = mActor.PlayEffect(hangPoint, effectID, offset);
            if (handle != -1)
            {
                if (mEffecthandles != null)
                {
                    int oldHandle = 0;
                    if (mEffecthandles.TryGetValue(hangPoint, out oldHandle))
                    {
                        UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.StopEffect(oldHandle);
                    }
                    mEffecthandles[hangPoint] = handle;
                }
                else
                {
                    mEffecthandles = new Dictionary<string, int>();
                    mEffecthandles[hangPoint] = handle;
                }
            }
        }

        //地表特效
        public void PlayRootEffect(int[] effectIDs)
        {
            // Earlier ground effects are stopped first. New ones are parented under EffectRoot, so
            // they follow this object but not ActorRoot's visibility.
            RemoveRootEffect();

            for (int i = 0; i < effectIDs.Length; i++)
            {
                var handle = UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(effectIDs[i], 0, 0,
                    GameEffects.eParticleLifeEndEvent.eDestroy, null, true);
                if (handle != null)
                {
                    handle.transform.SetParent(mEffectRoot, false);
                    mRootEffectHandles.Add(handle.Handle);
                }
            }
        }

        public void RemoveRootEffect()
        {
            for (int i = 0; i < mRootEffectHandles.Count; i++)
            {
                UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.StopEffect(mRootEffectHandles[i]);
            }
            mRootEffectHandles.Clear();
        }

        //舞台
        void OnLoadStageFinish(object[] args, GameObject prefab)
        {
            // A null prefab is ignored. Any existing stage is destroyed and the new instance is
            // placed under mStageRoot at this object's world position.
            if (prefab != null)
            {
                if (mStage != null)
                {
                    GameObject.DestroyImmediate(mStage);
                    mStage = null;
                }
                mStage = GameObject.Instantiate(prefab) as GameObject;
                mStage.transform.SetParent(mStageRoot, false);
                mStage.transform.position = transform.position;
                mStage.SetActive(true);

                var uiStage = mStage.GetComponent<UIActorUIStage>();
                if (uiStage != null)
                {
                    // A UIActorUIStage on the prefab gets the ground's scene camera and this
                    // object's world position.
                    uiStage.Init(mGround.mSceneCamera.mCamera, transform.position);
                }
            }
        }

        //技能
        public void SetSkill(int animatorID, int skillID)
        {
            // Only records a positive skill for Apply to play; nothing is played here.
            if (skillID > 0)
            {
                mSkillID = skillID;
                AnimationtorID = animatorID;
            }
        }

        public void UseSkill(int animatorID, int skillID)
        {
            // Before loading, the skill stays pending for Apply. After loading, it plays right
            // away and the pending id is cleared.
            mSkillID = skillID;
            AnimationtorID = animatorID;
            if (mLoadBodyFinish)
            {
                PlaySkillAction(skillID);
                mSkillID = -1;
            }
        }

        public void UseSkillAlone(int animatorID, int skillID)
        {
            // Does not restart the same skill while its countdown is positive. The countdown
            // starts only when PlaySkillAction succeeds.
            mSkillID = skillID;
            AnimationtorID = animatorID;
            if (mLoadBodyFinish)
            {
                mSkillID = -1;

                bool skillbehaviorTreeRuning = CheckSkillBehaviorTreeRuning();
                if (skillID == oldSkillID && skillbehaviorTreeRuning == true)
                {
                    return;
                }
                if (PlaySkillAction(skillID))
                {
                    oldSkillID = skillID;
                    skillBehaviorTreeRunTime = GetSkillBehaviorTreeRunTime(skillID);
                }
            }
        }

        public void DestorySelf()
        {
            // The stage lives under mStageRoot, so it is destroyed separately before this object.
            DestoryStage();
            GameObject.Destroy(gameObject);
        }

        //播放技能
        protected bool PlaySkillAction(int skillID)
        {
            // Returns false when the config is missing or its behaviorid is 0. _mAction is
            // resolved before the behavior check.
            _mConfig = UnityCommon.Singleton<GameState.SkillModel>.Instance().GetSkill(skillID);
            if (_mConfig == null)
            {
                _mAction = null;
                return false;
            }
            if (_mConfig.mActionId > 0)
            {
                _mAction = UnityCommon.Singleton<GameState.SkillModel>.Instance().GetSkillAction(_mConfig.mActionId);
            }
            else
            {
                _mAction = null;
            }
            int behaviorID = _mConfig.behaviorid;
            if (behaviorID == 0)
            {
                return false;
            }
            // Unity's null comparison treats a destroyed component as null. After the actor
            // GameObject is replaced, a new ActionManager is added to the new actor.
            if (mActionManager == null)
            {
                mActionManager = mActor.gameObject.AddComponent<ActionSystem.ActionManager>();
            }

            bool setup = UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance().SetupSkill(mActionManager, skillID, behaviorID);
            if (setup)
            {
                // Both shared flags are cleared before the action is enabled.
                mActionManager.SetSharedVariable((int)eSharedKey.EnableKey, false);
                mActionManager.SetSharedVariable((int)eSharedKey.ReplayKey, false);
                mActionManager.EnableAction();
                return true;
            }
            return false;
        }
        //停止技能
        protected void RemoveSkillAction()
        {
            // Disables only when an action runner exists, so calling it while nothing runs has no
            // effect.
            if (mActionManager != null && mActionManager.CurrentActionRunner != null)
            {
                mActionManager.DisableAction(false);
            }
        }

        //获取技能运行状态

        protected bool CheckSkillIsRunning()
        {
            // Reports only the Running status; any other status, or no manager, counts as not
            // running.
            if (mActionManager == null)
                return false;

            if (mActionManager.CurrentActionStatus == ActionSystem.ActionStatus.Running)
                return true;

            return false;
        }
        //获取技能行为树运行时间
        protected float GetSkillBehaviorTreeRunTime(int skillID)
        {
            var _Config = UnityCommon.Singleton<GameState.SkillModel>.Instance().GetSkill(skillID);
            float time = 0f;
            if (_Config != null)
            {
                // The config time is in milliseconds. For example, 1500 becomes 1.5 seconds.
                time = _Config.behaviorTime * 0.001f;
            }
            return time;
        }

        //获取技能行为树运行状态
        protected bool CheckSkillBehaviorTreeRuning()
        {
            if (skillBehaviorTreeRunTime > 0)
                return true;
            return false;
        }

        private void UpdateSkillBehaviorTreeRunTime()
        {
            if (skillBehaviorTreeRunTime > 0)
            {
                // The countdown can fall slightly below zero. Only positive values count as
                // running.
                skillBehaviorTreeRunTime -= Time.deltaTime;
            }
        }

        /// <summary>
        /// 旋转
        /// </summary>
        public void SetRotateSpeed(float speed)
        {
            mRotateSpeed = speed;
            bool enable = true;
            // A speed of 0 disables rotation. Any other value, including a negative one that
            // reverses direction, enables it.
            if (speed == 0)
            {
                enable = false;
            }
            EnableRotate(enable);
        }

        public void EnableRotate(bool enable)
        {
            if (enable)
            {
                RegisterRotate();
            }
            else
            {
                UnRegisterRotate();
            }
        }

        protected void OnRotate(Gesture gesture)
        {
            // The horizontal swipe is negated, so the model turns opposite to the finger's x
            // movement.
            transform.Rotate(Vector3.up, -gesture.swipeVector.x * mRotateSpeed);
        }

        protected void RegisterRotate()
        {
            if (!mEnableRotate)
            {
                mEnableRotate = true;
                EasyTouch.On_Swipe += OnRotate;
            }
        }

        protected void UnRegisterRotate()
        {
            if (mEnableRotate)
            {
                mEnableRotate = false;
                EasyTouch.On_Swipe -= OnRotate;
            }
        }

        //////////////////////////////////////////////////////////private
        private void CaculateLocation()
        {
            // Rotation first, then the position the ground computes from mRootOffset.
            transform.localEulerAngles = mRotation;

            Vector3 pos = mGround.CalculateActorPosition(mRootOffset);
            transform.localPosition = pos;
        }

        private void ApplyStage()
        {
            // Puts an existing stage back under the stage root at this object's position and shows
            // it, without loading anything.
            if (mStage != null)
            {
                mStage.transform.SetParent(mStageRoot, false);
                mStage.transform.position = transform.position;
                mStage.SetActive(true);
            }
        }
    }
}
