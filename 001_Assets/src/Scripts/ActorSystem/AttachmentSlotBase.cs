/*
 * Loads and assembles one attachment on an actor from a config that names a model bundle, an
 * optional skin mesh and an optional material, reusing any part whose name matches the previous
 * config. StartLoad and PreLoad compare the new config with the current one to set the need flags
 * and start only the loads that are needed. Each load callback then calls DoneLoad or DonePreload.
 * Whichever call finds every needed part present completes the slot, sets eLoadFinish and runs the
 * virtual InvokeCreateCallback hook. RefreshProperty then applies the material, shader parameters,
 * transform and effects from the config; CleanupLoading and DestroyLoaded release what was loaded,
 * and the remaining methods forward animation calls to an optional animator control.
 */
using ConfigData;
using System.Collections.Generic;
using Loaders;
using UnityEngine;
using Lua;
using VELNOZO;
using GameEffects;
using GameCore;
using Loader;
using Framework;
using FileSystem;
using UnityCommon;

namespace ActorSystem
{
    /// <summary>
    /// The attachment slot base.
    /// </summary>
    public class AttachmentSlotBase
    {
        /// <summary>
        /// Pool name given to both the model and the mesh spawner, so all attachment objects share
        /// one pool.
        /// </summary>
        private const string s_poolname = "#Attachments";
        public delegate void AttachedEffectLoadedDelegate(GameObject gameobject);

        /// <summary>
        /// Owner builder: loaded objects and the download effect are parented under its transform,
        /// and hard points are looked up through it, so it must be set before any load callback
        /// runs.
        /// </summary>
        public ActorModelBuilder mModelBuilder = null;

        /// <summary>
        /// Goes to eLoading when a load starts, to eLoadFinish when every needed part is present,
        /// and back to eNone in CleanupLoading.
        /// </summary>
        public AttachmentState state = AttachmentState.eNone;
        public IAttachment attachmentConfig;

        /// <summary>
        /// Config that was current before the latest StartLoad or PreLoad call; null on the first
        /// load.
        /// </summary>
        public IAttachment mLastAttachmengtCfg;

        /// <summary>
        /// Raised with the spawned object each time an effect created in RefreshProperty finishes
        /// loading its asset.
        /// </summary>
        public AttachedEffectLoadedDelegate AttachedEffectLoadedCallback = null;

        //loaded

        protected GameObject mLoadedGameObject = null;
        /// <summary>
        /// Separate skin mesh object, used only when the config names a skin; it is parented to the
        /// builder root, never to a hard point.
        /// </summary>
        protected GameObject mLoadedMeshObject = null;
        /// <summary>
        /// Material waiting to be applied; RefreshProperty consumes it and sets it back to null, so
        /// it is applied once per load.
        /// </summary>
        protected Material mLoadedMaterial = null;
        protected ActorAnimator.ActorAnimControl mActorAnimCtr = null;

        private bool mIsLoading = false;
        /// <summary>
        /// Recomputed at every StartLoad or PreLoad, these flags tell DoneLoad which parts to wait
        /// for; a part whose name matches the previous config keeps its earlier result and is not
        /// waited on.
        /// </summary>
        protected bool mNeedLoadModel = false;
        protected bool mNeedLoadMesh = false;
        protected bool mNeedLoadMaterial = false;

        protected GameObjectSpawner m_modelLoader = null;
        protected GameObjectSpawner m_meshLoader = null;
        /// <summary>
        /// Kept between loads and only put to sleep on cleanup, whereas the two spawners are
        /// destroyed.
        /// </summary>
        protected AssetRefMaterialLoader m_materialLoader = null;
        /// <summary>
        /// Weak pointers to the effects created by RefreshProperty; DestroyEffects destroys and
        /// drops them.
        /// </summary>
        public List<EffectPtr> attachedEffects;

