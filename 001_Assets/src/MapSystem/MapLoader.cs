/*
 * Loads a game map in ordered coroutine steps. DoLoadScene reads the map config from an asset
 * bundle and loads the Unity scene it names additively. DOActiveSceneLoaded then builds the
 * navigation grid and reads area-region and scene data into SceneModel. It spawns map, effect and
 * sound objects under a new SceneRoot, registers triggers and obstacles with MapManager, waits for
 * pending object loads and releases unused assets. Each step reports progress to the LoadScene
 * given to DoLoadScene by indexing LoadProgress.stateList, and object loads share
 * mSceneObjectLoadCount, which the wait step polls against a timeout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using ConfigData;
using GameState;
using Framework;
using AStarPathFinder;
using SceneEditor;
using AreaTriggers;
using Loaders;
using UnityCommon;
using PoolSystem;

namespace SceneMap
{
    public class MapLoader : SharedSingletonBehaviour<MapLoader>
    {
        /// <summary>
        /// Asset names looked up inside the bundles opened by ParserConfig; the trigger name is the
        /// prefab InitClientTrigger asks for inside the client trigger bundle.
        /// </summary>
        private const string config_asset_name = "config";
        private const string scene_data_asset_name = "scene_data";
        private const string client_areaTrigger_name = "SEAreaTriggerRoot";
        private const string arearegion_data_asset_name = "arearegion_data";

        /// <summary>
        /// Gates most of the per-step info logs in DOActiveSceneLoaded and WaitForGC; the selective
        /// obstacle log is written regardless.
        /// </summary>
        public static bool EnableLog = false;

        private string _configFile;

        /// <summary>
        /// Receives every progress update and the final LoadFinish; it is assigned only in
        /// DoLoadScene, so UpdateLoadProgress and InitSceneDataExternal rely on DoLoadScene having
        /// run at least once.
        /// </summary>
        private LoadScene _loadScene;

        /// <summary>
        /// Cleared at the start of each DoLoadScene and set only by OnMapConfigLoaded, so it stays
        /// null when the config could not be read.
        /// </summary>
        [Inspect]
        private MapConfig _mapConfig;

        [Inspect]
        private SceneModel sceneModel { get { return SceneModel.Instance(); } }

        //Loading Progress
        private LoadProgress _loadProgress;

        /// <summary>
        /// Seconds, compared against realtimeSinceStartup minus mSceneLoadTimestamp, which is
        /// stamped at the start of DOActiveSceneLoaded; the budget therefore covers every step
        /// before the wait too, e.g. if grid, data and spawning take 1.2 s the wait ends at once
        /// with the default 1.0.
        /// </summary>
        public float mSceneLoadTimeout = 1.0f;

        //实体地图、导航结点
        private Transform _effectRoot;
        /// <summary>
        /// Created fresh by each DoLoadScene; MapRoot, EffectRoot and Audio3DRoot are parented
        /// under it.
        /// </summary>
        private Transform _sceneRoot;

        //场景声音
        private Transform _soundRoot;

        //光照贴图
        private LightmapData[] lightMap;


        /// <summary>
        /// Callback ParserConfig hands the loaded TextAsset to; it receives null when the bundle
        /// request cannot be created.
        /// </summary>
        public delegate void OnConfigLoaded(TextAsset asset);

        #region 加载锁
        private bool m_IsLoadingMap = false;
        //防止加载关卡时卡顿，暂时不播放场景震动
        public bool IsLoadingMap { get { return m_IsLoadingMap; } }
        /// <summary>
        /// Equal values return early, so repeated marks are no-ops.
        /// </summary>
        private void MarkLoadingMap(bool flag)
        {
            if (m_IsLoadingMap == flag) return;
            m_IsLoadingMap = flag;  
        }
        #endregion

        #region 场景数据 参考:LoginScene BackUpFile
        /// <summary>
        /// Count of LoadSceneObject requests whose callback has not yet run: incremented per
        /// request, decremented in OnLoadSceneObjectLoaded, reset to 0 at the start of
        /// DOActiveSceneLoaded; e.g. three requests and two callbacks leave 1, which keeps the wait
        /// step polling.
        /// </summary>
        public int mSceneObjectLoadCount = 0;
        public float mSceneLoadTimestamp = 0;
        #endregion FileLog

        /// <summary>
        /// Null until a map config has been parsed.
        /// </summary>
        public string SceneName
        {
            get
            {
                if (_mapConfig == null) return null;
                return _mapConfig.name;
            }
        }

        //关卡Log
        public bool logMap = false;

        /// <summary>
        /// Reads the map.log flag before base.Awake, then creates the progress table; indices 0 to
        /// 7 are passed to UpdateLoadProgress, so its stateList needs at least eight entries.
        /// </summary>
        protected override void Awake()
        {
            // 从json数据中读取
            logMap = AppDataModel.AppConfig_GetBool("map.log", false);

            base.Awake();

            _loadProgress = new LoadProgress();
        }

        /// <summary>
        /// Reports the entry's precent as a value out of 100 together with its info text.
        /// </summary>
        public void UpdateLoadProgress(int iState)
        {
            LoadItemInfo item = _loadProgress.stateList[iState];
            _loadScene.UpdateLoadInfo(item.precent,100, item.info);
        }

        //开始加载场景
        public IEnumerator DoLoadScene(string configFile, LoadScene loadScene)
        {
            // Entry point of a map load: raise the loading lock, read the config, load the scene
            // additively, then run the setup chain in DOActiveSceneLoaded.
            MarkLoadingMap(true);

            // Reset to false only at the end of DOActiveSceneLoaded.
            AssetBundleBuilder.AssetBundleWWWLoader.Instance.IsLoadingLevel(true);

            _configFile = configFile;
            _loadScene = loadScene;

            GameObject obj = new GameObject("SceneRoot");
            _sceneRoot = obj.transform;

            UpdateLoadProgress(0);
            // Cleared so a failed parse is detected below instead of reusing the previous map's
            // config.
            _mapConfig = null;

            // ParserConfig waits for the bundle and passes the config asset to OnMapConfigLoaded,
            // which fills _mapConfig.
            yield return StartCoroutine(ParserConfig(_configFile, config_asset_name, OnMapConfigLoaded));

            // 读取配置文件
            if (_mapConfig == null)
            {
                // Failure path: report to the LoadScene and drop the loading lock, leaving the
                // bundle loader's loading flag as set above.
                Debug.LogError("解析配置文件出错:" + _configFile);
                _loadScene.LoadFinish(false, "解析配置文件出错:" + _configFile);
                MarkLoadingMap(false);
                yield break;
            }

            // 加载场景
            yield return SceneLoader.Instance.DOLoadScene(_mapConfig.assetBundleName, _mapConfig.name, true, LoadSceneMode.Additive, null);

            // Runs after the additive scene load because the setup reads objects from that scene,
            // such as the one tagged MapResInfoNode.
            yield return DOActiveSceneLoaded();
        }

        /// <summary>
        /// Finds the object tagged MapResInfoNode and registers its MapResInfo with MapManager
        /// before returning it; logs an error and returns null when the tag or the component is
        /// absent.
        /// </summary>
        private MapResInfo GetMapResInfoNode()
        {
            GameObject resInfoNode = GameObject.FindGameObjectWithTag("MapResInfoNode");
            if (resInfoNode != null)
            {
                MapResInfo mapResInfo = resInfoNode.GetComponent<MapResInfo>();
                if (mapResInfo != null)
                {
                    MapManager.Instance.SetMapResInfo(mapResInfo);
                    return mapResInfo;
                }
                else
                {
                    Debug.LogErrorFormat("Not exit MapResInfo Component!!");
                    return null;
                }
            }
            else
            {
                Debug.LogErrorFormat("Not exit MapResInfoNode!");
                return null;
            }
        }


        /// <summary>
        /// A null asset leaves _mapConfig null, which DoLoadScene treats as a parse failure;
        /// otherwise the bytes are wrapped in a RawFile and deserialized into a new MapConfig.
        /// </summary>
        public void OnMapConfigLoaded(TextAsset dataAsset)
        {
            if (dataAsset == null)
                return;

            _mapConfig = new MapConfig();

            RawFile configFile = new RawFile();
            configFile.ReadFromBytes(dataAsset.bytes);
            _mapConfig.Read(configFile);
        }


        /// <summary>
        /// Opens the bundle at important priority, waits for it, loads the named TextAsset and
        /// passes it to the callback. A request that cannot be created yields a null callback; a
        /// missing asset only logs and ends without calling the callback at all.
        /// </summary>
        protected IEnumerator ParserConfig(string abname, string assetname, OnConfigLoaded finishcallback)
        {
            bool needDownload = false;
            var request = AssetBundleBuilder.AssetBundleCacheManager.LoadAssetBundleAsync(abname, AssetBundleBuilder.eABLoadPriority.eImportant, out needDownload);
            if (request == null)
            {
                finishcallback(null);
                yield break;
            }
            yield return StartCoroutine(request);

            var holder = request.MainAssetBundle;
            TextAsset assetData = holder.LoadAsset<TextAsset>(assetname);
            if (assetData == null)
            {
                Debug.LogErrorFormat("Failed load asset {0} from the {1} ", abname, assetname);
                yield break;
            }

            finishcallback(assetData);
            // Called after the callback, once the data has been consumed.
            request.AutoRelease();
        }

        /// <summary>
        /// Grid bytes are looked up by map name, so _mapConfig must already be set.
        /// </summary>
        protected void InitNavData()
        {
            byte[] gridData = UnityCommon.Singleton<SceneGridConfig>.Instance().GetGridData(_mapConfig.name);
            InitGrid(gridData);
        }

        /// <summary>
        /// Builds the A* grid from the bytes, limits navigation checks to the NavMeshLayer layer
        /// and resets the map event effect configuration list.
        /// </summary>
        protected void InitGrid(byte[] navData)
        {
            GridMap.Instance.initAStar(navData);
            GridMap.Instance.SetNavLayerMask((LayerMask)LayerMask.GetMask("NavMeshLayer"));

            //初始化列表
            MapEventInterface.Instance.ResetAllEffectConfig();
        }

        /// <summary>
        /// Clears unloadFlag on the asset reference, then instantiates and registers the trigger
        /// prefab.
        /// </summary>
        protected void OnInitClientTrigger(object[] args, GameObject prefab, IAssetRef assetRef)
        {
            assetRef.unloadFlag = false;
            InitClientFubenTriggerObj(prefab);
        }

        /// <summary>
        /// Resets the area trigger manager on every call so triggers from a previous scene are
        /// dropped. It then requests the trigger prefab named in SceneData and ends without waiting
        /// for it, so the trigger can arrive after later steps.
        /// </summary>
        protected IEnumerator InitClientTrigger()
        {
            AreaTriggerManager areaTiggerManager = MapManager.Instance.GetAreaTriggerManager();

            if (areaTiggerManager != null)
            {
                //使用时初始化
                areaTiggerManager.ClearTrigger();
                areaTiggerManager.Init();
            }

            var sceneModel = UnityCommon.Singleton<SceneModel>.Instance();
            // With no bundle name the scene has no client triggers, but the manager has still been
            // reset above.
            if (string.IsNullOrEmpty(sceneModel.SceneData.clientTriggerAssetbundleName))
                yield break;

            string abName = sceneModel.SceneData.clientTriggerAssetbundleName;
            AssetLoader.LoadAssetAsGameObject(null, abName, client_areaTrigger_name, true, 0, OnInitClientTrigger, null, AssetBundleBuilder.eABLoadPriority.eMid);
        }

        /// <summary>
        /// Instantiates without a parent and hands the copy to the area trigger manager; skipped if
        /// either the manager or the prefab is null.
        /// </summary>
        protected void InitClientFubenTriggerObj(GameObject prefab)
        {
            AreaTriggerManager areaTiggerManager = MapManager.Instance.GetAreaTriggerManager();
            if (areaTiggerManager != null && prefab != null)
            {
                GameObject obj = GameObject.Instantiate(prefab) as GameObject;
                areaTiggerManager.AddTrigger(obj);
            }
        }

        /// <summary>
        /// The bundle name comes from the static LoadScene.sceneID, so that id must be set before
        /// this runs.
        /// </summary>
        protected IEnumerator InitSceneData()
        {
            string sceneDataFileName = SceneModel.Instance().GetSceneDataName(LoadScene.sceneID);
            yield return StartCoroutine(ParserConfig(sceneDataFileName, scene_data_asset_name, OnSceneDataLoaded));
        }

        /// <summary>
        /// Stores the parsed data in SceneModel; every later step reads it back through
        /// SceneModel.Instance().SceneData.
        /// </summary>
        public void OnSceneDataLoaded(TextAsset dataAsset)
        {
            SESceneData sceneData = SESceneData.LoadFromBytes(dataAsset);

            // 设置场景数据
            SceneModel.Instance().OnSceneDataLoad(sceneData);
        }

        protected IEnumerator InitAreaRegionData()
        {
            string areaRegionDataFileName = SceneModel.Instance().GetAreaRegionDataName(LoadScene.sceneID);
            yield return StartCoroutine(ParserConfig(areaRegionDataFileName, arearegion_data_asset_name, OnAreaRegionDataLoaded));
        }

        /// <summary>
        /// A null asset skips the update, and InitSETriggerRect then falls back to building regions
        /// from the grid when AreaRegionData is null.
        /// </summary>
        public void OnAreaRegionDataLoaded(TextAsset dataAsset)
        {
            if (dataAsset == null)
                return;

            SEAreaRegionData areaRegionData = SEAreaRegionData.LoadFromBytes(dataAsset);

            // 设置场景数据
            SceneModel.Instance().OnAreaRegionDataLoad(areaRegionData);
        }

        /// <summary>
        /// Sorts scene rects by tag: 1 becomes an obstacle, 2 an event trigger, 5 an attribute
        /// area, and any other tag is ignored; only obstacle and event rects are initialized. E.g.
        /// tags {1, 5, 3} give one obstacle, one attribute area and nothing for 3. Area regions
        /// come from loaded data when present, else from the grid size and the attribute areas.
        /// </summary>
        protected void InitSETriggerRect()
        {
            SESceneData sceneData = SceneModel.Instance().SceneData;

            ObstacleTrigger obstacleTrigger = new ObstacleTrigger();
            EventTrigger eventTrigger = new EventTrigger();
            AttributeArea attributeArea = new AttributeArea();

            int obstacleTag = 1;
            int attributeAreaTag = 5;
            int eventTag = 2;


            Dictionary<int, SETriggerRectData> triggetRects = new Dictionary<int, SETriggerRectData>();
            foreach (var pair in sceneData.triggetRects)
            {
                //按照格子标记逐个区分类型
                SETriggerRectData data = pair.Value;
                if (data.tag == obstacleTag)
                {
                    obstacleTrigger.Add(data);
                    data.Initialize();
                }
                else if (data.tag == attributeAreaTag)
                {
                    attributeArea.Add(data);
                }
                else if (data.tag == eventTag)
                {
                    eventTrigger.Add(data);
                    data.Initialize();
                }
            }

            //读取静态区域等级配置
            SEAreaRegionData areaRegionData = SceneModel.Instance().AreaRegionData;
            // The fallback reads GridMap width and height, so InitGrid must have run first.
            if (areaRegionData != null)
            {
                SceneModel_M3.Instance().InitAreaRegion(areaRegionData);
            }
            else
            {
                SceneModel_M3.Instance().InitAreaRegion(GridMap.Instance.GridMapWidth, GridMap.Instance.GridMapHeight, attributeArea);
            }

            //动态区域等级配置
            if (PlayerAvatarControl.HasPlayer)
            {
                // An existing player re-evaluates its region against the new configuration.
                PlayerAvatarControl.PlayerAvatar.DirtyRegionDate();
            }

            MapManager.Instance.SetObstacle(obstacleTrigger);
            MapManager.Instance.SetEventTrigger(eventTrigger);
        }

        /// <summary>
        /// Objects with activeBoundRadius of zero or less are loaded now if they name a bundle; the
        /// rest are parented under MapRoot and handed to MapManager as layer 0 for later display.
        /// E.g. radius 0 with a bundle name loads at once, while radius 12 goes to the deferred
        /// list.
        /// </summary>
        protected IEnumerator InstanceMapObj()
        {
            var sceneRootGo = new GameObject();
            sceneRootGo.transform.SetParent(_sceneRoot, false);
            sceneRootGo.name = "MapRoot";
            Transform pT = sceneRootGo.transform;

            List<SceneObjConfig> objList = null;
            objList = SceneModel.Instance().SceneData.SceneChunkList;
            if (objList != null)
            {
                List<SceneObjConfig> lodObjList = new List<SceneObjConfig>();
                for (int i = 0; i < objList.Count; i++)
                {
                    SceneObjConfig configObj = objList[i];
                    if (configObj.activeBoundRadius <= 0)
                    {
                        if (!System.String.IsNullOrEmpty(configObj.assetBundleName))
                        {
                            LoadSceneObject(configObj, pT as Transform, typeof(GameObject));
                        }
                    }
                    else
                    {
                        // 设置父结点，等触发器响应后再显示出来
                        configObj.SetParent(pT);
                        lodObjList.Add(configObj);
                    }
                }

                // Add to the map loader manager
                MapManager.Instance.AddSceneObjectLayer(0, pT, lodObjList, objList);
            }

            // Gives one frame back before the next step.
            yield return null;
        }

        /// <summary>
        /// Same split as InstanceMapObj for layer 1, except immediate effects are skipped when
        /// isTriggerReferenced is set; the root is kept in _effectRoot.
        /// </summary>
        protected IEnumerator InstanceEffectObj()
        {
            var effectRootGo = new GameObject();
            effectRootGo.transform.SetParent(_sceneRoot, false);
            effectRootGo.name = "EffectRoot";
            _effectRoot = effectRootGo.transform;
            Transform pT = effectRootGo.transform;

            List<SceneObjConfig> effectObjectList = null;
            effectObjectList = SceneModel.Instance().SceneData.SceneEffectList;
            if (effectObjectList != null)
            {
                List<SceneObjConfig> lodObjList = new List<SceneObjConfig>();
                for (int i = 0; i < effectObjectList.Count; i++)
                {
                    SceneObjConfig configObj = effectObjectList[i];
                    if (configObj.activeBoundRadius <= 0)
                    {
                        // 非锁定特效
                        if (configObj.isTriggerReferenced == false)
                        {
                            LoadSceneObject(configObj, pT as Transform, typeof(GameObject));
                        }
                    }
                    else
                    {
                        configObj.SetParent(pT);
                        lodObjList.Add(configObj);
                    }
                }

                // Add to the map loader manager
                MapManager.Instance.AddSceneObjectLayer(1, pT, lodObjList, effectObjectList);
            }

            yield return null;
        }

        /// <summary>
        /// Layer 2 under Audio3DRoot. It runs after WaitForSceneObjectLoadFinish, so its loads
        /// raise mSceneObjectLoadCount but are not waited for.
        /// </summary>
        protected IEnumerator InstanceSoundObj()
        {
            var effectRootGo = new GameObject();
            effectRootGo.transform.SetParent(_sceneRoot, false);
            effectRootGo.name = "Audio3DRoot";
            _soundRoot = effectRootGo.transform;
            Transform pT = effectRootGo.transform;


            List<SceneObjConfig> objList = null;
            objList = SceneModel.Instance().SceneData.SceneAudioList;
            if (objList != null)
            {
                List<SceneObjConfig> lodObjList = new List<SceneObjConfig>();
                for (int i = 0; i < objList.Count; i++)
                {
                    SceneObjConfig configObj = objList[i];
                    if (configObj.activeBoundRadius <= 0)
                    {
                        // 非锁定音效对象
                        if (configObj.isTriggerReferenced == false)
                        {
                            LoadSceneObject(configObj, pT as Transform, typeof(GameObject));
                        }
                    }
                    else
                    {
                        // 设置父结点，等触发器响应后再显示出来
                        configObj.SetParent(pT);
                        lodObjList.Add(configObj);
                    }
                }

                // Add to the map loader manager
                MapManager.Instance.AddSceneObjectLayer(2, pT, lodObjList, objList);
            }

            yield return null;
        }


        /// <summary>
        /// Unpacks args in the order LoadSceneObject builds them: config first, then parent.
        /// </summary>
        protected void OnLoadSceneObjectLoaded(object[] args, GameObject prefab, IAssetRef assetRef)
        {
            --mSceneObjectLoadCount;
            SceneObjConfig configObj = args[0] as SceneObjConfig;
            Transform parent = args[1] as Transform;
            InitGameObject(prefab, assetRef, parent, configObj);
        }

        /// <summary>
        /// Counts the request before issuing it so the wait step sees it as pending until its
        /// callback runs.
        /// </summary>
        protected void LoadSceneObject(SceneObjConfig configObj, Transform parent, System.Type type)
        {
            ++mSceneObjectLoadCount;
            AssetLoader.LoadAssetAsGameObject(new object[] { configObj, parent }, configObj.assetBundleName, null, true, 0, OnLoadSceneObjectLoaded, null, AssetBundleBuilder.eABLoadPriority.eHigh);
        }

        /// <summary>
        /// Clones the prefab at the configured position and rotation under the parent and ensures
        /// an SERuntimeLoadObject holding the asset reference. It applies the config's name and
        /// scale, then sets lightmap index and scale offset on each child renderer whose name
        /// appears in lightMapping; unmatched renderers keep their own values.
        /// </summary>
        public static GameObject InitGameObject(GameObject prefab, IAssetRef assetRef, Transform parent, SceneObjConfig configObj)
        {
            GameObject obj = null;
            if (assetRef != null)
            {
                obj = CloneUtility.CloneGameObject(prefab, configObj.position, configObj.rotation, parent);
            }
            else
            {
                obj = CloneUtility.CloneGameObject(prefab, configObj.position, configObj.rotation, parent);
            }

            SERuntimeLoadObject rto = obj.GetComponent<SERuntimeLoadObject>();
            if (rto == null)
            {
                rto = obj.AddComponent<SERuntimeLoadObject>();
            }

            rto.assetRef = assetRef;

            obj.name = configObj.name;
            obj.transform.localScale = configObj.scale;

            //优先级 : 采光纹理 > 光照贴图
            if (configObj.lightMapping != null)
            {
                Renderer[] Renderers = obj.GetComponentsInChildren<Renderer>();
                foreach (var rdr in Renderers)
                {
                    string key = rdr.name;
                    //查找是否有配置光照贴图
                    if (configObj.lightMapping.ContainsKey(key))
                    {
                        LightMapConfig lm = configObj.lightMapping[key];
                        int index = lm.lightmapIndex;
                        rdr.lightmapIndex = index;
                        rdr.lightmapScaleOffset = lm.lightmapScaleOffset;
                    }
                }
            }
            return obj;
        }

        /// <summary>
        /// Linear search by name returning the first match, or null; requires SceneData to be
        /// loaded.
        /// </summary>
        public SceneObjConfig GetEffectConfig(string name)
        {
            List<SceneObjConfig> objList = SceneModel.Instance().SceneData.SceneEffectList;
            for (int i = 0; i < objList.Count; ++i)
            {
                SceneObjConfig configObj = objList[i];
                if (configObj.name == name) return configObj;
            }
            return null;
        }

        /// <summary>
        /// Reloads only data for the current sceneID: clears despawned pool objects, then re-reads
        /// region and scene data, triggers and selective obstacles before reporting success. The
        /// grid and scene objects are not rebuilt.
        /// </summary>
        public IEnumerator InitSceneDataExternal()
        {
            PoolManager.ClearDespawned();

            yield return InitAreaRegionData();
            yield return InitSceneData();

            yield return InitClientTrigger();

            yield return InitSelectiveObstacle();

            _loadScene.LoadFinish(true, scene_data_asset_name);
        }

        /// <summary>
        /// The static id is set first because InitAreaRegionData and InitSceneData read it; the
        /// coroutine is started and not awaited.
        /// </summary>
        public void LoadSceneData(int id)
        {
            LoadScene.sceneID = id;

            MapManager.Instance.PrepareForLoading(false);

            StartCoroutine(InitSceneDataExternal());
        }

        /// <summary>
        /// Setup chain after the scene is in. The grid comes before InitSETriggerRect, whose
        /// fallback reads grid size. Region and scene data come before object spawning, which reads
        /// the SceneData lists. Pending loads are waited on before the final release and
        /// LoadFinish.
        /// </summary>
        IEnumerator DOActiveSceneLoaded()
        {
            MapResInfo resinfo = null;

            // Reset here so the count and timeout apply only to this load.
            mSceneObjectLoadCount = 0;
            mSceneLoadTimestamp = Time.realtimeSinceStartup;

            // 加载并初始化GridMap
            InitNavData();

            {
                if (EnableLog)
                    GameLogger.LogInfo(string.Format("[MapLoader] InstanceScene file {0}", _mapConfig.assetBundleName));
            }

            UpdateLoadProgress(1);

            resinfo = GetMapResInfoNode();
            //以前子地图没加载的话，这里会主动加载一遍，会导致OnSceneObjectLoaded不会被调用(Caution)，mSceneObjectLoadCount为0，导致WaitForSceneObjectLoadFinish不等待loading..
            //修改为子地图没加载的时候，主动加载一次，并等待加载结束
            if (!resinfo.IsDone)
                yield return resinfo.LoadChildMap();

            {
                if (EnableLog)
                    GameLogger.LogInfo(string.Format("[MapLoader] InitNavData file {0}", _mapConfig.navConfig));
            }

            UpdateLoadProgress(2);

            {
                if (EnableLog)
                    GameLogger.LogInfo("[MapLoader] InitSceneData file");
            }
            UpdateLoadProgress(3);

            // Both data sets must be in SceneModel before InitSETriggerRect reads them.
            yield return StartCoroutine(InitAreaRegionData());
            yield return StartCoroutine(InitSceneData());

            {
                if (EnableLog)
                    GameLogger.LogInfo("[MapLoader] InstanceMapObj file");
            }
            UpdateLoadProgress(4);

            // 创建3D大地图显示节点
            yield return StartCoroutine(InstanceMapObj());

            {
                if (EnableLog)
                    GameLogger.LogInfo("[MapLoader] InstanceEffectObj file");
            }
            UpdateLoadProgress(5);

            // 创建特效对象
            yield return StartCoroutine(InstanceEffectObj());

            {
                if (EnableLog)
                    GameLogger.LogInfo("[MapLoader] InitClientTrigger");
            }

            //格子设置障碍优先级最高
            InitSETriggerRect();

            //客户端triggers
            yield return StartCoroutine(InitClientTrigger());

            {
                //初始化客户端可交互障碍
                GameLogger.LogInfo("[MapLoader] InitSelectiveObstacle");

                // Only issues the obstacle prefab request; the prefab may be added after this step
                // finishes.
                yield return StartCoroutine(InitSelectiveObstacle());
            }

            {
                if (EnableLog)
                    GameLogger.LogInfo("[MapLoader] WaitForSceneObjectLoadFinish");
            }

            // Holds the load until counted object loads finish or the timeout passes.
            yield return StartCoroutine(WaitForSceneObjectLoadFinish());


            UpdateLoadProgress(6);

            {
                if (EnableLog)
                    GameLogger.LogInfo("[MapLoader] InstanceSoundObj file");
            }
            UpdateLoadProgress(7);
            // 创建音效物件对象
            yield return StartCoroutine(InstanceSoundObj());


            // 释放未使用的资源
            yield return StartCoroutine(WaitForGC());

            {
                // The last stateList entry supplies the text sent with the final LoadFinish.
                LoadItemInfo item = _loadProgress.stateList[_loadProgress.stateList.Count - 1];
                {
                    // Lock and loader flag are cleared before LoadFinish so its listeners already
                    // see loading as over.
                    MarkLoadingMap(false);

                    AssetBundleBuilder.AssetBundleWWWLoader.Instance.IsLoadingLevel(false);
                    _loadScene.LoadFinish(true, item.info);
                    if (EnableLog)
                        GameLogger.LogInfo("[MapLoader] LoadFinish");
                }
            }
        }

        /// <summary>
        /// Checks at the end of each frame until no counted load is pending or the timeout has
        /// passed. E.g. with timestamp 10.0 and timeout 1.0 it stops at 11.05 even with loads
        /// outstanding, whose callbacks still decrement the count and instantiate later. One extra
        /// frame follows.
        /// </summary>
        protected IEnumerator WaitForSceneObjectLoadFinish()
        {
            // 等到所有资源加载到完成，才继续下一步操作
            while (true)
            {
                if (mSceneObjectLoadCount <= 0 || (Time.realtimeSinceStartup - mSceneLoadTimestamp) > mSceneLoadTimeout)
                    break;
                yield return Yielders.EndOfFrame;
            }

            // 防止数据影响
            yield return Yielders.EndOfFrame;
        }

        /// <summary>
        /// Releases memory held by MemoryManagement, then waits for unused assets to unload.
        /// </summary>
        protected IEnumerator WaitForGC()
        {
            if (EnableLog)
                Debug.LogFormat("[MapLoader] GC.Collect Begin");

            Common.MemoryManagement.Instance.ReleaseAll();

            yield return ReleaseAssetController.UnloadUnusedAssets();

            if (EnableLog)
                Debug.LogFormat("[MapLoader] GC.Collect End");
        }

        /// <summary>
        /// Resets MapManager's selective obstacles, then requests the prefab named in SceneData if
        /// there is one, without waiting for it.
        /// </summary>
        protected IEnumerator InitSelectiveObstacle()
        {
            MapManager.Instance.InitSelectiveObstacle();

            var sm = UnityCommon.Singleton<SceneModel>.Instance();
            if (string.IsNullOrEmpty(sm.SceneData.selectiveObstacleAssetbundleName))
                yield break;

            string abName = sm.SceneData.selectiveObstacleAssetbundleName;
            AssetLoader.LoadAssetAsGameObject(null, abName, null, true, 0, OnSelectiveObstacleLoaded, null, AssetBundleBuilder.eABLoadPriority.eMid);
        }

        /// <summary>
        /// Clears unloadFlag on the asset reference, then instantiates the obstacle prefab.
        /// </summary>
        protected void OnSelectiveObstacleLoaded(object[] args, GameObject prefab, IAssetRef assetRef)
        {
            assetRef.unloadFlag = false;
            InitSelectiveObstacle(prefab);
        }

        /// <summary>
        /// Skipped when there is no MapManager; a null prefab adds nothing.
        /// </summary>
        protected void InitSelectiveObstacle(GameObject prefab)
        {
            if (MapManager.Instance == null) return;

            if (prefab != null)
            {
                GameObject obj = GameObject.Instantiate(prefab) as GameObject;
                MapManager.Instance.AddSelectiveObstacle(obj);
            }
        }
    }
}
