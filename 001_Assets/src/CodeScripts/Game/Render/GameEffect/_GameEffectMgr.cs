/*
 * Keeps a registry of playing visual effects and the config tables that describe them, for a
 * manager that survives scene loads. A play request looks up an effect row and allocates an effect
 * object under the next integer handle, registering it in effList. It then asks the asset pool
 * (or, for ShowEffect, a plain loader) for the bundle, passing only that handle. When the asset
 * arrives, the callback looks the handle up again and either hands the asset to the object or
 * returns it to the pool if the effect is already gone. LoadConfigs must run before any play,
 * preload or cache call, since the tables stay null until then. String masks and registered
 * holders let callers stop groups of handles together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityCommon;
using ConfigData;
using GameLogic;
using GameCore;
using System.Text;
using PoolSystem;
using Loaders;
using UpdateSystem;
using AdvancedInspector;

namespace GameEffects
{

    /// <summary>
    /// 特效管理
    /// 本类应在不管场景（附带）载入，至进入游戏结束。
    /// </summary>
    public class GameEffectMgr : SharedSingletonBehaviour<GameEffectMgr>, IGameStateListener
    {
        /// <summary>
        /// 是否同步读取特效资源
        /// </summary>
        public static bool SyncLoad = true;

        //警戒线高度偏移
        public const float AlarmYOffset = 0.1f;

        //警戒线XML ID偏移
        public const int ALARMKEY = (int)10E6;
        /// <summary>
        /// Handle counter shared by CreateEffect and AllocEffectObject_Impl. Each allocation
        /// pre-increments it, so the first handle after Awake is 1, and the two paths never hand
        /// out the same value.
        /// </summary>
        static int sEffectTag = 0;

        //特效Pool名
        public string poolname;

        //特效配置表
        private RawDataIntDictionary<EffectInfo> effectInfoDict;

        //警戒线配置
        private RawDataIntDictionary<alarmconfig> alarmConfig;

        /// <summary>
        /// 当前粒子列表
        /// </summary>
        [InspectAttribute]
        private Dictionary<int, EffectObjectBase> effList;

        /// <summary>
        /// 是特效根节点，用于特效的调整。
        /// </summary>
        private Transform mThisTransform;

        //特效遮罩字典
        private Dictionary<string, List<int>> effectMaskDic = new Dictionary<string, List<int>>();

        //注册的GameEffectholder
        public HashSet<GameEffectHolder> mGameEffectHolders = new HashSet<GameEffectHolder>();

        /// <summary>
        /// Static shortcut that reads through Instance, so it needs the singleton to exist.
        /// </summary>
        static public Transform Root
        {
            get
            {
                return Instance.mThisTransform;
            }
        }


        public RawDataIntDictionary<EffectInfo> EffectInfoDict
        {
            get
            {
                return this.effectInfoDict;
            }
        }

        /// <summary>
        /// Counts registered handles, including effects whose objects are no longer alive until
        /// ClearEffectHandle removes their entries.
        /// </summary>
        public int EffectObjectCount
        {
            get { return this.effList.Count; }
        }

        /// <summary>
        /// Resetting sEffectTag here restarts handle numbering at 1 whenever a manager instance
        /// wakes. DontDestroyOnLoad keeps this root, and every effect parented under it, across
        /// scene changes.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            this.effList = new Dictionary<int, EffectObjectBase>();
            sEffectTag = 0;
            //创建一个节点
            GameObject.DontDestroyOnLoad(this.gameObject);
            this.mThisTransform = this.transform;

            GameObject tDetachedHolder = new GameObject();
            tDetachedHolder.name = "#Detached";
            poolname = "#GameEffect";
        }
        /// <summary>
        /// Effects are stopped before the base singleton teardown, while Instance and effList can
        /// still be reached.
        /// </summary>
        protected override void OnDestroy()
        {
            this.StopAllEffect();

            base.OnDestroy();
        }
        /// <summary>
        /// Points the shared effect-object pool at this root, so pooled objects are parked under
        /// the same transform that active effects use.
        /// </summary>
        public void StartupApplication()
        {
            PoolSystem.TransformIntKeyPool tPool = ContainerObjectPoolManager.GetEffectObjectPool(); //获取pool对象
            tPool.TRPoolTransform = mThisTransform;
        }
        public void EnterGameState()
        {
        }
        public void LeaveGameState()
        {
        }
        public void QuitApplication()
        {

        }
        /// <summary>
        /// The alarm table is only constructed, while the effect table is also read in full with
        /// ReadAll.
        /// </summary>
        public void LoadConfigs()
        {
            this.LoadAlarmConfig();
            this.LoadEffectConfig();
        }

        public void LoadAlarmConfig()
        {
            this.alarmConfig = new RawDataIntDictionary<alarmconfig>("config/rawdata/alarmconfig",
                alarmconfig.MAXKEY, alarmconfig.SPLITTER, alarmconfig.CRC);
        }
        private void LoadEffectConfig()
        {
            this.effectInfoDict = new RawDataIntDictionary<EffectInfo>("config/rawdata/effectconfig",
                effectconfig.MAXKEY, effectconfig.SPLITTER, effectconfig.CRC);
            this.effectInfoDict.ReadAll();
        }
        /// <summary>
        /// 根据id来获取effect信息
        /// </summary>
        private bool GetEffectInfo(int id, out EffectInfo info)
        {
            // Returns false in three cases: there is no row for the id, the row has no asset
            // bundle name, or the bundle still has to be downloaded. info is assigned in every
            // case, so it may be non-null even when false is returned.
            info = this.effectInfoDict.Get(id, true);
            if (info == null) //1.没有特效传入
                return false;
            if (string.IsNullOrEmpty(info.assetbundleName)) //2.特效没有资源
                return false;
            // This check also starts the download. The first request for a missing bundle fails,
            // but a later request for the same id can succeed once the bundle is cached.
            if (CheckEffectIsNeedDowloadOnly(info))
                return false;

            return true;
        }

        /// <summary>
        /// Plays an object the caller already holds. That object must already be registered in
        /// effList (through CreateEffect or AllocEffectObject); otherwise OnSpawnAssetFinish cannot
        /// find its handle and sends the spawned asset straight back to the pool.
        /// </summary>
        public bool PlayEffect(EffectObjectBase effectObj, EffectInfo info, byte LODLevel,
            int layer, eParticleLifeEndEvent eventType = eParticleLifeEndEvent.eDestroy,
            EffectObjectBase.DestroyDelegate destroyCallback = null, bool isPoolable = true,
            AssetBundleBuilder.eABLoadPriority prioriy = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            return PlayEffect_Impl(effectObj, info, LODLevel,
                layer, eventType, destroyCallback, isPoolable,prioriy);
        }

        /// <summary>
        /// Sets up the object, then requests the asset, and returns true in every path. The layer
        /// must be set before spawning, because OnSpawnAssetFinish copies
        /// effectObj.gameObject.layer onto the spawned renderers.
        /// </summary>
        protected bool PlayEffect_Impl(EffectObjectBase effectObj, EffectInfo info, byte LODLevel, int layer,
            eParticleLifeEndEvent eventType, EffectObjectBase.DestroyDelegate destroyCallback, bool isPoolable,
         AssetBundleBuilder.eABLoadPriority prioriy)
        {
            effectObj.gameObject.layer = layer;
            effectObj.mEffectInfo = info;
            // worldPositionStays is false, so the local pose is kept rather than the world pose. A
            // world position set beforehand only survives if the object is already under this root
            // or the root sits at the origin.
            effectObj.transform.SetParent(this.mThisTransform, false);
            effectObj.particleLifeEndEventType = eventType;
            effectObj.destroyHandler = destroyCallback;

            // A lifetime of 0 is used for eDestroy. Every other end event takes the configured
            // info.lifetime.
            if (eventType == eParticleLifeEndEvent.eDestroy)
                effectObj.SetCurrentLifetime(0);
            else
                effectObj.SetCurrentLifetime(info.lifetime);

            // Only the handle goes into the callback arguments. This lets the callback tell
            // whether the effect was stopped and removed from effList while the asset was loading.
            AssetPoolLoader.SpawnGameObject(new object[] { effectObj.Handle }
                    , poolname, info.assetbundleName
                    , null, SyncLoad
                  , OnSpawnAssetFinish, null,prioriy
                  );
            return true;
        }

        /// <summary>
        /// 播放特效
        /// </summary>
        public EffectObject PlayEffect(int id, byte LODLevel, int layer = 0,
            eParticleLifeEndEvent eventType = eParticleLifeEndEvent.eDestroy,
            EffectObjectBase.DestroyDelegate destroyCallback = null, bool isPoolable = true,
           AssetBundleBuilder.eABLoadPriority prioriy = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            EffectObject effCtrl;
            // A null info means the config rejected the id, and no object or handle was allocated.
            EffectInfo info = AllocEffectObject(id, isPoolable, out effCtrl);
            if (info == null)
                return null;

            if (PlayEffect_Impl(effCtrl, info, LODLevel
               , layer, eventType, destroyCallback,isPoolable,prioriy))

                return effCtrl;
            else
                return null;
        }

        /// <summary>
        /// 播放特效
        /// </summary>
        public EffectObject PlayEffect(int id, byte LODLevel, Vector3 pos, int layer = 0,
            eParticleLifeEndEvent eventType = eParticleLifeEndEvent.eDestroy,
            EffectObjectBase.DestroyDelegate destroyCallback = null, bool isPoolable = true,
           AssetBundleBuilder.eABLoadPriority prioriy = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            EffectObject effCtrl;
            EffectInfo info = AllocEffectObject(id, isPoolable, out effCtrl);
            if (info == null)
                return null;
            // The position is applied before PlayEffect_Impl re-parents the object with
            // worldPositionStays set to false.
            effCtrl.transform.position = pos;
            if (PlayEffect_Impl(effCtrl, info, LODLevel
               , layer, eventType, destroyCallback,isPoolable,prioriy))

                return effCtrl;
            else
                return null;
        }

        /// <summary>
        /// 播放特效
        /// </summary>
        public EffectObject PlayEffect(int id, byte LODLevel, Vector3 pos, Quaternion rot, int layer = 0,
            eParticleLifeEndEvent eventType = eParticleLifeEndEvent.eDestroy,
            EffectObjectBase.DestroyDelegate destroyCallback = null, bool isPoolable = true,
            AssetBundleBuilder.eABLoadPriority prioriy = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            EffectObject effCtrl;
            EffectInfo info = AllocEffectObject(id, isPoolable, out effCtrl);
            if (info == null)
                return null;
            effCtrl.transform.position = pos;
            effCtrl.transform.rotation = rot;
            if (PlayEffect_Impl(effCtrl, info, LODLevel
               , layer, eventType, destroyCallback,isPoolable,prioriy))

                return effCtrl;
            else
                return null;
        }
        /// <summary>
        /// Uses a non-pooled object and loads the prefab directly through AssetLoader instead of
        /// spawning it from the effect pool. The result arrives in OnLoadAssetFinish rather than
        /// OnSpawnAssetFinish. The setup steps mirror PlayEffect_Impl, using rndlayer as the layer.
        /// </summary>
        public EffectObject ShowEffect(int id, byte LODLevel,
            int rndlayer, eParticleLifeEndEvent eventType = eParticleLifeEndEvent.eDestroy,
            EffectObjectBase.DestroyDelegate destroyCallback = null)
        {
            EffectObject effCtrl;
            EffectInfo info = AllocEffectObject(id, false, out effCtrl);
            if (info == null)
                return null;

            effCtrl.mEffectInfo = info;
            effCtrl.transform.SetParent(this.mThisTransform, false);

            effCtrl.particleLifeEndEventType = eventType;
            effCtrl.destroyHandler = destroyCallback;
            effCtrl.gameObject.layer = rndlayer;

            if (eventType == eParticleLifeEndEvent.eDestroy)
                effCtrl.SetCurrentLifetime(0);
            else
                effCtrl.SetCurrentLifetime(info.lifetime);

            //load，使用handle来主键
            int tAsyncTag = 1;
            AssetLoader.LoadAssetAsGameObject(new object[] { effCtrl.Handle },
                    info.assetbundleName, null, SyncLoad, tAsyncTag, this.OnLoadAssetFinish, null,
                    AssetBundleBuilder.eABLoadPriority.eMid);

            return effCtrl;
        }

        /// <summary>
        /// 警戒线
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public EffectAlarmRegion PlayAlarm(int id)
        {
            //special EffectInfo
            alarmconfig info = this.alarmConfig.Get(id, true);
            // Alarm ids come from the separate alarm table. The region is registered through
            // CreateEffect under a fresh handle, so it is stopped and found like any other effect.
            if (info != null)
            {
                EffectAlarmRegion effCtrl =
                    this.CreateEffect<EffectAlarmRegion>(id);
                effCtrl.transform.SetParent(this.mThisTransform, false);

                AssetPoolLoader.SpawnGameObject(new object[] { effCtrl.Handle }
                               , poolname, info.assetbundleName
                    , null, SyncLoad,
                  this.OnSpawnAssetFinish, null, AssetBundleBuilder.eABLoadPriority.eMid
                  );

                return effCtrl;
            }
            else
            {
                // When the id is missing, null is returned after logging, and no handle is
                // consumed.
                Debug.Log("Not exit id:" + id);
                return null;
            }
        }
        private void OnLoadAssetFinish(object[] args,
            GameObject prefab, IAssetRef assetRef)
        {
            // args[0] is the handle packed by ShowEffect. If the effect was removed in the
            // meantime, the loaded prefab is ignored and unloadFlag is left unchanged.
            int tHandle = (int)args[0];
            EffectObjectBase effObject = null;
            if (FindEffect(tHandle, out effObject))
            {
                // SetOwner 这种模式的特效就是链接的（副本的挟持等），不应主动销毁，因此需要unloadFlag
                assetRef.unloadFlag = false;
                effObject.LoadAssetFinish(tHandle, prefab);
            }
        }

        private void OnSpawnAssetFinish(object[] args, PooledAsset asset)
        {
            // There are three outcomes here: a live effect with an asset takes the asset, a live
            // effect with a null asset is destroyed, and an asset whose effect is gone is
            // despawned back into the pool.
            int tHandle = (int)args[0];
            EffectObjectBase effObject = null;
            if (GameEffectMgr.Instance.FindEffect(tHandle, out effObject))
            {
                if (asset != null)
                {
                    // Renderers take the layer the effect object was given before the spawn, for
                    // example the layer passed to PlayEffect.
                    asset.SetRendererLayer(effObject.gameObject.layer);
                    effObject.SpawnAssetFinish(tHandle, asset);
                }
                else
                {
                    effObject.DestroyEffect();
                }
            }
            else if (asset != null)
            {
                var tAssetTransform = asset.transform;
                PooledAsset assetTag = tAssetTransform.gameObject.GetComponent<PooledAsset>();
                assetTag.Despawn();
            }
        }

        /// <summary>
        /// An unknown handle does nothing, and holders are only told about handles that were still
        /// registered.
        /// </summary>
        public void StopEffect(int handle)
        {
            EffectObjectBase eff = null;
            if (GameEffectMgr.Instance.FindEffect(handle, out eff))
            {
                eff.DestroyEffect();
                //holder 修正表现
                foreach (GameEffectHolder geholder in this.mGameEffectHolders)
                {
                    geholder.StopEffect(handle);
                }
            }
        }
        /// <summary>
        /// Runs as a coroutine on this behaviour, so the delayed stop is dropped if the manager's
        /// object is deactivated or destroyed before the wait ends.
        /// </summary>
        IEnumerator _StopEffect(int handle, float delay)
        {
            yield return Yielders.GetWaitForSeconds(delay);
            this.StopEffect(handle);
        }
        public void StopEffect(int handle, float delay)
        {
            StartCoroutine(_StopEffect(handle, delay));
        }

        /// <summary>
        /// Only requests sleep on the effect and leaves its registration in place. An unknown
        /// handle is ignored.
        /// </summary>
        public void SleepEffect(int handle, bool DetachOnRemove = false)
        {
            EffectObjectBase eff = null;
            if (this.FindEffect(handle, out eff))
            {
                eff.RequestSleep(true);
            }
        }
        IEnumerator _SleepEffect(int handle, bool DetachOnRemove, float delay)
        {
            yield return Yielders.GetWaitForSeconds(delay);
            this.SleepEffect(handle, DetachOnRemove);
        }
        public void SleepEffect(int handle, bool DetachOnRemove, float delay)
        {
            StartCoroutine(_SleepEffect(handle, DetachOnRemove, delay));
        }

        /// <summary>
        /// Every lookup by handle goes through effList, which is the single record of which effects
        /// are still live.
        /// </summary>
        public bool FindEffect(int handle, out EffectObjectBase obj)
        {
            return this.effList.TryGetValue(handle, out obj);
        }
        /// <summary>
        /// The objects are copied into a list before any is destroyed, so DestroyEffect can change
        /// effList without breaking the enumeration.
        /// </summary>
        public void StopAllEffect()
        {
            //优化 播放一半最后删除
            List<EffectObjectBase> tLists = new List<EffectObjectBase>();
            foreach (KeyValuePair<int, EffectObjectBase> tPair in this.effList)
            {
                EffectObjectBase tEffect = tPair.Value;
                // Unity's bool conversion skips entries whose objects are already destroyed but
                // whose handles are still registered.
                if (tEffect)
                    tLists.Add(tEffect);
            }
            for (int i = 0; i < tLists.Count; ++i)
            {
                tLists[i].DestroyEffect();
            }
            foreach (GameEffectHolder geholder in this.mGameEffectHolders)
            {
                //holder 修正表现
                geholder.StopAllEffect();
            }
        }

        public void OnLeaveScene() { }

        /// <summary>
        /// Removes only the registration and does not destroy the object. An unknown handle is a
        /// no-op.
        /// </summary>
        public void ClearEffectHandle(int handle)
        {
            this.effList.Remove(handle);
        }

        #region 警戒线相关
        /// <summary>
        /// 生成扇形区域
        /// </summary>
        /// <param name="basePos">锚点</param>
        /// <param name="radius">半径</param>
        /// <param name="angle">最大角度</param>
        /// <param name="color">颜色 0黄 1红</param>
        /// <returns></returns>
        public EffectAlarmRegion CreateAlarmFan(Vector3 basePos, float radius, int angle, int color = 1)
        {
            // Encodes the angle and colour into an alarm id. For example, angle 90 with colour 1
            // gives 30000000 + 900 + 1 = 30000901.
            EffectAlarmRegion alarm = null;
            int id = 30000000 + angle * (int)10 + color;
            alarm = GameEffectMgr.Instance.PlayAlarm(id);
            // The X and Z scale equal the radius, so a radius of 3 scales the region to 3 on both
            // axes. The height stays at 1.
            var scale = radius / 1f;
            alarm.transform.localScale = new Vector3(scale, 1f, scale);
            // The region is lifted by AlarmYOffset (0.1) above the anchor's Y.
            alarm.transform.position = new Vector3(basePos.x, basePos.y + AlarmYOffset, basePos.z);
            return alarm;
        }

        /// <summary>
        /// 生成矩形区域
        /// </summary>
        /// <param name="basePos">基础位置</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="color">颜色 0黄 1红</param>
        /// <returns></returns>
        public EffectAlarmRegion CreateAlarmRect(Vector3 basePos, float width, float height, int color = 1)
        {
            EffectAlarmRegion alarm = null;
            // The rect id depends only on colour, for example 20000001 for colour 1. Width and
            // height are applied through scale instead.
            int id = 20000000 + (int)color;
            alarm = GameEffectMgr.Instance.PlayAlarm(id);
            // The Z scale is height divided by 3.5, so a height of 7 gives a Z scale of 2. The X
            // scale equals the width.
            alarm.transform.localScale = new Vector3(width / 1f, 1f, height / 3.5f);
            alarm.transform.position = new Vector3(basePos.x, basePos.y + AlarmYOffset, basePos.z);
            return alarm;
        }
        /// <summary>
        /// 生成圆形区域
        /// </summary>
        /// <param name="color">颜色 0黄 1红</param>
        /// <returns></returns>
        public EffectAlarmRegion CreateAlarmCircle(Vector3 basePos, float radius, int color = 1)
        {
            EffectAlarmRegion alarm = null;
            // The circle id also depends only on colour, for example 40000000 for colour 0.
            int id = 40000000 + (int)color;
            var scale = radius / 1f;
            alarm = GameEffectMgr.Instance.PlayAlarm(id);
            alarm.transform.localScale = new Vector3(scale, 1f, scale);
            alarm.transform.position = new Vector3(basePos.x, basePos.y + AlarmYOffset, basePos.z);
            return alarm;
        }
        #endregion
        /// <summary>
        /// Allocates the next handle and creates the object through EffectObjectBase.CreateEffect.
        /// The indexer assignment overwrites an existing entry instead of throwing.
        /// </summary>
        public T CreateEffect<T>(int id)
            where T : EffectObjectBase
        {
            int tHandle = sEffectTag = sEffectTag + 1;
            T tEffect = EffectObjectBase.CreateEffect<T>(tHandle, id);
            tEffect.transform.SetParent(this.mThisTransform, true);

            this.effList[tHandle] = tEffect;
            return tEffect;
        }
        /// <summary>
        /// Serves as the pool's factory delegate in AllocEffectObject_Impl. The id argument is not
        /// read.
        /// </summary>
        EffectObject NewEffectObject(int id)
        {
            GameObject tObj = new GameObject();
            tObj.transform.SetParent(this.mThisTransform, true);

            return tObj.AddComponent<EffectObject>();
        }

        #region  alloc

        /// <summary>
        /// 特效分配
        /// 1. 外界调用
        /// 2. 有些调用特效，有需求在加载完后处理等
        /// </summary>
        public EffectInfo AllocEffectObject(int effectID, bool isPoolable, out EffectObject obj)
        {
            EffectInfo info = null;
            // An object is allocated only after the config row passes GetEffectInfo, so rejected
            // ids consume no handle.
            if (GetEffectInfo(effectID, out info))
            {
                obj = AllocEffectObject_Impl(effectID, isPoolable);
                return info;
            }

            obj = null;
            return null;
        }

        protected EffectObject AllocEffectObject_Impl(int id = 0, bool isPoolable = true)
        {
            // A non-poolable object is always built fresh and marked with poolID -1. A poolable
            // one comes from the effect pool with key 0, and NewEffectObject builds it when the
            // pool is empty.
            int tHandle = sEffectTag = sEffectTag + 1;
            EffectObject cObj = null;
            TransformIntKeyPool tPool = ContainerObjectPoolManager.GetEffectObjectPool(); //获取pool对象
            if (!isPoolable)
            {
                cObj = this.NewEffectObject(id);
                cObj.poolID = -1;
            }
            else
            {
                cObj = tPool.Spawn<EffectObject>(0, NewEffectObject);
                // userID is cleared because FindEffectByGUID matches on it, so a recycled object
                // must not answer to its previous owner's GUID.
                cObj.userID = null;
            }
            cObj.Handle = tHandle;
            // Add throws if the handle is already present, unlike the indexer used in
            // CreateEffect.
            this.effList.Add(tHandle, cObj);
            return cObj;
        }

        /// <summary>
        /// 播放UI特效
        /// </summary>
        public EffectObject PlayUIEffect(int id, Transform paren,
            bool isWorldPosStays = true,
            eParticleLifeEndEvent eventType = eParticleLifeEndEvent.eDestroy,
            EffectObjectBase.DestroyDelegate destroyCallback = null, AssetBundleBuilder.eABLoadPriority prioriy = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            // UI effects are never pooled. They play at layer 0 with SceneDefault.EFFECT_MAX_LOD,
            // and are moved under the given parent only after PlayEffect_Impl has parented them to
            // the root.
            EffectObject effectCtrl;
            EffectInfo info = AllocEffectObject(id, false, out effectCtrl);
            if (info == null)
                return null;

            if (PlayEffect_Impl(effectCtrl, info, SceneDefault.EFFECT_MAX_LOD
                , 0, eventType, destroyCallback,false, prioriy))
            {
                effectCtrl.transform.SetParent(paren, isWorldPosStays);
                // Zeroing the local position after re-parenting centres the effect on the parent,
                // whatever isWorldPosStays was.
                effectCtrl.transform.localPosition = Vector3.zero;

                // The sort agent is added once, so replaying on an object that already has one
                // does not stack components.
                if (effectCtrl.GetComponent<SortOrderedRenderAgent>() == null)
                    effectCtrl.gameObject.AddComponent<SortOrderedRenderAgent>();
                return effectCtrl;
            }
            else
                return null;
        }

        /// <summary>
        /// 播放UI特效扩展下，就不用调用effObject.SetSortOrder
        /// </summary>
        public EffectObject PlayUIEffectEx(int id, Transform paren, string sortLayerID, int sortOrder,
           eParticleLifeEndEvent eventType = eParticleLifeEndEvent.eDestroy,
           EffectObjectBase.DestroyDelegate destroyCallback = null, AssetBundleBuilder.eABLoadPriority prioriy = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            EffectObject effectCtrl;
            EffectInfo info = AllocEffectObject(id, false, out effectCtrl);
            if (info == null)
                return null;
            // The sort order is applied before the asset spawns, so the spawned effect starts with
            // it.
            effectCtrl.SetSortOrder(sortLayerID, sortOrder);
            if (PlayEffect_Impl(effectCtrl, info, SceneDefault.EFFECT_MAX_LOD
                , 0, eventType, destroyCallback, false,prioriy))
            {
                effectCtrl.transform.SetParent(paren, true);
                effectCtrl.transform.localPosition = Vector3.zero;
                return effectCtrl;
            }
            return null;
        }

        void OnSpawnUIEffectFinish(object[] args, PooledAsset asset)
        {
            //spawn的工程中，立即调整order
            //必须在OnSpawnAssetFinish内调用，确保DestroyEffect调用后此调用才OK
            OnSpawnAssetFinish(args, asset);
            SortOrderedRenderAgent.ReorderAll();
        }
        #endregion

        public void Detaching(Transform tr)
        {
            // worldPositionStays is true, so the transform keeps its world pose when it moves
            // under the manager root.
            tr.SetParent(this.mThisTransform, true);
        }

        //未考虑断线
        //预加载指定特效
        //返回资源名
        public string Preload(int effectID)
        {
            // Returns the bundle name, or null when there is no row or the bundle first needs
            // downloading. The download check also starts that download.
            EffectInfo info = this.effectInfoDict.Get(effectID, true);
            if (info != null)
            {
                if (CheckEffectIsNeedDowloadOnly(info))
                    return null;
                AssetPoolLoader.Preload(this.poolname, info.assetbundleName, null);
                return info.assetbundleName;
            }
            return null;
        }

        //设置缓存状态
        public void SetCache(int effectID, bool markCache)
        {
            // Ids with no row are ignored. Otherwise the pool's cache mark for the effect's bundle
            // is set to markCache.
            EffectInfo info = this.effectInfoDict.Get(effectID, true);
            if (info != null)
            {
                AssetPoolLoader.SetCache(this.poolname, info.assetbundleName, null, markCache);
            }
        }

        public void AddGameEffectHolder(GameEffectHolder holder)
        {
            // Holders in this set are notified by StopEffect and StopAllEffect. Adding the same
            // holder twice has no effect.
            this.mGameEffectHolders.Add(holder);
        }
        public void RemoveGameEffectHolder(GameEffectHolder holder)
        {
            this.mGameEffectHolders.Remove(holder);
        }
        public void ApplyLocalTransform(int id, Transform trans)
        {
            // Reads indexes 0 to 2 of each array, so a non-null array must hold three values. The
            // rotation values are Euler angles in degrees.
            EffectInfo tInfo = GameEffectMgr.Instance.EffectInfoDict.Get(id, true);
            if (tInfo.localPosition != null)
                trans.localPosition = new Vector3(tInfo.localPosition[0], tInfo.localPosition[1], tInfo.localPosition[2]);
            if (tInfo.localRotation != null)
                trans.localRotation = Quaternion.Euler(new Vector3(tInfo.localRotation[0], tInfo.localRotation[1], tInfo.localRotation[2]));
        }
        /// <summary>
        /// A single static builder is reused, and its content is reset on each call by setting
        /// Length to 0.
        /// </summary>
        static StringBuilder sb = new StringBuilder();
        public static string MarkGUID(Creature cc, string guid, int index)
        {
            sb.Length = 0;
            // The lookup id, guid and index are joined with no separator. For example, 12, "ab"
            // and 3 give "12ab3".
            sb.Append(cc.objectLookupID);
            sb.Append(guid);
            sb.Append(index);
            return sb.ToString();
        }
        public bool FindEffectByGUID(Creature cc, string guid, int index,
            out EffectObjectBase obj)
        {
            return FindEffectByGUID(MarkGUID(cc, guid, index), out obj);
        }
        protected bool FindEffectByGUID(string userID, out EffectObjectBase obj)
        {
            // Scans every registered effect and returns the first match in enumeration order.
            // userID is compared with string ==, which is an ordinal comparison.
            foreach (KeyValuePair<int, EffectObjectBase> tKeyVal in this.effList)
            {
                if (tKeyVal.Value.userID == userID)
                {
                    obj = tKeyVal.Value;
                    return true;
                }
            }
            obj = null;
            return false;
        }

        public void InitConfig()
        {
            //这个是为了解决不用GameEffect时，也打出了黄色文字的问题，不能删除此处
            if (effectInfoDict != null)
            {
                effectInfoDict.Get(0, false);
            }
            if (alarmConfig != null)
            {
                alarmConfig.Get(0, false);
            }
        }

        public void DestroyDetachingEffect() { }

        protected bool CheckEffectIsNeedDowloadOnly(EffectInfo config)
        {
            // Rows flagged playWhenDownloaded skip the bundle lookup entirely and are never
            // reported as needing download.
            if (config.playWhenDownloaded)
                return false;
            AssetBundleInfo path = null;
            bool needDownload = false;
            string tURL = AssetBundleBuilder.AssetBundleCacheManager.Instance.SearchAssetbundleURL(config.assetbundleName, out needDownload, out path);
            if (needDownload)
            {
                WWWLoader.Instance.StartDownload(path, 5, true, null);//让技能、特效等具有最高加载优先级
            }
            // true tells GetEffectInfo and Preload to give up for now, while the download started
            // above continues.
            return needDownload;
        }

        //添加特效到遮罩表
        public void AddEffectToMask(string mask, int handle)
        {
            // Empty masks are ignored. The same handle can be added more than once, and handles
            // stay listed after their effects end.
            if (string.IsNullOrEmpty(mask))
                return;
            CheckIsContain(mask);
            effectMaskDic[mask].Add(handle);
        }

        //根据遮罩表删除特效，对策划
        public void RemoveEffectByMask(string mask)
        {
            // Only forgets the group and does not stop any of its effects. An unknown mask is
            // ignored.
            if (string.IsNullOrEmpty(mask))
                return;
            if (effectMaskDic.ContainsKey(mask))
            {
                effectMaskDic[mask] = null;
                effectMaskDic.Remove(mask);
            }
        }

        /// <summary>
        /// Stops every handle in the group and then drops the group. StopEffect ignores handles
        /// that have already ended, so stale entries cause no harm.
        /// </summary>
        public void StoryEffectByMask(string mask)
        {
            if (string.IsNullOrEmpty(mask))
                return;
            if (effectMaskDic.ContainsKey(mask))
            {
                List<int> handleList = effectMaskDic[mask];
                if (handleList != null)
                {
                    for (int i = 0; i < handleList.Count; i++)
                    {
                        StopEffect(handleList[i]);
                    }
                }
                RemoveEffectByMask(mask);
            }
        }

        void CheckIsContain(string mask)
        {
            // Creates the list on first use, so AddEffectToMask can append without checking for a
            // missing key.
            if (!effectMaskDic.ContainsKey(mask))
            {
                effectMaskDic[mask] = new List<int>();
            }
        }

        public static int DefaultEffectLODLevel = 0;
    }
}
