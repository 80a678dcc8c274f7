/*
 * Drives the startup loading screen: on Start it can first mirror a remote directory listing into
 * the writable path, then runs one coroutine chain that initializes asset bundles, TextMeshPro
 * settings, shaders, preload lists, behavior trees, action data and sprite tables, and finally
 * loads the general preload list. Progress reaches the UI two ways: direct
 * OnLoadingProgress(index, max, message) calls and MsgDispatcher events. FixedUpdate eases the
 * slider toward the latest target. PreloadLoader is the enumerator that lets these coroutines wait
 * for batches of asynchronous asset loads. Once the general assets and shaders finish,
 * DestoryChecker destroys this component, which removes its listeners.
 */
using GameCore;
using GameLogic;
using AssetBundleBuilder;
using System.Collections;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UpdateSystem;
using ConfigData;
using Loaders;
using System;
using Common;
using CustomShaders;
using System.IO;
using GameState;
using GameEffects;

namespace GameDLL
{
	public class LoadingScript : MonoBehaviour
	{
        public enum LoadingStage
        {
            eNone,
            eInitModelAndControls,
            eInitAssetBundles,
            eLoadingConfigs,
            eFinish,
        }

		public string NextScene = "Login";
		GameObject m_AssetBundleInitializer;
		internal bool m_bStartLoadNextScene = false;
		public Slider m_LoadingProgress;
		public Text m_LoadingText;
		public Text m_ProgressValueText;

        float loadingProgress = 0;
        LoadingStage loadingStage;

        bool IsRegEvent = false;

        bool isDebug = false;

        List<string> DebugText;

        string debugUploadUrl;

        bool DebugLoadDone = false;
        int loadCount = 0;

        int nSerializedGOToLoaded = 0;

        #region Importent object
        public GameObject[] m_LoadedGameObject = null;
        #endregion

        #region core load items
        public class SerializedGO
        {
            public string ab;
            public string asset;
            public string parent;
        }
        #endregion

        /// <summary>
        /// While true, FixedUpdate moves the slider one percent per fixed step toward
        /// progressValue, and OnLoadingProgress leaves the slider alone; DoLoading clears this just
        /// before reporting 100, so the bar jumps straight to the end.
        /// </summary>
        private bool isProgressAnimation = true;

        /// <summary>
        /// Target percentage from 0 to 100, set by OnLoadingProgress; mProgressValue is the value
        /// currently shown and only ever climbs toward it.
        /// </summary>
        private int progressValue = 0;


        private Vector2 scrollPosition = Vector2.zero;
		private int mProgressValue = 0;
		/// <summary>
		/// Passing the component keeps its GameObject alive across scene loads, so the loading
		/// coroutines and progress listeners keep running after the scene changes.
		/// </summary>
		void Awake()
		{
            DontDestroyOnLoad(this);
        }

        void Start()
        {
            // Debug mirroring needs both the develop flag and a non-empty develop_upload_url; if
            // either is missing, loading starts at once in this frame.
            var config = AppDataModel.GetAppConfig();
            isDebug = config.GetBool("develop", false);
            debugUploadUrl = config.GetString("develop_upload_url", string.Empty);

            if (!isDebug || string.IsNullOrEmpty(debugUploadUrl))
			{
                DebugLoadDone = false;
                loadCount = 0;
                DoStart();
            }
            else
            {
                // Otherwise DownloadFilesRoot downloads the whole remote tree first and calls
                // DoStart only afterwards, so every loading step runs after the files are written.
                StartCoroutine(DownloadFilesRoot(debugUploadUrl));
            }
        }