        public bool IsLoading { get { return mIsLoading; } }
        public bool NeedLoadModel { get { return mNeedLoadModel; } }

        public bool NeedLoadMesh { get { return mNeedLoadMesh; } }

        public bool NeedLoadMaterial { get { return mNeedLoadMaterial; } }

        public GameObject gameObject { get; protected set; }

        public bool IsGameObjectReady { get; protected set; }

        /// <summary>
        /// Read only in StartLoad at the moment it creates the model spawner, so changing it later
        /// does not affect an existing spawner.
        /// </summary>
        public bool enableLoadingEffect { get; set; }

        /// <summary>
        /// The model goes back to its pool when it carries a PooledAsset and is destroyed
        /// otherwise, which covers the placeholder cube made on a failed load; the mesh is always
        /// despawned through its PooledAsset. The material reference is only dropped, and any
        /// download placeholder effect is stopped.
        /// </summary>
        public void DestroyLoaded()
        {
            if (mLoadedGameObject != null)
            {
                var pooled = mLoadedGameObject.GetComponent<PoolSystem.PooledAsset>();
                if (pooled != null)
                    pooled.Despawn();
                else
                    GameObject.Destroy(mLoadedGameObject);
                mLoadedGameObject = null;
            }

            if (mLoadedMeshObject != null)
            {
                mLoadedMeshObject.GetComponent<PoolSystem.PooledAsset>().Despawn();
                mLoadedMeshObject = null;
            }

            if (mLoadedMaterial != null)
            {
                mLoadedMaterial = null;
            }

            if (m_loadingEffectHandle > 0)
            {
                GameEffectMgr.Instance.StopEffect(m_loadingEffectHandle);
                m_loadingEffectHandle = 0;
            }
        }

        /// <summary>
        /// With force false this acts only while a load is in progress and clears the loading flag;
        /// with force true it always runs but leaves mIsLoading unchanged. Because the config is
        /// cleared, the next StartLoad sees no current config and reloads the model.
        /// </summary>
        public void CleanupLoading(bool force = true)
        {
            if (force == false)
            {
                if (mIsLoading == false)
                    return;
                mIsLoading = false;
            }
            DestroyLoaded();
            if (m_modelLoader != null)
            {
                m_modelLoader.Destroy();
                m_modelLoader = null;
            }

            if (m_meshLoader != null)
            {
                m_meshLoader.Destroy();
                m_meshLoader = null;
            }

            if (m_materialLoader != null)
            {
                m_materialLoader.Sleeping = true;
            }

            attachmentConfig = null;
            state = AttachmentState.eNone;
        }

