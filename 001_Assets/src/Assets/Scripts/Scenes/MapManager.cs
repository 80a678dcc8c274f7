/*
 * Drives the running map through a single persistent MapManager, created on first access, that
 * holds the current MapResInfo. Camera, area-trigger, shadow, LOD and ground-effect calls read
 * their scene pieces from that MapResInfo. It also keeps per-map runtime state: triggered objects,
 * selective obstacles, server-driven obstacle rectangles, pooled NavMeshObstacles and teleports.
 * Loading runs LoadLevel, which fills LoadScene's static fields and switches to the loading scene,
 * then RealLoadLevel, which hands the work to MapLoader, then OnSceneLoadFinish. Leaving runs
 * PrepareForLoading, and for a new map also DOLeaveSceneMap, which kills the scene object layers
 * and clears triggers, selective obstacles and scene sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using SceneEditor;
using GameLogic;
using Cameras;
using GameState;
using AreaTriggers;
using UnityCommon;
using ConfigData;
using AStarPathFinder;

namespace SceneMap
{
    #region Node
    /// <summary>
    /// 场景节点:用于关卡编辑 
    /// </summary>
    public class MapManager : SceneObjectLayerManager, UnityCommon.IGameModeListener
    {
        /// <summary>
        /// Backing field for Instance. The static sphere helpers test this field directly, so they
        /// never create the manager themselves.
        /// </summary>
        private static MapManager _instance;
        /// <summary>
        /// MapLoader singleton fetched in Awake. IsLoadingMap and RealLoadLevel both go through it,
        /// so they depend on Awake having run.
        /// </summary>
        private MapLoader _sceneLoader;
        public bool showGrid = false;
        public bool showTilePosition = false;
        /// <summary>
        /// Resources of the current map, assigned by SetMapResInfo. Most map methods dereference
        /// it, many without a null check, so it must be set before they are called.
        /// </summary>
        public MapResInfo _mapResInfo;
        /// <summary>
        /// Raycast mask for UpdateTilePos with one bit per layer, so a hit on a touch-ground, nav
        /// or actor collider all count.
        /// </summary>
        int TOUCHMASK = (1 << SceneDefault.LAYER_TOUCH_GROUND) | (1 << SceneDefault.LAYER_NAV) | (1 << SceneDefault.LAYER_ACTOR);
        /// <summary>
        /// Tile under the last screen point given to UpdateTilePos. OnDrawGizmos marks this tile
        /// when showTilePosition is on.
        /// </summary>
        public int TileX = 0;
        public int TileY = 0;
        /// <summary>
        /// Tile size used by UpdateTilePos. The gizmo drawing reads GridMap.Instance.gridUnit
        /// instead.
        /// </summary>
        public float gridUnit = GridMap.GRIDUNIT;
        /// <summary>
        /// Last state requested through EnableMapCamera. ActiveMapCamera reapplies it whenever a
        /// map finishes loading.
        /// </summary>
        bool mEnableCamera = true;

        #region 场景触发点相关
        /// <summary>
        /// Keyed by each object's _index, so adding an object whose index is already present
        /// replaces the earlier one.
        /// </summary>
        Dictionary<int, DynamicObjBase> triggerredObjDic = new Dictionary<int, DynamicObjBase>();
        public void AddTriggerredObj(DynamicObjBase obj)
        {
            triggerredObjDic[obj._index] = obj;
        }
        public DynamicObjBase GetTriggerredObjByIndex(int index)
        {
            DynamicObjBase obj;
            if (triggerredObjDic.TryGetValue(index, out obj))
            {
                return obj;
            }
            return null;
        }
        /// <summary>
        /// An index that is not present is ignored.
        /// </summary>
        public void RemoveTriggerredObj(int index)
        {
            if (triggerredObjDic != null)
            {
                if (triggerredObjDic.ContainsKey(index))
                    triggerredObjDic.Remove(index);
            }
        }
        public void ClearTriggerObj()
        {
            if (triggerredObjDic != null)
            {
                triggerredObjDic.Clear();
            }
        }
        //激活关卡临时触发点
        public void SetTriggerObjActive(int index, bool active)
        {
            // An unknown index does nothing, because GetTriggerredObjByIndex returns null for it.
            DynamicObjBase obj = GetTriggerredObjByIndex(index);
            if (obj != null)
            {
                obj.SetObjActive(active);
            }
        }
        #endregion

        #region 障碍控制
        [AdvancedInspector.Descriptor(Name = "显示区域属性格子")]
        public bool showAreaRegionGrid = false;
        [HideInInspector]
        public ObstacleTrigger ObstacleList { get; private set; }

        [HideInInspector]
        public EventTrigger EventList { get; private set; }
        #endregion

        #region 选择性障碍（地图编辑模式设置）
        /// <summary>
        /// SelectiveObstacle components found under the map's selective obstacle root.
        /// ShowSelectiveObstacle and HideSelectiveObstacle switch these on and off.
        /// </summary>
        List<SelectiveObstacle> mSelectiveObstacleList = new List<SelectiveObstacle>();
        /// <summary>
        /// Last filter passed to ShowSelectiveObstacle. The fields are static, so the filter
        /// outlives the map, and it is reapplied whenever InitSelectiveObstacle or
        /// AddSelectiveObstacle refills the list.
        /// </summary>
        static int s_type = 0;
        static int s_Value = 0;
        /// <summary>
        /// 设置掉落模式Level下的选择性障碍
        /// </summary>
        [AdvancedInspector.Inspect]
        public void TestSelectiveObstacle()
        {
            ShowSelectiveObstacle(3, 1);
        }

        public void InitSelectiveObstacle()
        {
            // Collects the obstacles already placed under the root and then reapplies the stored
            // filter. If the root is unset, the list stays as it is.
            GameObject node = _mapResInfo._selectiveObstacleRoot;
            if (node == null)
                return;
            SelectiveObstacle[] temp = node.GetComponentsInChildren<SelectiveObstacle>();
            if (temp.Length > 0)
            {
                mSelectiveObstacleList.AddRange(temp);
            }
            ShowSelectiveObstacle(s_type, s_Value);
        }
        /// <summary>
        /// 显示挂载了选择障碍组件的物体
        /// </summary>
        public void AddSelectiveObstacle(GameObject obstacleRoot)
        {
            if (_mapResInfo._selectiveObstacleRoot == null)
                return;
            // Destroys the obstacles already under the map root and empties the list, so the new
            // set replaces the old one instead of adding to it.
            ClearSelectiveObstacle();
            SelectiveObstacle[] temp = obstacleRoot.GetComponentsInChildren<SelectiveObstacle>();
            mSelectiveObstacleList.AddRange(temp);
            for (int i = 0; i < mSelectiveObstacleList.Count; i++)
            {
                SelectiveObstacle so = mSelectiveObstacleList[i];
                // Moves each obstacle under the map root so that a later ClearSelectiveObstacle
                // finds and destroys it.
                so.transform.SetParent(_mapResInfo._selectiveObstacleRoot.transform);
            }
            ShowSelectiveObstacle(s_type, s_Value);
        }
        /// <summary>
        /// 清空选择障碍组件
        /// </summary>
        public void ClearSelectiveObstacle()
        {
            if (_mapResInfo._selectiveObstacleRoot == null)
                return;
            // Searches the root itself rather than the list, so every SelectiveObstacle under it
            // is destroyed immediately. The list is emptied afterwards.
            SelectiveObstacle[] temp = _mapResInfo._selectiveObstacleRoot.GetComponentsInChildren<SelectiveObstacle>();
            if (temp.Length > 0)
            {
                for (int i = 0; i < temp.Length; i++)
                {
                    GameObject.DestroyImmediate(temp[i].gameObject);
                }
            }
            mSelectiveObstacleList.Clear();
        }
        /// <summary>
        /// 显示符合项
        /// </summary>
        public void ShowSelectiveObstacle(int type, int value)
        {
            // An obstacle whose type and value both match is deactivated, and every other one is
            // activated. After ShowSelectiveObstacle(3, 1), only obstacles with mType 3 and mValue
            // 1 are hidden.
            for (int i = 0; i < mSelectiveObstacleList.Count; i++)
            {
                SelectiveObstacle so = mSelectiveObstacleList[i];
                if ((int)so.mType == type && so.mValue == value)
                {
                    so.SetActive(false);
                }
                else
                {
                    so.SetActive(true);
                }
            }
            // Stored so that obstacles added later get the same filter.
            s_type = type;
            s_Value = value;
        }
        public void HideSelectiveObstacle(int type, int value)
        {
            // Does the reverse of ShowSelectiveObstacle: matching obstacles go on and the rest go
            // off. The stored filter is not changed.
            for (int i = 0; i < mSelectiveObstacleList.Count; i++)
            {
                SelectiveObstacle so = mSelectiveObstacleList[i];
                if ((int)so.mType == type && so.mValue == value)
                {
                    so.SetActive(true);
                }
                else
                {
                    so.SetActive(false);
                }
            }
        }
        #endregion

        #region 选择性激活
        public static void AddSEActiveSphere(SceneEditor.SEActiveSphere sphere)
        {
            // Uses Unity's Object truth test, so nothing is recorded when there is no live
            // manager. This does not create one.
            if (_instance)
                _instance.mActiveSphere.Add(sphere);
        }
        public static void RemoveSEActiveSphere(SceneEditor.SEActiveSphere sphere)
        {
            if (_instance)
                _instance.mActiveSphere.Remove(sphere);
        }
        #endregion
        #region 对外接口
        public static MapManager Instance
        {
            get
            {
                // On first access the manager is built on a new GameObject that is kept across
                // scene loads. AddComponent runs Awake immediately, so _sceneLoader is already set
                // when the instance is returned.
                if (_instance == null)
                {
                    Debug.Log("Constructor MapManager!");
                    GameObject go = new GameObject();
                    go.name = "MapManager";
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<MapManager>();
                }
                return _instance;
            }
        }
        /// <summary>
        /// 场景加载状态
        /// </summary>
        public bool IsLoadingMap
        {
            get
            {
                return _sceneLoader.IsLoadingMap;
            }
        }
        #endregion
        #region 地图信息初始化

        void Awake()
        {
            _sceneLoader = SharedSingletonBehaviour<MapLoader>.Instance;
        }

        void OnDestroy()
        {
        }
        #endregion
        /// <summary>
        /// 根据屏幕位置更新当前格子坐标
        /// </summary>
        void UpdateTilePos(Vector3 position)
        {
            if (Camera.main == null)
                return;
            // Casts a ray from the main camera through the screen point. If nothing on TOUCHMASK
            // lies within 1000 units, TileX and TileY keep their old values.
            Ray ray = Camera.main.ScreenPointToRay(position);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 1000.0f, TOUCHMASK))
            {
                Vector3 touchPosition = hitInfo.point;
                // The int cast truncates toward zero. With a gridUnit of 0.5, a hit at x 3.7 gives
                // TileX 7, and both x -0.3 and x 0.3 give 0.
                TileX = (int)(touchPosition.x / gridUnit);
                TileY = (int)(touchPosition.z / gridUnit);
            }
        }

        protected override void Update()
        {
            base.Update();
        }

        #region 层级管理
        public void UpdateAudioObj(Vector3 pos, float radius)
        {
            for (int i = 0; i < mSceneObjectLayers.Count; i++)
            {
                SceneObjectLayer layer = mSceneObjectLayers[i];
                if (layer.id == 2)
                {
                    if (layer.id != 2)
                        layer.CheckVisible(pos, radius);
                    break;
                }
            }
        }

        /// <summary>
        /// Lets each scene object layer run its own CheckKill pass.
        /// </summary>
        void CheckKillSceneObj()
        {
            for (int i = 0; i < mSceneObjectLayers.Count; i++)
            {
                SceneObjectLayer layer = mSceneObjectLayers[i];
                layer.CheckKill();
            }
        }
        #endregion
        #region 地图管理
        public void SetMapResInfo(MapResInfo mapResInfo)
        {
            _mapResInfo = mapResInfo;
        }
        /// <summary>
        /// 获得地图相机
        /// </summary>
        public MapCamera GetMapCamera()
        {
            return MapCamera.Instance;
        }
        /// <summary>
        /// 获得区域触发控制器
        /// </summary>
        public AreaTriggerManager GetAreaTriggerManager()
        {
            // Needs _mapResInfo to be set; unlike the effect getters below, this one has no null
            // guard.
            return _mapResInfo._areaTriggerMgr;
        }
        /// <summary>
        /// 获得传送器控制器
        /// </summary>
        public TrainsServerCenter GetTrainsServerCenter()
        {
            return _mapResInfo._trainServerCenter;
        }

        public List<Ground_FogEffectConfig> Get_Ground_FogEffectConfig()
        {
            // Each effect getter returns null when there is no map info or no list, so callers
            // must check the result.
            if (_mapResInfo == null || _mapResInfo._Ground_FogEffectConfig == null)
            {
                return null;
            }

            return _mapResInfo._Ground_FogEffectConfig;
        }

        public List<Ground_CameraEffectConfig> Get_Ground_CameraEffectConfig()
        {
            if (_mapResInfo == null || _mapResInfo._Ground_CameraEffectConfig == null)
            {
                return null;
            }

            return _mapResInfo._Ground_CameraEffectConfig;
        }

        public List<Ground_RunEffectConfig> Get_Ground_RunEffectConfig()
        {
            if (_mapResInfo == null || _mapResInfo._Ground_RunEffectConfig == null)
            {
                return null;
            }

            return _mapResInfo._Ground_RunEffectConfig;
        }
        public List<Ground_EnvirBGMEffectConfig> Get_Ground_EnvirBGMEffectConfig()
        {
            if (_mapResInfo == null || _mapResInfo._Ground_EnvirBGMEffectConfig == null)
            {
                return null;
            }

            return _mapResInfo._Ground_EnvirBGMEffectConfig;
        }
        public List<Ground_EnvirSoundEffectConfig> Get_Ground_EnvirSoundEffectConfig()
        {
            if (_mapResInfo == null || _mapResInfo._Ground_EnvirSoundEffectConfig == null)
            {
                return null;
            }

            return _mapResInfo._Ground_EnvirSoundEffectConfig;
        }
        public List<Ground_EnvirVoiceEffectConfig> Get_Ground_EnvirVoiceEffectConfig()
        {
            if (_mapResInfo == null || _mapResInfo._Ground_EnvirVoiceEffectConfig == null)
            {
                return null;
            }

            return _mapResInfo._Ground_EnvirVoiceEffectConfig;
        }

        public void ActiveMapCamera()
        {
            // The area check runs before the camera reset. A missing trigger manager is only
            // logged, and the camera is still set up.
            if (_mapResInfo._areaTriggerMgr != null)
            {
                _mapResInfo._areaTriggerMgr.AreaCheck();
            }
            else
            {
                Debug.LogError("请为MapResInfoNode配置区域触发器管理器");
            }
            // The camera returns to its default parameters and is then switched on or off
            // according to the last EnableMapCamera call.
            MapCamera.Instance.RestoreDefaultCameraParams(0f);
            MapCamera.Instance.EnableMapCamera(mEnableCamera);
            if (Framework.OptionInterface.EnablePlayerShadow)
                SetProjectorShadowDir();
        }

        public void SetProjectorShadowDir()
        {
            if (_mapResInfo._runtimeLightRoot != null)
            {
                if (_mapResInfo._runtimeLightRoot.transform.childCount > 0)
                {
                    // The shadow sun direction is taken from the rotation of the light root's
                    // first child. The root is then deactivated whether or not it had a child.
                    SceneRender.ShadowMgr.Instance.m_shadowSunDir = _mapResInfo._runtimeLightRoot.transform.GetChild(0).rotation.eulerAngles;
                }

                _mapResInfo._runtimeLightRoot.SetActive(false);
            }
        }

        public static string loadSceneName = "LoadScene";
        public void LoadLevel(string levelName, string dataName, int sceneID)
        {
            Debug.LogFormat("加载场景:场景ID:{0} 美术资源{1} 触发点配置:{2}", levelName, dataName, sceneID);
            // LoadScene reads these static fields once the loading scene opens, so they must be
            // filled before the coroutine runs.
            LoadScene.nextSceneName = levelName;
            LoadScene.sceneID = sceneID;
            LoadScene.nextSceneDataName = dataName;
            // The coroutine yields before switching scenes, so InitTeleports below runs first with
            // the new sceneID.
            StartCoroutine(DOLoadScene(loadSceneName));
            InitTeleports(sceneID);
        }

        public IEnumerator DOLoadScene(string loadSceneName)
        {
            yield return new WaitForEndOfFrame(); //必须加，否则相机会移至上一个场景的角色处
            UnityEngine.SceneManagement.SceneManager.LoadScene(loadSceneName);
        }

        public float GetFloorY(float x, float z)
        {
            float posY = 0;
            // Returns -100 as a marker when GridMap finds no ground at this x and z.
            if (GridMap.Instance.DetectGround(x, z, ref posY))
                return posY;
            return -100f;
        }

        public void RealLoadLevel(string configName, LoadScene loadS)
        {
            StartCoroutine(_sceneLoader.DoLoadScene(configName, loadS));
        }
        public void ClearNavMeshObstacle()
        {
            // Every active obstacle is deactivated and returned to the pool. ShowNavMeshObstacle
            // recomputes position and size whenever it reuses one.
            foreach (var item in NavMeshObstacleMap)
            {
                var obsObj = item.Value;
                obsObj.gameObject.SetActive(false);
                mNavMeshObstaclePool.Enqueue(obsObj);
            }
            NavMeshObstacleMap.Clear();
        }

        public void DOLeaveSceneMap()
        {
            //场景物件离开
            for (int i = 0; i < mSceneObjectLayers.Count; i++)
            {
                mSceneObjectLayers[i].Kill();
            }
            mSceneObjectLayers.Clear();
            mActiveSphere.Clear();
            ClearTriggerObj();
            if (_mapResInfo != null)
            {
                if (_mapResInfo._areaTriggerMgr != null)
                {
                    _mapResInfo._areaTriggerMgr.OnLeaveScene();
                    _mapResInfo._areaTriggerMgr.ClearTrigger();
                }
                if (_mapResInfo._selectiveObstacleRoot != null)
                {
                    ClearSelectiveObstacle();
                }
            }
            GameCore.SoundManager.Instance.ClearSceneSound();
        }
        public void HideAllTriggeredEffects()
        {
            for (int i = 0; i < mSceneObjectLayers.Count; i++)
            {
                mSceneObjectLayers[i].HideAllTriggeredEffects();
            }
        }
        public void ShowNavMeshObstacle(SETriggerRectData data, bool flag)
        {
            NavMeshObstacle obsObj;
            // An obstacle is built only the first time an id is requested. Later calls for the
            // same id just toggle it.
            if (!NavMeshObstacleMap.TryGetValue(data.id, out obsObj))
            {
                if (mNavMeshObstaclePool.Count == 0)
                {
                    var go = new GameObject();
                    obsObj = go.AddComponent<NavMeshObstacle>();
                }
                else
                    obsObj = mNavMeshObstaclePool.Dequeue();
                Vector3 pos;
                Transform obsTrans = obsObj.transform;
                obsObj.carving = true;
                obsObj.carveOnlyStationary = true;
                // Worked example: left 2, right 6, bottom 1, top 3 gives width 4 and height 2,
                // centred at x 4, z 2.
                float width = data.right - data.left;
                float height = data.top - data.bottom;
                pos = new Vector3(data.left + width * 0.5f, 0, data.bottom + height * 0.5f);
                // Moves the centre down or up to the terrain height at that point.
                pos.y = Common.PhysicsUtil.GetTerrainHeight(pos);
                obsTrans.position = pos;
                // The carving obstacle is 5 units tall, while the wall-layer box collider below
                // spans 255 units over the same footprint.
                obsObj.size = new Vector3(width, 5, height);
                var collider = obsObj.GetComponent<BoxCollider>();
                if (collider == null)
                {
                    collider = obsObj.gameObject.AddComponent<BoxCollider>();
                }
                collider.size = new Vector3(width, 255, height);
                obsObj.gameObject.layer = SceneDefault.LAYER_WALL;
                NavMeshObstacleMap.Add(data.id, obsObj);
                // Parented to the manager, which survives scene loads, so pooled obstacles survive
                // with it.
                obsTrans.SetParent(this.transform);
            }
            obsObj.gameObject.SetActive(flag);
        }
        public void ClearObstacleEffect(bool loadNewMap)
        {
            if (ObstacleList == null)
                return;
            // Both branches empty the list. Only when staying on the same map is each rectangle's
            // scene object deactivated first.
            if (loadNewMap)
            {
                ObstacleList.Clear();
            }
            else
            {
                for (int i = 0; i < ObstacleList.Count; i++)
                {
                    ObstacleList[i].DisactiveSceneObj();
                }
                ObstacleList.Clear();
            }
        }
        /// <summary>
        /// 准备加载地图，场景都在当前场景播放动作
        /// </summary>
        public void PrepareForLoading(bool loadNewMap)
        {
            // The game mode leaves the map first. Obstacles and nav obstacles are cleared next,
            // and scene layers are killed only when a new map follows.
            GameState.GameModeManager.Instance.LeaveSceneMap(loadNewMap);
            ClearObstacleEffect(loadNewMap);
            ClearNavMeshObstacle();
            if (loadNewMap)
            {
                DOLeaveSceneMap();
            }
        }

        /// <summary>
        /// 设置障碍信息
        /// </summary>
        public void SetObstacle(ObstacleTrigger obs)
        {
            ObstacleList = obs;
        }

        /// <summary>
        /// 根据服务器设置障碍活动组 ObstacleIDS是需要开启的障碍组 0为整组障碍都关闭 1为开启;服务器过来的不会有1组
        /// </summary>
        public bool SetObstacleActive(List<int> ObstacleIDS)
        {
            if (ObstacleList == null)
            {
                Debug.LogErrorFormat("ObstacleList not loaded");
                return false;
            }
            for (int i = 0; i < ObstacleList.Count; i++)
            {
                SETriggerRectData data = ObstacleList[i];
                // With ids {3, 5}, rectangles 3 and 5 become active and all others inactive. An
                // empty list turns every rectangle off.
                if (ObstacleIDS.Contains(data.id))
                {
                    data.IsActive = true;
                }
                else
                {
                    data.IsActive = false;
                }
            }
            // Returns false when no rectangles are loaded, even though the call otherwise
            // succeeded.
            return ObstacleList.Count > 0;
        }
        public void SetObstacleActive(int obstacleID, sbyte flag)
        {
            for (int i = 0; i < ObstacleList.Count; i++)
            {
                SETriggerRectData data = ObstacleList[i];
                if (data.id == obstacleID)
                {
                    // Only the first rectangle with this id changes. A flag of 0 turns it off and
                    // any other value turns it on.
                    data.IsActive = flag != 0;
                    break;
                }
            }
        }

        /// <summary>
        /// 事件触发器
        /// </summary>
        public void SetEventTrigger(EventTrigger et)
        {
            EventList = et;
        }
        public void ActiveEventTrigger(int eventID)
        {
            if (EventList == null)
                return;
            for (int i = 0; i < EventList.Count; i++)
            {
                SceneEditor.SETriggerRectData data = EventList[i];
                // Only the first matching id is activated. An unknown id is ignored.
                if (data.id == eventID)
                {
                    data.ActiveSceneObj();
                    break;
                }
            }
        }
        public void DisactiveEventTrigger(int eventID)
        {
            if (EventList == null)
                return;
            for (int i = 0; i < EventList.Count; i++)
            {
                SceneEditor.SETriggerRectData data = EventList[i];
                if (data.id == eventID)
                {
                    data.DisactiveSceneObj();
                    break;
                }
            }
        }

        /// <summary>
        /// 传送器
        /// </summary>
        List<teleportconfig> m_teleports = new List<teleportconfig>();

        /// <summary>
        /// Returns the live list itself, which InitTeleports clears and refills on the next load.
        /// </summary>
        public List<teleportconfig> GetTeleportsInCurrentScene()
        {
            return m_teleports;
        }

        public void InitTeleports(int sceneId)
        {
            m_teleports.Clear();
            // Keeps only entries whose posType is 2 and whose fromSceneid equals the given scene.
            var teleport = UnityCommon.Singleton<GameState.SceneModel>.Instance().Teleportconfig.GetData();
            foreach (var data in teleport)
            {
                if (data.Value.posType == 2 && data.Value.fromSceneid == sceneId)
                {
                    m_teleports.Add(data.Value);
                }
            }
        }
        #endregion
        #region 地图游戏模式监听器
        public void EnterMode(IGameMode OldMode)
        {
        }
        public void LeaveMode(IGameMode NewMode)
        {
            // Leaving the game mode tears the map down in the same way as loading a new map.
            DOLeaveSceneMap();
        }
        public bool IsDataReady()
        {
            // Always reports ready, so this listener never holds up a mode change.
            return true;
        }
        #endregion
        public void EnableMapCamera(bool enable)
        {
            mEnableCamera = enable;
            MapCamera.Instance.EnableMapCamera(mEnableCamera);
            // The high effect shader model is turned on exactly when the map camera is turned off,
            // and off when it is turned on.
            CustomShaders.ShaderHelper.EnableHighEffectModel(!enable);
        }
        /// <summary>
        /// 休眠场景
        /// </summary>
        public void SetSceneSleep(bool isChangeVisible = true)
        {
            if (_mapResInfo != null)
            {
                // Sleep hides the map camera, static scene root, shadow rendering and nav root,
                // but keeps the map loaded. SetSceneAwake restores them.
                EnableMapCamera(false);
                if (_mapResInfo._thisMapOnly == null)
                    Debug.LogErrorFormat("MapResInfo not configre thisMapOnly!");
                else
                    _mapResInfo._thisMapOnly.SetActive(false);
                if (Framework.OptionInterface.EnablePlayerShadow)
                {
                    if (_mapResInfo._runtimeLightRoot != null)
                        _mapResInfo._runtimeLightRoot.SetActive(false);
                    SceneRender.ShadowMgr.Instance.enabled = false;
                }
                _mapResInfo._navRoot.SetActive(false);
            }
            // Set even when no map info exists, so skill packets are ignored for as long as the
            // scene sleeps.
            EntityCullManager.IgnoreSkillNetPacket = true;
        }
        /// <summary>
        /// 唤醒场景
        /// </summary>
        public void SetSceneAwake(bool isChangeVisible = true)
        {
            if (_mapResInfo != null)
            {
                EnableMapCamera(true);
                if (_mapResInfo._thisMapOnly == null)
                    Debug.LogErrorFormat("MapResInfo not configre thisMapOnly!");
                else
                    _mapResInfo._thisMapOnly.SetActive(true);
                if (Framework.OptionInterface.EnablePlayerShadow)
                {
                    if (_mapResInfo._runtimeLightRoot != null)
                        _mapResInfo._runtimeLightRoot.SetActive(false);
                    SceneRender.ShadowMgr.Instance.enabled = true;
                }
                _mapResInfo._navRoot.SetActive(true);
            }
            EntityCullManager.IgnoreSkillNetPacket = false;
        }
        public void SetLOD(int index)
        {
            if (_mapResInfo != null)
                _mapResInfo.SetLOD(index);
        }

        public bool IsSceneAllReady;
        public void OnDrawGizmos()
        {
            if (showGrid)
            {

            }
            if (showTilePosition)
            {
                Gizmos.color = Color.white;
                var gridMap = GridMap.Instance;
                // Centre of the tile in world units: TileX 3 with a gridUnit of 1 gives x 3.5.
                float x = (TileX + 0.5f) * gridMap.gridUnit;
                float y = (TileY+ 0.5f) * gridMap.gridUnit;
                float posY = 0;
                // Here y holds the world z coordinate, and the cube is drawn only where ground is
                // detected.
                if(gridMap.DetectGround(x, y, ref posY))
                {
                    Gizmos.DrawCube(new Vector3(x, posY, y), new Vector3(0.5f, 0.1f, 0.5f));
                }
            }
            if (showAreaRegionGrid)
            {
                Singleton<SceneModel_M3>.Instance().DrawAreaRegion();
            }
        }


        public void OnSceneLoadFinish()
        {
            // The camera and area triggers are set up before the game mode manager is told that
            // loading has finished.
            ActiveMapCamera();
            GameState.GameModeManager.Instance.OnSceneLoadFinish();
        }
    }
    #endregion
}