		/// <summary>
		/// Registers the asset-bundle progress listener before starting DoLoading. StartCoroutine
		/// runs DoLoading synchronously up to its first yield, so at least DLLLoader.Initialize
		/// runs before EntityDefines.Init and SubscribeEvent.
		/// </summary>
		void DoStart()
		{
            ActorStateMachineControllerBase.InitActionKeyHash();
            ParticleSystemAnimatorController.InitHash();
            Debug.Log("LoadingScript : start");

            m_bStartLoadNextScene = true;
            Language.Init();

            MsgDispatcher.AddEventListener(GlobalEventType.INIT_ASSET_BUNDLE_PROGRESS, OnAssetBundleInitLoadingProgress);

            LevelLoadingManager.Initialize();

            // 加载general内容
            StartCoroutine(DoLoading());

            ConfigData.EntityDefines.Init();

            SubscribeEvent();
        }

        /// <summary>
        /// Creates DebugText and walks the remote tree from its root with an empty relative path.
        /// It then sets DebugLoadDone and continues normal startup through DoStart, even if the
        /// walk hit a request error.
        /// </summary>
        IEnumerator DownloadFilesRoot(string url)
        {
            DebugText = new List<string>();
            yield return DownloadFiles(url, string.Empty);
            DebugLoadDone = true;
            DoStart();
        }