        /// <summary>
        /// Example: the current config has model A, skin S, material M and the new one has A, S,
        /// M2, so only M2 is requested. With model B instead, the model is reloaded and the mesh
        /// and material are loaded whenever their names are non-empty. The closing DoneLoad
        /// completes at once when nothing is needed or every loader answered synchronously;
        /// otherwise the last callback completes the slot.
        /// </summary>
        public void StartLoad(IAttachment newconfig)
        {
            state = AttachmentState.eLoading;
            HasError = false;
            mIsLoading = true;
            IAttachment curConfig = attachmentConfig;
            mLastAttachmengtCfg = attachmentConfig;
            attachmentConfig = newconfig;
            string newABname = newconfig.GetABName();
            string newMeshABName = newconfig.GetSkinName();
            string newMatABName = newconfig.GetMatName();

            mNeedLoadModel = false;
            // An empty material or skin name means that part is not used at all.
            mNeedLoadMaterial = !string.IsNullOrEmpty(newMatABName);
            mNeedLoadMesh = !string.IsNullOrEmpty(newMeshABName);

            if (curConfig != null)
            {
                if (curConfig.GetABName() == newABname)
                {
                    mNeedLoadModel = false;
                    if (mNeedLoadMesh && curConfig.GetSkinName() == newMeshABName)
                    {
                        mNeedLoadMesh = false;
                    }

                    if (mNeedLoadMaterial && curConfig.GetMatName() == newMatABName) // 相同的材质则也不加载
                    {
                        mNeedLoadMaterial = false;
                    }
                }
                else
                {
                    mNeedLoadModel = true;
                }
            }
            else
            {
                mNeedLoadModel = true;
            }

            // A loader put to sleep by an earlier cleanup is woken and reused instead of
            // allocating a new one.
            if (mNeedLoadMaterial)
            {
                if (m_materialLoader == null)
                    m_materialLoader = new AssetRefMaterialLoader();
                else
                    m_materialLoader.Sleeping = false;
                m_materialLoader.LoadAsset(newMatABName, null, OnMaterialLoad);
            }

            if (mNeedLoadModel)
            {
                if (m_modelLoader == null)
                {
                    m_modelLoader = new GameObjectSpawner();
                    m_modelLoader.m_poolname = s_poolname;
                    // The download callback is attached only when the spawner is created, so a
                    // reused spawner keeps whatever was set the first time.
                    if (enableLoadingEffect)
                    {
                        m_modelLoader.SetNeedDownloadCallback(OnShowDownloadEffect);
                    }
                }
                // Set again on each call because PreLoad may have left OnModelPreload on the same
                // spawner.
                m_modelLoader.SetCallback(OnModelLoad);
                // The bundle name is passed as user data and comes back as args[0] in the
                // callback.
                m_modelLoader.SpawnGameObject(newABname, null, new object[] { newABname });
            }


            if (mNeedLoadMesh)
            {
                if (m_meshLoader == null)
                {
                    m_meshLoader = new GameObjectSpawner();
                    m_meshLoader.m_poolname = s_poolname;
                }

                m_meshLoader.SetCallback(OnMeshCallBack);
                m_meshLoader.SpawnGameObject(newMeshABName, null, new object[] { newMeshABName }, false);
            }

            DoneLoad();
        }

        /// <summary>
        /// Loads prefabs ahead of use and registers each one with AttachmentSlotCacheManager under
        /// its bundle name. The material need flag is computed, but no material is loaded, and
        /// completion goes through DonePreload, which ignores the material.
        /// </summary>
        public void PreLoad(IAttachment newconfig)
        {
            state = AttachmentState.eLoading;
            HasError = false;
            mIsLoading = true;
            IAttachment curConfig = attachmentConfig;
            mLastAttachmengtCfg = attachmentConfig;
            attachmentConfig = newconfig;
            string newABname = newconfig.GetABName();
            string newMeshABName = newconfig.GetSkinName();
            string newMatABName = newconfig.GetMatName();
            mNeedLoadModel = false;
            mNeedLoadMaterial = !string.IsNullOrEmpty(newMatABName);
            if (curConfig != null)
            {
                string curMeshABName = curConfig.GetSkinName();
                if (curConfig.GetABName() == newABname)
                {
                    mNeedLoadModel = false;
                    // When the current config has no skin, a mesh is needed only if the new config
                    // names one; otherwise it is needed whenever the two skin names differ.
                    if (string.IsNullOrEmpty(curMeshABName))
                    {
                        mNeedLoadMesh = false;
                        mNeedLoadMesh = !string.IsNullOrEmpty(newMeshABName);
                    }
                    else
                    {
                        mNeedLoadMesh = curMeshABName != newMeshABName;
                    }

                    if (curConfig.GetMatName() == newMatABName) // 相同的材质则也不加载
                    {
                        mNeedLoadMaterial = false;
                    }
                }
                else
                {
                    mNeedLoadModel = true;
                    mNeedLoadMesh = !string.IsNullOrEmpty(newMeshABName);
                }
            }
            else
            {
                mNeedLoadModel = true;
                mNeedLoadMesh = !string.IsNullOrEmpty(newMeshABName);
            }

            if (NeedLoadModel)
            {
                if (m_modelLoader == null)
                {
                    m_modelLoader = new GameObjectSpawner();
                    m_modelLoader.m_poolname = s_poolname;
                }
                m_modelLoader.SetCallback(OnModelPreload);
                m_modelLoader.SpawnGameObject(newABname, null, new object[] { newABname });
            }


            if (mNeedLoadMesh)
            {
                if (m_meshLoader == null)
                {
                    m_meshLoader = new GameObjectSpawner();
                    m_meshLoader.m_poolname = s_poolname;
                }

                m_meshLoader.SetCallback(OnMeshPreloadCallBack);
                m_meshLoader.SpawnGameObject(newMeshABName, null, new object[] { newMeshABName }, false);
            }

            DonePreload();
        }

