/*
 * Maps scene names to asset bundle names read from a colon-separated config, then serves scene
 * load and preload requests that arrive through MsgDispatcher. A load request either releases a
 * scene held back by an earlier preload or starts a coroutine that loads the scene's bundle and
 * then the scene. Either path stores the operation in LoadingRequest, which Update polls to send
 * progress messages and then OnLevelChanged. Initialize fills the static map; names missing from
 * it are loaded straight through SceneManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VELNOZO;
using GameState;
using UnityEngine.SceneManagement;
using GameCore;
using Common;
using ConfigData;

namespace GameLogic {
    public class LevelLoadingManager : MonoBehaviour {
        public class SceneEntry
        {
            public string assetbundle;
            public string scenename;
        }
        public static Dictionary<string, SceneEntry> sSceneEntrys = new Dictionary<string, SceneEntry>();

        public static LevelLoadingManager Instance;
        
        public string LevelToLoad = string.Empty;
        private AsyncOperation LoadingRequest;
        private float TickPass = 0;

		//record preload scene ;
		public Dictionary<string, AsyncOperation> preloadSceneDic = new Dictionary<string, AsyncOperation>();


        /// <summary>
        /// Builds a per-level event name: the RequestLoadScene value, an underscore, then the level
        /// name.
        /// </summary>
        public static string LoadFinishEventType(string level)
        {
            return string.Format("{0}_{1}", GlobalEventType.RequestLoadScene, level);
        }

        public static void Initialize()
        {
            LoadSceneConfig();
        }

        static void LoadSceneConfig()
        {
            string configPath = GamePath.WritablePath + "config/";
            string scenemapDatafile = DataLoader.ReadString(configPath, "scene_config.json");
            // Each config line is read as key:value, where the key is the scene name and the value
            // is its bundle; a repeated key overwrites the earlier entry at the indexer below.
            PropertiesReader config = PropertiesReader.Load(scenemapDatafile, ':');
            Dictionary<string, string> allproperties = config.AllProperties;
            foreach (string key in allproperties.Keys)
            {
                SceneEntry entry = new SceneEntry();
                entry.scenename = key;
                entry.assetbundle = allproperties[key];
                sSceneEntrys[key] = entry;
            }
        }

		void Update()
		{
            TickPass += Time.deltaTime;
            // Polls about every 0.1 seconds, roughly every sixth frame at 60 fps; resetting to
            // zero drops any time left over.
            if (TickPass < 0.1f)
                return;
            TickPass = 0;

            if (LoadingRequest != null)
            {
                if (LoadingRequest.isDone)
                {
                    // Cleared before sending so OnLevelChanged goes out once per load.
                    LoadingRequest = null;
                    MsgDispatcher.SendMessageDelay(GlobalEventType.OnLevelChanged, LevelToLoad);
                }
                else
                {
                    MsgDispatcher.SendMessageDelay(GlobalEventType.OnLevelLoadingProgress, LoadingRequest.progress, LevelToLoad);
                }
            }
        }

        void Awake()
		{
			Instance = this;
            // Keeps the manager alive through Single-mode loads, which would otherwise unload it
            // with the old scene.
            DontDestroyOnLoad(this.gameObject);
        }
		
		void Start()
		{
            MsgDispatcher.AddEventListener(GlobalEventType.RequestLoadScene, OnLoadLevel);
			MsgDispatcher.AddEventListener(GlobalEventType.PreLoadScene, OnPreLoadLevel);
        }

		void OnDestroy()
		{
            MsgDispatcher.RemoveEventListener(GlobalEventType.RequestLoadScene, OnLoadLevel);
			MsgDispatcher.RemoveEventListener(GlobalEventType.PreLoadScene, OnPreLoadLevel);
        }

        void OnLoadLevel(params object[] args)
        {
            GameModeManager.Instance.OnLevelLoadStart();
            // A non-string argument becomes null here.
            string levelToLoad = args[0] as string;
            LevelToLoad = levelToLoad;
            // Reports zero progress at once, before any operation exists for Update to poll.
            MsgDispatcher.SendMessageDelay(GlobalEventType.OnLevelLoadingProgress, 0.0f, LevelToLoad);
            if ( CheckIsPreloaded(levelToLoad)) {
                ActivePreloadScene(levelToLoad);
            }
			else {
				StartCoroutine(LoadDoUnityFromAB(levelToLoad));
			}

        }
        public IEnumerator LoadDoUnityFromAB(string name)
		{
            SceneEntry entry = null;
            if (!sSceneEntrys.TryGetValue(name, out entry))
            {
                // Unmapped names are treated as scenes Unity can load without a bundle.
                LoadingRequest = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
                yield break;
            }
            bool needDownload;
            AssetBundleBuilder.AssetBundleLoadRequestBase request = AssetBundleBuilder.AssetBundleCacheManager.LoadAssetBundleAsync(entry.assetbundle, AssetBundleBuilder.eABLoadPriority.eHigh, out needDownload);
            if (request == null)
            {
                // The progress message carries the failure text in place of the level name.
                MsgDispatcher.SendMessageDelay(GlobalEventType.OnLevelLoadingProgress, 0.0f, "获取文件失败:" + entry.assetbundle);
                Debug.LogError("Failed AssetBundleLoadAssetOperation from the AssetBundle " + entry.assetbundle + ".");
                yield break;
            }
            // Waits for the bundle first, so the scene inside it is available to SceneManager.
            yield return StartCoroutine(request);

            LoadingRequest = SceneManager.LoadSceneAsync(entry.scenename, LoadSceneMode.Single);
            yield return LoadingRequest;
			
			// Makes the new scene active once its load has finished.
			SceneManager.SetActiveScene( SceneManager.GetSceneByName( entry.scenename ) ) ;
			
            request.AutoReleaseAndUnloadFalse();
            yield return Yielders.EndOfFrame;
        }

		//check scene is preloaded.
		private bool CheckIsPreloaded(string name) {
			return preloadSceneDic.ContainsKey (name);
		}

		//active scene.
		private void ActivePreloadScene(string name) {
			AsyncOperation aysncOp = preloadSceneDic [name];
			// Activation is allowed only when the stored operation is not null; otherwise
			// LoadingRequest is null and Update sends nothing.
			if (aysncOp != null) {
				aysncOp.allowSceneActivation = true;
			}
			LoadingRequest = aysncOp;
			// Removed so a later request for this name does a fresh load.
			preloadSceneDic.Remove (name);
		}

		void OnPreLoadLevel(object[] args) {
			string levelToLoad = args[0] as string;
			if ( !CheckIsPreloaded( levelToLoad ) ) {
				StartCoroutine (PreLoadDoUnityFromAB (levelToLoad));
			}
		}
		
		IEnumerator PreLoadDoUnityFromAB(string name) {
            SceneEntry entry = null;
            // Only names missing from sSceneEntrys get a held-back load; for mapped names nothing
            // is stored, so their later load takes the bundle path.
            if (!sSceneEntrys.TryGetValue(name, out entry)) {
                AsyncOperation aysncOp = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
                // Holds activation, so Unity loads the scene but does not switch to it until
                // ActivePreloadScene allows it.
                aysncOp.allowSceneActivation = false;

                preloadSceneDic[name] = aysncOp;
			}
            yield return Yielders.EndOfFrame;
		}
	}
}