        /// <summary>
        /// Treats the response at url as an HTML directory listing parsed as XML, where each list
        /// entry's anchor text is a file or subfolder name. Subfolders, marked by a trailing slash,
        /// are walked recursively with parent extended by that name, so file b.bytes inside folder
        /// a/ is saved as WritablePath + "a/b.bytes". A failed listing request logs, records the
        /// error and ends only this level of the walk.
        /// </summary>
        IEnumerator DownloadFiles(string url, string parent)
        {
            WWW filereq = new WWW(string.Format("{0}{1}", url, string.Empty));
            yield return filereq;
            string content = null;
            if (!string.IsNullOrEmpty(filereq.error))
            {
                DebugText.Add(filereq.error);
                Debug.LogErrorFormat("load failed {0} {1}", url, filereq.error);

                DebugLoadDone = true;
                yield break;
            }

            content = filereq.text;

            // Keeps the text from the first newline onward, newline included, and parses that
            // remainder as XML; XmlResolver is null, so no external DTD or entity is fetched while
            // parsing.
            int index = content.IndexOf("\n");
            content = content.Substring(index, content.Length - index);
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(content);
            System.Xml.XmlNodeList xmlNodeList = xml.SelectSingleNode("html/body/ul").ChildNodes;

            foreach (System.Xml.XmlElement xl1 in xmlNodeList)
            {
                System.Xml.XmlNode nn = xl1.SelectSingleNode("a");
                string filename = nn.InnerText.Trim();
                // Skips the listing's back link and any .svn entries; names are compared after
                // trimming surrounding whitespace.
                if (filename == "Parent Directory")
                {
                    continue;
                }

                if (filename.Contains(".svn"))
                {
                    continue;
                }

                if (filename.EndsWith("/"))
                {
                    yield return DownloadFiles(url + filename, parent + filename);
                }
                else
                {
                    string filedlurl = string.Format("{0}{1}", url, filename);
                    WWW req = new WWW(filedlurl);
                    yield return req;
                    // Only responses with a byte array are written; CheckFileSavePath is called on
                    // the target path first, and WriteAllBytes overwrites an existing file there.
                    if (req.bytes != null)
                    {
                        string filepath = string.Format("{0}{1}{2}", Common.GamePath.WritablePath, parent, filename);
                        Debug.Log(filepath);
                        Common.FileHelper.CheckFileSavePath(filepath);
                        File.WriteAllBytes(filepath, req.bytes);
                        DebugText.Add(filepath);
                        loadCount++;
                    }
                }
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// Waits on the same generalAsset and shadereq enumerators that DoLoading waits on, then
        /// destroys this component rather than its GameObject, which runs OnDestroy and removes the
        /// listeners. PreloadLoader.MoveNext only reads isDone, so several coroutines polling the
        /// same instance do not disturb each other.
        /// </summary>
        IEnumerator DestoryChecker()
        {
            yield return generalAsset;
            yield return shadereq;
            UnityEngine.Object.Destroy(this);
        }

        /// <summary>
        /// Waits for InitializeAssetBundle as a nested coroutine, so shadereq is assigned before it
        /// is started below. Effect configs, ballistics, the sound data source and
        /// GameModeManager's loading hook follow. The general preload list and the shaders then
        /// load in parallel, and only after both finish is the battle UI message sent and progress
        /// forced to 100.
        /// </summary>
        IEnumerator DoLoading()
        {
            DLLLoader.Initialize();

            var initAB = InitializeAssetBundle();
            yield return initAB;

            //加载特效配置表，为了在modemanager加载前
            GameObject game_EffectMgr = new GameObject("#GameEffectMgr");
            GameEffectMgr e = game_EffectMgr.AddComponent<GameEffectMgr>();
            e.LoadConfigs();

            Singleton<EffectBallisticsManager>.Instance().Init();

            SoundManager.Instance.SetAssetDataSource(new SoundDataModel());

            GameModeManager.Instance.OnApplicationLoading();

            // PreLoadGeneralAssetAsync contains no yield, so this call builds the PreloadLoader
            // and issues every load request immediately; StartCoroutine only begins polling it.
            generalAsset = PreLoadGeneralAssetAsync();
            StartCoroutine(generalAsset);

            StartCoroutine(shadereq);

            StartCoroutine(DestoryChecker());

            yield return generalAsset;
            yield return shadereq;
            MsgDispatcher.SendMessageDelay(GlobalEventType.TAKE_BATTLEUI_FROM_POOL);

            isProgressAnimation = false;
            OnLoadingProgress(100, 100, "正在进入游戏...");
        }

        void PreloadScene()
        {
            MsgDispatcher.SendMessageDelay(GlobalEventType.PRELOAD_SCENE, "Login");
        }

        void LateUpdate()
		{

		}

        /// <summary>
        /// Raises the displayed value by one per fixed step, never lowers it, and caps it at 100.
        /// Example: with target 70 and 60 shown, the bar takes ten steps; a later target of 60 from
        /// an asset-bundle event only stops the climb, so the bar never moves backward while
        /// animating.
        /// </summary>
        void FixedUpdate()
        {
            if (m_LoadingProgress != null && isProgressAnimation)
            {
                if (mProgressValue < progressValue)
                {
                    mProgressValue++;
                }
                mProgressValue = Mathf.Min(mProgressValue, 100);
                m_LoadingProgress.value = mProgressValue / 100f;
                m_ProgressValueText.text = mProgressValue + "%";
            }
        }

        void OnLevelLoaded(int level)
		{

		}

		/// <summary>
		/// Runs the whole InitializeAssetBundle sequence as its own coroutine, without the steps
		/// DoLoading adds after it.
		/// </summary>
		protected void OnLuaUpdateFinish(object[] parms)
		{
			StartCoroutine(InitializeAssetBundle());
		}

        private IEnumerator generalAsset;
        private IEnumerator shadereq;

        /// <summary>
        /// load config files asynchronously
        /// </summary>
        /// <returns></returns>
        IEnumerator InitializeAssetBundle()
        {
            // Order: bundle manifest, TextMeshPro settings, shader request, AssetbundleProperty
            // startup, important preload list, behavior trees, action data, then sprite and
            // teleport tables. The direct progress reports here go 50, 60, 70, 95, 95.
            OnLoadingProgress(50, 100, "正在进入游戏.");

            // A null request from StartLoading is only logged as an error; the rest of the
            // sequence still runs.
            var request = AssetBundleCacheManager.StartLoading();
            if (request != null)
            {
                yield return StartCoroutine(request);
                Debug.Log("Initialize AssetBundleManifest ok");
            }
            else
            {
                Debug.LogError("Initialize AssetBundleManifest error");
            }
            OnLoadingProgress(60, 100, "正在进入游戏..");
            InitTMP();
            OnLoadingProgress(70, 100, "正在进入游戏...");

            // Only creates the shader loading enumerator with the configured LoadShaderCount,
            // default 2; DoLoading starts and awaits it later.
            shadereq = CustomShaders.ShaderManager.Instance.LoadShader("shader.ab", AppDataModel.AppConfig_GetInt("LoadShaderCount", 2));

            OnLoadingProgress(95, 100, "正在进入游戏.");

            // StartupApplication runs before PreLoadImportentAssetAsync reads
            // ImportentAssetBundlePreloadList from the same singleton.
            var abpi = Singleton<AssetbundleProperty>.Instance();
            abpi.StartupApplication();


            var importentAsset = PreLoadImportentAssetAsync();
            StartCoroutine(importentAsset);

            // Resumes only after every important preload callback has arrived and the instantiated
            // objects have been activated.
            yield return importentAsset;

            // Each Init call is followed by its request coroutine, started and awaited in turn;
            // the onProgress handlers are empty, so these stages do not move the progress bar.
            Loaders.ExternalBehaviorTreeManager.Init();

            var ebtreq = new ExternalBehaviorTreeManagerRequest();

            ebtreq.onProgress += (i,c)=> {
        };
            yield return StartCoroutine(ebtreq);

            ActionDataSourceLoader.Init();

            var actreq = new ActionDataSourceLoaderRequest();

            actreq.onProgress += (i,c)=> {
        };
            yield return StartCoroutine(actreq);

            OnLoadingProgress(95, 100, "正在进入游戏..");

            Singleton<SpriteConfig>.Instance().ReadSpriteAtlas(Common.GamePath.WritablePath, "config/lookup/spritealtas.bytes");
            Singleton<SpriteConfig>.Instance().ReadSpriteAnimation(Common.GamePath.WritablePath, "config/lookup/sprite_animations.bytes");
            Singleton<AStarPathFinder.TeleportModel>.Instance().InitData();
            // The asset-bundle progress listener is removed only here, at the end of the sequence;
            // the LOADING_PROGRESS listener stays until OnDisable or OnDestroy.
            MsgDispatcher.RemoveEventListener(GlobalEventType.INIT_ASSET_BUNDLE_PROGRESS, OnAssetBundleInitLoadingProgress);
		}
        #region loading stage 12%
        /// <summary>
        /// Converts index/maxi to a target percentage; for example, 60/100 gives 0.6 and
        /// progressValue 60. Nothing happens when the slider is unassigned. m_LoadingText and
        /// m_ProgressValueText are used without a null check, so they must be assigned whenever the
        /// slider is. The direct write shows, for example, "100%".
        /// </summary>
        void OnLoadingProgress(int index, int maxi, string message)
		{
			if (m_LoadingProgress != null)
			{
				m_LoadingText.text = message;
				float currentProgress = (float)index / (float)maxi;
                progressValue = (int)(currentProgress * 100);
                if(!isProgressAnimation)
                {
                    m_LoadingProgress.value = currentProgress;
                    m_ProgressValueText.text = (currentProgress * 100) + "%";
                }
			}
		}

		/// <summary>
		/// Maps asset-bundle initialization event codes 1 to 4 to 60, 65, 70 and 75 percent and
		/// ignores other codes. args[0] must be a boxed int, because the unboxing cast throws for
		/// any other type.
		/// </summary>
		void OnAssetBundleInitLoadingProgress(params object[] args)
		{
			int progressType = (int)args[0];
			switch (progressType)
			{
				case 1:
					OnLoadingProgress(60, 100, "正在进入游戏.");
					break;
				case 2:
					OnLoadingProgress(65, 100, "正在进入游戏..");
					break;
				case 3:
					OnLoadingProgress(70, 100, "正在进入游戏...");
					break;
				case 4:
					OnLoadingProgress(75, 100, "正在进入游戏.");
					break;
			}
		}
        #endregion

        #region UnityFunc
        void OnDestroy()
		{
            UnsubscribeEvent();
			Debug.Log("LoadingScript : OnDestroy");
			Destroy(m_AssetBundleInitializer);
			m_AssetBundleInitializer = null;
		}

		void OnDisable()
		{
            UnsubscribeEvent();
        }
        #endregion
        #region UI_event
        void SubscribeEvent()
        {
            IsRegEvent = true;
            MsgDispatcher.AddEventListener(GlobalEventType.LOADING_PROGRESS, OnLoadingProgress);
        }

        /// <summary>
        /// Both OnDisable and OnDestroy call this; IsRegEvent turns the second call into a no-op
        /// and skips removal if SubscribeEvent never ran.
        /// </summary>
        void UnsubscribeEvent()
        {
            if (!IsRegEvent) return;
            IsRegEvent = false;
            MsgDispatcher.RemoveEventListener(GlobalEventType.LOADING_PROGRESS, OnLoadingProgress);
        }

        /// <summary>
        /// Handles LOADING_PROGRESS: args[0] must be a boxed float fraction and args[1] a string. A
        /// negative fraction, such as the -1f sent by LoadScene.LoadFinish, updates only the
        /// message. This path writes the slider directly and changes neither progressValue nor the
        /// percentage text.
        /// </summary>
        void OnLoadingProgress(params object[] args)
		{
			string message = (string)args[1];
            if (!string.IsNullOrEmpty(message) && m_LoadingText != null)
                m_LoadingText.text = message;
			float currentProgress = (float)args[0];
			if (currentProgress >= 0 && m_LoadingProgress != null)
				m_LoadingProgress.value = currentProgress;
		}
        #endregion

        /// <summary>
        /// Passes the TextMeshPro settings bundle and asset names from app config to
        /// TMP_Settings.CreateInstanceFromAssetBundle, with defaults ui/textmeshpro_pak.ab and TMP
        /// Settings.
        /// </summary>
        void InitTMP()
        {
            var config = AppDataModel.GetAppConfig();
            string tmp_assetbundleName = config.GetString("TMP_AssetBundleName", "ui/textmeshpro_pak.ab");
            string tmp_settingAssetName = config.GetString("TMP_SettingsAssetName", "TMP Settings");


            TMPro.TMP_Settings.CreateInstanceFromAssetBundle(tmp_assetbundleName, tmp_settingAssetName);
        }

        #region PreLoad
        /// <summary>
        /// Neither preload helper yields; each returns a PreloadLoader whose constructor has
        /// already issued all loads for its list.
        /// </summary>
        IEnumerator PreLoadImportentAssetAsync()
        {
            var abpi = Singleton<AssetbundleProperty>.Instance();
            var toLoadList = abpi.ImportentAssetBundlePreloadList;

            return new PreloadLoader(toLoadList);
        }

        IEnumerator PreLoadGeneralAssetAsync()
        {
            var abpi = Singleton<AssetbundleProperty>.Instance();
            var toLoadList = abpi.GeneralAssetBundlePreloadList;

            return new PreloadLoader(toLoadList);
        }

        /// <summary>
        /// Hand-written coroutine enumerator: MoveNext returns true until all loads have reported
        /// back, and Current is null, so a waiting coroutine checks again on the next frame.
        /// </summary>
        public class PreloadLoader : IEnumerator
        {

            bool isDone = false;
            /// <summary>
            /// Number of load callbacks still outstanding; every callback decrements it, including
            /// those with a null result.
            /// </summary>
            int toLoadedCount = 0;

            List<GameObject> loadedGameObject;

            public PreloadLoader(List<AssetbundleProp> toLoadList)
            {
                DoPreloadAction(toLoadList);
            }

            void DoPreloadAction(List<AssetbundleProp> toLoadList)
            {
                // An empty list is done at once; loadedGameObject then stays null, and this does
                // no harm because CheckIsDone is only reached from load callbacks.
                if (toLoadList.Count <= 0)
                {
                    isDone = true;
                    return;
                }

                loadedGameObject = new List<GameObject>();
                toLoadedCount = toLoadList.Count;

                for (int index = 0; index < toLoadList.Count; index++)
                {
                    var assetProp = toLoadList[index];
                    var resultCount = 1;

                    // GameObject entries are instantiated when they arrive, ObjectArray entries go
                    // through LoadAssetList with only the bundle name, and anything else loads a
                    // single Object; an empty assetName is passed as null.
                    if (assetProp.type == AssetbundleProp.eType.GameObject)
                    {
                        AssetLoader.LoadAssetAsGameObject(new object[] { assetProp, index },
                            assetProp.abname, string.IsNullOrEmpty(assetProp.assetName) ? null : assetProp.assetName, true,
                            resultCount,
                            OnAssetGameObject, null, eABLoadPriority.eMid);
                    }
                    else if (assetProp.type == AssetbundleProp.eType.ObjectArray)
                    {
                        AssetLoader.LoadAssetList<UnityEngine.Object>(new object[] { assetProp }, assetProp.abname, true, OnAssetObjectArray);
                    }
                    else
                    {
                        AssetLoader.LoadAsset<UnityEngine.Object>(new object[] { assetProp },
                            assetProp.abname, string.IsNullOrEmpty(assetProp.assetName) ? null : assetProp.assetName, true,
                            resultCount,
                            OnAssetObject, null, eABLoadPriority.eMid);
                    }
                }
            }

            /// <summary>
            /// When the count reaches zero, it activates all instantiated objects in one pass after
            /// the last load, and only then marks the loader done.
            /// </summary>
            void CheckIsDone()
            {
                if (toLoadedCount <= 0)
                {

                    for (int i = 0; i < loadedGameObject.Count; i++)
                    {
                        var obj = loadedGameObject[i];
                        if (obj != null)
                            obj.SetActive(true);
                    }

                    isDone = true;
                }
            }

            /// <summary>
            /// Clears unloadFlag on the asset reference, counts the load as finished and
            /// instantiates a copy of the prefab. When a bootRoot is set, the copy is parented
            /// under the object of that name found by GameObject.Find, keeping its local transform
            /// values, and placed at prop.siblingIndex.
            /// </summary>
            void OnAssetGameObject(object[] args, GameObject prefab, IAssetRef assetRef)
            {
                assetRef.unloadFlag = false;
                toLoadedCount--;
                if (prefab != null)
                {
                    var prop = args[0] as AssetbundleProp;

                    string bootRoot = prop.bootRoot;
                    GameObject loadedObj = GameObject.Instantiate(prefab);

                    if (!string.IsNullOrEmpty(bootRoot))
                    {
                        Transform objParent = GameObject.Find(bootRoot).transform;
                        loadedObj.transform.SetParent(objParent, false);
                        loadedObj.transform.SetSiblingIndex(prop.siblingIndex);
                    }

                    loadedGameObject.Add(loadedObj);
                }

                CheckIsDone();
            }

            void OnAssetObject(object[] args, UnityEngine.Object prefab, IAssetRef assetRef)
            {
                assetRef.unloadFlag = false;
                toLoadedCount--;

                CheckIsDone();
            }

            void OnAssetObjectArray(object[] args, UnityEngine.Object[] prefab, IAssetRef assetRef)
            {
                assetRef.unloadFlag = false;
                toLoadedCount--;

                CheckIsDone();
            }

            public object Current
            {
                get
                {
                    return null;
                }
            }

            public bool MoveNext()
            {
                return !isDone;
            }

            public void Reset()
            {

            }
        }
        #endregion
    }
}