        /// <summary>
        /// Mesh spawner callback during preload; the skin name passed as user data is the cache
        /// key.
        /// </summary>
        void OnMeshPreloadCallBack(object[] args, GameObject prefab)
        {
            mLoadedMeshObject = prefab;
            if (prefab != null)
            {
                AttachmentSlotCacheManager.Instane.AddPrefab((string)args[0], prefab);
            }

            DonePreload();
        }
        /// <summary>
        /// Model spawner callback during preload; the bundle name passed as user data is the cache
        /// key.
        /// </summary>
        void OnModelPreload(object[] args, GameObject prefab)
        {
            mLoadedGameObject = prefab;
            if (prefab != null)
            {
                AttachmentSlotCacheManager.Instane.AddPrefab((string)args[0], prefab);
            }

            DonePreload();
        }

        /// <summary>
        /// Returns false until every needed model and mesh is present. It then drops any pending
        /// material, sets eLoadFinish and runs the create hook. Unlike DoneLoad it does not
        /// activate objects, set LOD or clear mIsLoading.
        /// </summary>
        private bool DonePreload()
        {
            if (mNeedLoadModel && mLoadedGameObject == null)
                return false;

            if (mNeedLoadMesh && mLoadedMeshObject == null)
                return false;

            mLoadedMaterial = null;

            state = AttachmentState.eLoadFinish;
            InvokeCreateCallback();
            return true;
        }

        /// <summary>
        /// Empty hook run when a load or preload completes, for subclasses to build on the loaded
        /// objects.
        /// </summary>
        protected virtual void InvokeCreateCallback()
        {
        }

        /// <summary>
        /// Called once at the end of StartLoad and again from each load callback, so it runs while
        /// parts are still missing, returns false and changes nothing. On success it shows objects
        /// that SetModelObject or SetMeshObject hid and applies m_rendererLOD to the mesh when one
        /// was loaded, or else to the model.
        /// </summary>
        public bool DoneLoad()
        {
            if (mNeedLoadModel && mLoadedGameObject == null)
                return false;

            if (mNeedLoadMaterial && mLoadedMaterial == null)
                return false;

            if (mNeedLoadMesh && mLoadedMeshObject == null)
                return false;

            // Parts that arrived early were hidden so that a partly built attachment is never
            // shown.
            if (mNeedLoadModel && mLoadedGameObject.activeSelf == false)
                mLoadedGameObject.SetActive(true);

            if (mNeedLoadMesh && mLoadedMeshObject.activeSelf == false)
                mLoadedMeshObject.SetActive(true);

            if (mNeedLoadMesh)
            {
                var lodBase = mLoadedMeshObject.GetComponent<Rendering.LODBase>();
                if (lodBase != null)
                {
                    lodBase.SetLOD(m_rendererLOD);
                }
            }
            else if (mNeedLoadModel)
            {
                var lodBase = mLoadedGameObject.GetComponent<Rendering.LODBase>();
                if (lodBase != null)
                {
                    lodBase.SetLOD(m_rendererLOD);
                }
            }

            mIsLoading = false;

            state = AttachmentState.eLoadFinish;


            InvokeCreateCallback();

            return true;
        }

