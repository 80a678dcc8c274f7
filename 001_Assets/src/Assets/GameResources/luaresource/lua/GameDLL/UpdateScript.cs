/*
 * Bootstraps the game after launch. Start registers the instance, adds the helper and a disabled
 * loading component, then runs DOStart as a coroutine. DOStart reads app config flags, builds
 * persistent loader objects, waits for the update manager and the bundle cache to initialise,
 * loads startup bundles, creates the Lua manager and the game-mode objects, then posts the INITUI
 * message. When the Lua update finish event arrives, OnLuaUpdateFinish hands control from this
 * component to the loading component, once.
 */
using Common;
using UnityEngine;
using System.Collections;
using GameDLLBridge;
using UpdateSystem;
using UnityCommon;
using Lua;
using AssetBundleBuilder;
using GameState;
using PoolSystem;
using ConfigData;
using Framework;
using GameCore;
using SceneMap;

namespace GameDLL
{
    public class UpdateScript : MonoBehaviour
    {
        public static UpdateScript Instance;
        private bool _mIsUpdateFinished = false;
        private PropertiesReader mAppConfig;
        /// <summary>
        /// Component of the type given by GameDLLLoader.LoadScriptType; it stays disabled until
        /// OnLuaUpdateFinish turns it on.
        /// </summary>
        private MonoBehaviour LoadingScriptComponent;

        void Start()
        {
            Instance = this;

            gameObject.AddComponent<UpdateScriptUtils>();

            LoadingScriptComponent = gameObject.AddComponent(GameDLLLoader.LoadScriptType) as MonoBehaviour;
            LoadingScriptComponent.enabled = false;

            StartCoroutine(DOStart());
        }

        IEnumerator DOStart()
        {
            mAppConfig = AppDataModel.GetAppConfig();

            DataLoader.s_data_from_bundle = true;
            // The config value, defaulting to true, replaces the value set on the line above;
            // LuaConst copies the result so Lua scripts load from the same source as data.
            DataLoader.s_data_from_bundle = AppDataModel.AppConfig_GetBool("data_from_bundle", true);
            LuaConst.loadFromBundle = DataLoader.s_data_from_bundle;
            LuaConst.enableLuaLooper = AppDataModel.AppConfig_GetBool("enableLuaLooper", false);

            // Adds SoundManager and the loader components before UpdateManager.Initialize runs, so
            // they exist while it works.
            AssetBundleIntialize();
            UpdateManager updateManager = SharedSingletonBehaviour<UpdateManager>.Instance;
            yield return StartCoroutine(updateManager.Initialize());

            AssetBundleWWWLoader.Initialize();
            // Both paths are set first so the Initialize started on the next line sees them.
            AssetBundleCacheManager.SetAssetBundleWritablePath(GamePath.WritableAssetBundlePath);
            AssetBundleCacheManager.SetAssetBundleStreamingPath(GamePath.StreamingAssetsAssetBundlePath);
            yield return StartCoroutine(AssetBundleCacheManager.Initialize());

            // The listener is registered before startup bundles load and Lua starts, so a finish
            // event sent by those later steps reaches OnLuaUpdateFinish.
            MsgDispatcher.AddEventListener(GlobalEventType.APPLICATION_EVT_LUA_UPDATEFINISH, OnLuaUpdateFinish);
            DataLoader.LoadStartupBundles();

            yield return null;
            
            LuaManager.Create(ManagerRoot.GetRoot(), false);
            LuaManager.Singleton.AddLuaReference(Singleton<ScriptEventInterface>.Instance());

            LoaderIntialize();
            yield return null;
            // Final step of startup; it is reached only after both initialisation coroutines above
            // have finished.
            MsgDispatcher.SendMessageDelay(GlobalEventType.APPLICATION_EVT_UPDATE_INITUI);
            Debug.Log("APPLICATION_EVT_UPDATE_INITUI");
        }

        /// <summary>
        /// Needs a GameObject named "SoundRoot" in the scene; Find returns null otherwise, and
        /// AddComponent would then throw a NullReferenceException.
        /// </summary>
        private void AssetBundleIntialize()
        {
            GameObject soundRootPath = GameObject.Find("SoundRoot");
            SoundManager soundMgr = soundRootPath.AddComponent<SoundManager>();

            GameObject Loaders = new GameObject("#Loaders");
            Loaders.AddComponent<SceneLoader>();
            Loaders.AddComponent<MapLoader>();
            Loaders.AddComponent<UpdateCacheManager>();
            Loaders.AddComponent<WWWLoader>();
            Loaders.AddComponent<WWWRequest>();
            Loaders.AddComponent<WWWRequest_BISystem>();
            Loaders.AddComponent<DataLoader>();
            CachedAssetGroupDynamic cachedAssetGroupDynamic = Loaders.AddComponent<CachedAssetGroupDynamic>();
            AssetCacheManager assetManager  = Loaders.AddComponent<AssetCacheManager>();
            // AssetCacheManager is given the dynamic group added on the same object;
            // DontDestroyOnLoad keeps "#Loaders" alive across scene loads.
            assetManager.m_CachedAssetGroupDynamic = cachedAssetGroupDynamic;
            GameObject.DontDestroyOnLoad(Loaders);
        }

        /// <summary>
        /// Builds a persistent "#GameModeManager" object that holds the ARPG mode, named "arpg",
        /// and the gameplay helpers; the behaviour tree proxy is told not to start when enabled.
        /// </summary>
        private void LoaderIntialize()
        {
            GameObject gameMode = new GameObject("#GameModeManager");
            ARPGMode arpg = gameMode.AddComponent<ARPGMode>();
            arpg.GameModeName = "arpg";
            gameMode.AddComponent<GameLogic.BehaviorTreeProxy>().StartWhenEnabled = false;
            gameMode.AddComponent<GameModeManager>();
            gameMode.AddComponent<TimerHelper>();
            gameMode.AddComponent<ChatInterface>();
            gameMode.AddComponent<PlayerInput>();
            gameMode.AddComponent<GameState.Command.CommandPool>();
            GameObject.DontDestroyOnLoad(gameMode);
        }

        /// <summary>
        /// Runs once: it unsubscribes itself, disables this component and enables the loading
        /// component, passing control to it.
        /// </summary>
        private void OnLuaUpdateFinish(object[] args)
        {
            MsgDispatcher.RemoveEventListener(GlobalEventType.APPLICATION_EVT_LUA_UPDATEFINISH, OnLuaUpdateFinish);
            enabled = false;
            LoadingScriptComponent.enabled = true;
        }

        /// <summary>
        /// Clears the static reference so no caller keeps using a destroyed instance through it.
        /// </summary>
        protected void OnDestroy()
        {
            Instance = null;
        }
    }
}
