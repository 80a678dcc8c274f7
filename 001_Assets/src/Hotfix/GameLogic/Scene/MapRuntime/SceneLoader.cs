/*
 * Loads and unloads Unity scenes by name and reports each stage through MsgDispatcher events.
 * LoadScene either re-announces a scene that is already loaded or starts DOLoadScene. DOLoadScene
 * loads the asset bundle first, then the scene, can make the scene active, and then sends a
 * load-finished event. While a load runs, Update sends progress events from the stored async
 * operation. UnLoadScene unloads a scene and makes the MapLoader's scene active again, and Unity's
 * own scene callbacks hooked in Awake are forwarded as events too.
 */
using System.Collections;
using AssetBundleBuilder;
using GameCore;
using UnityCommon;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SceneMap
{
    /// <summary>
    /// 场景载入器
    /// 负责加载场景物件
    /// </summary>
    public class SceneLoader : SharedSingletonBehaviour<SceneLoader>
    {
        /// <summary>
        /// Seconds since the last progress event. It resets to zero each time it passes 0.5, so at
        /// a steady 60 frames per second an event goes out about every 31 frames.
        /// </summary>
        private float mTimePass = 0;
        /// <summary>
        /// DOLoadScene sets this while a scene load runs and clears it when the load ends. Update
        /// uses it as the progress source and as the signal to switch itself off.
        /// </summary>
        private AsyncOperation mLoadSceneAsyncOperation = null;
        private string mLoadingScenename = null;

        protected override void Awake()
        {
        	base.Awake ();
            SceneManager.activeSceneChanged += OnActiveSceneChanged;

            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnLoaded;
        }

        /// <summary>
        /// 场景加载 异步
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            MsgDispatcher.SendMessageDelay(GlobalEventType.UNITY_EVENT_SCENE_LOADED, new object[] { scene.name, (int)mode });

        }
        private void OnSceneUnLoaded(Scene scene)
        {

            MsgDispatcher.SendMessageDelay(GlobalEventType.UNITY_EVENT_SCENE_UNLOADED, new object[] { scene.name });
        }

        private void OnActiveSceneChanged(Scene scene0, Scene scene1)
        {
            string oldscene = string.Empty;
            string newscene = string.Empty;
            oldscene = scene0.name;
            newscene = scene1.name;

            MsgDispatcher.SendMessageDelay(GlobalEventType.UNITY_EVENT_SCENE_NEWSCENE_ACTIVATED, new object[] { oldscene, newscene });
        }

        /// <summary>
        /// If the scene is already loaded, nothing is loaded. The finish event and the scene-loaded
        /// event are sent at once, so listeners carry on as if a load had just completed.
        /// </summary>
        public void LoadScene(string assetBundleName, string scenename, bool markActive = true, LoadSceneMode loadSceneMode = LoadSceneMode.Additive, string customID = "e")
        {
            Scene scene = SceneManager.GetSceneByName(scenename);
            if (scene.IsValid() && scene.isLoaded)
            {
                MsgDispatcher.SendMessageDelay(GlobalEventType.UNITY_EVENT_SCENE_LOAD_FINISH, new object[] { scenename, (int)loadSceneMode, customID });
                OnSceneLoaded(scene,loadSceneMode);
                return;
            }
            StartCoroutine(DOLoadScene(assetBundleName, scenename, markActive, loadSceneMode, customID));
        }

        public void UnLoadScene(string scenename)
        {
            StartCoroutine(DOUnloadScene(scenename, true, SharedSingletonBehaviour<MapLoader>.Instance.SceneName));
        }

        private void Update()
        {
            if (mLoadSceneAsyncOperation == null)
            {
                // Turning the component off stops Update from running every frame while idle.
                // DOLoadScene turns it back on when the next load starts.
                this.enabled = false;
                return;
            }

            this.mTimePass += Time.deltaTime;
            if (this.mTimePass > 0.5f)
            {
                this.mTimePass = 0;
                MsgDispatcher.SendMessage(GlobalEventType.UNITY_EVENT_FRESH_PROGRESS, new object[] { mLoadingScenename, mLoadSceneAsyncOperation.progress });
            }
        }

        public IEnumerator DOLoadScene(string assetBundleName, string scenename, bool markActive, LoadSceneMode loadSceneMode, string customID = null)
        {
            bool needDownload = false;
            AssetBundleLoadRequestBase request = AssetBundleCacheManager.LoadAssetBundleAsync(assetBundleName, eABLoadPriority.eHigh,out needDownload);
            // If there is no bundle request, the coroutine logs an error and ends, and no
            // load-finish event is sent.
            if (request == null)
            {
                Debug.LogError("Failed AssetBundleLoadAssetOperation from the AssetBundle " + assetBundleName + ".");
                yield break;
            }

            yield return StartCoroutine(request);

            mLoadSceneAsyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scenename, loadSceneMode);
            mLoadingScenename = scenename;
            this.enabled = true;

            yield return mLoadSceneAsyncOperation;

            Scene loadedScene = SceneManager.GetSceneByName(scenename);

            if (markActive)
            {
                SceneManager.SetActiveScene(loadedScene);
            }

            request.AutoReleaseAndUnloadFalse();

            mLoadSceneAsyncOperation = null;
            MsgDispatcher.SendMessageDelay(GlobalEventType.UNITY_EVENT_SCENE_LOAD_FINISH, new object[] { scenename, (int)loadSceneMode, customID });
        }

        private IEnumerator DOUnloadScene(string scenename, bool reactive = true, string activename = null)
        {
            // Only the first loaded scene with a matching name is unloaded. If no scene matches,
            // nothing is unloaded, but the reactivation step and the finish event still run.
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                if (scene.name == scenename)
                {
                    yield return SceneManager.UnloadSceneAsync(scenename);
                    break;
                }
            }

            if (reactive)
            {
                // With no target name and exactly one scene left, that scene becomes active.
                // Otherwise the scene named activename is made active, and if no scene matches,
                // the active scene stays as it is.
                if (string.IsNullOrEmpty(activename) && SceneManager.sceneCount == 1)
                {
                    SceneManager.SetActiveScene(SceneManager.GetSceneAt(0));
                }
                else
                {
                    for (int i = 0; i < SceneManager.sceneCount; i++)
                {
                        Scene scene = SceneManager.GetSceneAt(i);
                        if (scene.name == activename)
                        {
                            SceneManager.SetActiveScene(scene);
                            break;
                        }
                    }
                }
            }
            MsgDispatcher.SendMessageDelay(GlobalEventType.UNITY_EVENT_SCENE_UNLOAD_FINISH, new object[] { scenename });
        }
    }
}