        /// <summary>
        /// Refreshs the property.
        /// </summary>
        /// <param name="inputGO">Input GO.</param>
        public void RefreshProperty(GameObject inputGO, GameObject meshGO)
        {
            if (mLoadedMaterial != null)
            {
                AttachmentBehavior behavior;
                if (meshGO != null)
                    behavior = meshGO.GetComponent<AttachmentBehavior>();
                else
                    behavior = inputGO.GetComponent<AttachmentBehavior>();
                if (behavior == null)
                {
                    Debug.LogWarningFormat("RefreshProperty no AttachmentBehavior found");
                    // The pending material is dropped even though it could not be applied.
                    mLoadedMaterial = null;
                    return;
                }

                Renderer[] rendererArray = behavior.RendererArray;
                for (int i = 0; i < rendererArray.Length; i++)
                {
                    rendererArray[i].material = mLoadedMaterial;
                }
                mLoadedMaterial = null;
            }

            string shadername = attachmentConfig.GetShaderName();
            if (!string.IsNullOrEmpty(shadername))
            {
                shaderconfig sc = Framework.CommonConfigModel.GetShader(shadername, true);
                if (sc != null)
                {
                    if (meshGO != null)
                        SetupShader(meshGO, sc);
                    else
                        SetupShader(inputGO, sc);
                }
            }

            // Each transform list is read as x, y, z, so a non-null list needs at least three
            // entries.
            List<float> posList = attachmentConfig.GetPosition();
            if (posList != null)
            {
                Vector3 pos = new Vector3(posList[0], posList[1], posList[2]);
                inputGO.transform.localPosition = pos;
            }

            List<float> rotateList = attachmentConfig.GetRotation();
            if (rotateList != null)
            {
                inputGO.transform.localRotation = Quaternion.Euler(new Vector3(rotateList[0], rotateList[1], rotateList[2]));
            }

            List<float> scaleList = attachmentConfig.GetScale();
            if (scaleList != null)
            {
                Vector3 scale = new Vector3(scaleList[0], scaleList[1], scaleList[2]);
                inputGO.transform.localScale = scale;
            }


            // Each entry's ival is the effect config id and sval an optional child path under
            // inputGO to parent it to; a path that is not found falls back to inputGO itself.
            List<strIntData> effects = attachmentConfig.GetEffects();
            if (effects != null)
            {
                // A new list replaces the previous one, so effects from an earlier call are no
                // longer tracked here unless DestroyEffects ran first.
                attachedEffects = new List<EffectPtr>();
                Transform defaultTrans = inputGO.transform;
                for (int i = 0; i < effects.Count; ++i)
                {
                    var singleEffect = effects[i];
                    Transform parent = defaultTrans;
                    var effect = GameEffectMgr.Instance.ShowEffect(singleEffect.ival, (byte)GameEffectMgr.DefaultEffectLODLevel, m_RendererLayer, eParticleLifeEndEvent.eDestroy);
                    if (effect != null)
                    {
                        if (!string.IsNullOrEmpty(singleEffect.sval))
                        {
                            parent = defaultTrans.Find(singleEffect.sval);
                            if (parent == null)
                                parent = defaultTrans;
                        }
                        effect.transform.SetParent(parent, false);
                        attachedEffects.Add(effect.ThisWeakPtr);

                        effect.onAssetLoadFinishAction = OnAttachedEffectLoaded;
                    }
                }
            }

        }

        void OnAttachedEffectLoaded(GameObject obj)
        {
            if (AttachedEffectLoadedCallback != null)
                AttachedEffectLoadedCallback(obj);
        }

        /// <summary>
        /// On a failed load HasError is set and a red solid-colour material is used so the missing
        /// asset is visible, and the load still completes.
        /// </summary>
        void OnMaterialLoad(object[] args, Material prefab)
        {
            if (prefab != null)
            {
                mLoadedMaterial = prefab;
            }
            else
            {
                HasError = true;
                mLoadedMaterial = new Material(Shader.Find("Custom/Common/Color"));
                mLoadedMaterial.SetColor("_Color", Color.red);
            }

            DoneLoad();
        }

        void OnModelLoad(object[] args, GameObject prefab)
        {
            SetModelObject(prefab);
        }

        /// <summary>
        /// Parents the model under the named hard point, or under the builder root when the config
        /// names none; if the hard point lookup fails, the object keeps its current parent. A
        /// failed load is replaced by a cube with an Animator so the slot can still complete with
        /// HasError set.
        /// </summary>
        void SetModelObject(GameObject newGO)
        {
            if (newGO != null)
            {
                string hpName = attachmentConfig.GetHPName();
                if (string.IsNullOrEmpty(hpName))
                {
                    mLoadedGameObject = newGO;
                    mLoadedGameObject.transform.SetParent(mModelBuilder.transform, false);
                }
                else
                {
                    mLoadedGameObject = newGO;
                    Transform hp = null;
                    if (mModelBuilder.GetHardPoint(hpName, out hp, true))
                    {
                        mLoadedGameObject.transform.SetParent(hp, false);
                    }
                }
            }
            else
            {
                HasError = true;
                mLoadedGameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
                mLoadedGameObject.AddComponent<Animator>();
                mLoadedGameObject.transform.SetParent(mModelBuilder.transform, false);
            }

            // Other parts are still missing, so this one stays hidden until DoneLoad activates
            // everything together.
            if (DoneLoad() == false)
            {
                if (mLoadedGameObject.activeSelf)
                    mLoadedGameObject.SetActive(false);
            }
        }

        void OnMeshCallBack(object[] args, GameObject prefab)
        {
            SetMeshObject(prefab);
        }

        /// <summary>
        /// A failed mesh load only sets HasError and creates no placeholder, so the mesh stays null
        /// and DoneLoad keeps returning false.
        /// </summary>
        void SetMeshObject(GameObject newGO)
        {
            if (newGO != null)
            {
                mLoadedMeshObject = newGO;
                newGO.transform.SetParent(mModelBuilder.transform, false);
            }
            else
            {
                HasError = true;
            }

            if (DoneLoad() == false)
            {
                if (mLoadedMeshObject != null && mLoadedMeshObject.activeSelf)
                    mLoadedMeshObject.SetActive(false);
            }
        }

        /// <summary>
        /// Writes each colour and float of the shader config onto every renderer's material by
        /// property hash. Renderer.material gives the renderer its own material instance, so the
        /// shared material is not changed.
        /// </summary>
        static private void SetupShader(GameObject inpuGO, shaderconfig sc)
        {
            var behavior = inpuGO.GetComponent<AttachmentBehavior>();
            if (behavior == null)
            {
                Debug.LogWarningFormat("SetupShader no AttachmentBehavior found");
                return;
            }

            Renderer[] rendererArray = behavior.RendererArray;

            for (int i = 0; i < rendererArray.Length; i++)
            {
                Material srcMaterial = rendererArray[i].material;
                List<shaderconfig_color> colors = sc.colors;
                if (colors != null)
                {
                    for (int j = 0; j < colors.Count; j++)
                    {
                        shaderconfig_color c = colors[j];
                        srcMaterial.SetColor(c.hash, c.color);
                    }
                }

                List<shaderconfig_floats> f = sc.floats;
                if (f != null)
                {
                    for (int j = 0; j < f.Count; j++)
                    {
                        shaderconfig_floats c = f[j];
                        srcMaterial.SetFloat(c.hash, c.value);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys only effects whose weak pointer is still valid and skips ones already gone; the
        /// list is then dropped, so a second call does nothing.
        /// </summary>
        public void DestroyEffects()
        {
            if (attachedEffects != null)
            {
                for (int i = 0; i < attachedEffects.Count; i++)
                {
                    EffectPtr effptr = attachedEffects[i];
                    if (effptr != null && effptr.IsVaild)
                        effptr.Object.DestroyEffect();
                }
                attachedEffects.Clear();
                attachedEffects = null;

            }
        }

        /// <summary>
        /// This and the following wrappers forward to the animator control and do nothing while it
        /// is null.
        /// </summary>
        public void SetActorAnimtorPose(int pose)
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetAnimationPose(pose);
        }

        public void SetAnimator(int animationID, bool leave, float speed, bool forceChagne)
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetAnimationState(animationID, leave, speed, forceChagne);
        }

        public void StopAnimator()
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.StopAnimator();
        }

        public void SetAnimatorSpeed(float value)
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetAnimatorSpeed(value);
        }

        public void SetTrigger()
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetTrigger();
        }

        public void SetInteger(int animationID)
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetInteger(animationID);
        }

        public void SetSpeed(float speed)
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetSpeed(speed);
        }

        public void SetRuntimeAnimatorController(int index)
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetRuntimeAnimatorController(index);
        }

        public void SetLeave(bool flag)
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetLeave(flag);
        }

        public void SetIdle(float idleId)
        {
            if (mActorAnimCtr != null)
                mActorAnimCtr.SetIdle(idleId);
        }

        /// <summary>
        /// Layer passed to every effect this slot creates; it also selects GUI or scene
        /// placeholders for the download effect.
        /// </summary>
        protected int m_RendererLayer;
        /// <summary>
        /// LOD level applied by DoneLoad through the LODBase component on the loaded mesh or model.
        /// </summary>
        public int m_rendererLOD;

        protected int m_loadingEffectHandle = 0;
        /// <summary>
        /// Spawner callback: true shows one placeholder effect while the model bundle downloads,
        /// false stops it. A second true while one is active is ignored, as is a config without a
        /// placeholder list for the layer.
        /// </summary>
        private void OnShowDownloadEffect(bool flag)
        {
            if (flag)
            {
                if (m_loadingEffectHandle > 0)
                {
                    return;
                }
                if (attachmentConfig == null)
                {
                    return;
                }

                int cfgid = 0;
                List<int> placeholders = null;
                // UI layers use the GUI placeholder list and every other layer uses the scene
                // list; only the first id in the list is played.
                if (m_RendererLayer == SceneDefault.LAYER_3DGUI
                    || m_RendererLayer == SceneDefault.LAYER_UI3D_SHOWCASE0
                    || m_RendererLayer == SceneDefault.LAYER_UI3D_SHOWCASE1
                    || m_RendererLayer == SceneDefault.LAYER_UI3D_SHOWCASE3
                    || m_RendererLayer == SceneDefault.LAYER_3DGUI)
                {
                    placeholders = attachmentConfig.GetGUIPlaceHolder();
                }
                else
                {
                    placeholders = attachmentConfig.GetScenePlaceHolder();
                }
                if (placeholders == null)
                {
                    return;
                }
                cfgid = placeholders[0];
                var effectObj = GameEffectMgr.Instance.PlayEffect(cfgid, (byte)GameEffectMgr.DefaultEffectLODLevel, m_RendererLayer, eParticleLifeEndEvent.eDestroy);
                if (effectObj != null)
                {
                    m_loadingEffectHandle = effectObj.Handle;
                    effectObj.transform.SetParent(mModelBuilder.transform, false);
                }
            }
            else
            {
                if (m_loadingEffectHandle > 0)
                {
                    GameEffectMgr.Instance.StopEffect(m_loadingEffectHandle);
                    m_loadingEffectHandle = 0;
                }
            }
        }

        /// <summary>
        /// Set by the StartLoad callbacks when a model, mesh or material load returns nothing;
        /// cleared at the start of each StartLoad and PreLoad.
        /// </summary>
        public bool HasError;

    }
}
