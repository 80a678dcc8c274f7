/*
 * Runs the application's startup sequence as a coroutine. It initialises paths, layers,
 * persistence and managers, then builds the app config from the packaged file, overlaid by a copy
 * in the writable path. It applies the config's switches to logging, updating and debugging, and
 * creates the looper with networking and UpdateManager. It then chooses between the install state
 * and the loading state by comparing the app, writable-path and engine version numbers.
 * SceneDefault supplies layer numbers and the touch mask, which are resolved from layer names
 * during startup.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityCommon;
using UpdateSystem;
using Helpers;
using VELNOZO;
using ConfigData;
using ConfigJson;

using GameCore;
using Framework;
using Common;
using SceneMap;
using Lua;
using TableConfig;
using Trigger;
using Net;
using Skill;
using SkillEffect;
using SkillBuff;
using AssetBundleBuilder;
using GameData;
using LocalPersistences;
public class MainEntry : MonoBehaviour 
{
	private bool isInit = false;
	
	/// <summary>
    /// 上报bugly时用到的AppId
    /// </summary>
    const string BuglyAppIDForiOS = "";
    const string BuglyAppIDForAndroid = "YOUR_BUGLY_APP_ID";
	enum eStage
	{
		eStart	= 0,
		eEnd	= 1,
		
	}
	
	static UnityEngine.Application.LogCallback zc;
	void Start()
	{
		// Keeps running in the background and stops the screen from sleeping.
		Application.runInBackground = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(Initialize());
	}

	void OnDestroy(){
		Debug.Log ("MainEntry OnDestroy");
	}


	System.Collections.IEnumerator Initialize()
    {
        if (isInit == true)
        {
            yield break;
        }
		Debug.Log ("Start Initialize");
        // Runs before GamePath.WritablePath is read below.
        GamePath.Init();
		SceneDefault.Initialize();
		
        Singleton<LocalPersistence>.Instance().Init();
        Singleton<LocalPersistence>.Instance().LoadData();


        JsonData.Init();
        RawDataConfig.s_RootPath = GamePath.WritablePath;
		
		ManagerRoot.Create();

        TextParser.Init();
		
        MemoryManagement mem = MemoryManagement.Instance;
        yield return null;

        // loading app config. 
        string key = JsonConfigMgr.AppConfig_KEYNAME;
        string file = JsonConfigMgr.AppConfig_FILENAME;
        string path = GamePath.WritablePath + JsonConfigMgr.AppConfig_FILENAME;

        PropertiesReader AppConfig = null;
        // The packaged config is read through WWW from the streaming assets URL; a failure is only
        // logged, since the writable-path copy may still supply a config.
        string interalPath = Path.Combine(GamePath.StreamingAssetsURL, file);
        WWW req = new WWW(interalPath);
        yield return req;
        if (req.error != null)
        {
            Debug.LogError("unable to load any AppConfig " + req.error);
        }
        else
        {
            AppConfig = PropertiesReader.Load(req.text, ':');
        }
        req.Dispose();

        PropertiesReader ExternalAppConfig = null;
        if (File.Exists(path))
        {
            ExternalAppConfig = PropertiesReader.LoadFormFile(path, ':');
            if (ExternalAppConfig != null)
            {
                if (AppConfig == null)
                    AppConfig = ExternalAppConfig;
                else
                {
                    // Keys from the writable-path file replace packaged values of the same key and
                    // add new ones, so the external file overrides the packaged one.
                    foreach (var kv in ExternalAppConfig.AllProperties)
                    {
                        AppConfig.AllProperties[kv.Key] = kv.Value;
                    }
                }
            }
        }
        // With neither file loaded, startup stops here and no application state is chosen.
        if (AppConfig == null)
        {
            Debug.LogError("unable to load any AppConfig anywhere");
            yield break;
        }
        AppDataModel.SetAppConfig(AppConfig);

        int AppVersion = AppDataModel.GetAppResourceVersion();
        int openAppCount = AppDataModel.GetOpenAppCount();
        bool dataFromBundle = AppDataModel.GetDataFromeBundle();
        int WritablePathVersion = AppDataModel.GetResourceVersion();

		bool defaultEnableFileLog = false;
        GameLogger.enableFileLog = AppDataModel.AppConfig_GetBool("log.enableFileLog", defaultEnableFileLog);
        
		LuaManager.dumpStack = AppConfig.GetBool("log.dumpStack", true);
        
        // Passes the larger of the app and writable-path versions as the reported version.
        InitBuglySDK(AppVersion, Mathf.Max(AppVersion, WritablePathVersion));
		
		DeviceHelper.Initialize();
		ManagerRoot.GetRoot().gameObject.AddComponent<DeviceComponent>();


        bool bStrictMode = AppConfig.GetBool("strict_mode", false);
        // Strict mode registers error boxes with the manager.
        if(bStrictMode)
            VELNOZOManager.Instance.RegisterShowErrorBox(true);

		string AssetBundlePath = AppConfig.GetString("assetBundlePath", string.Empty);
		OptionInterface.GameLogic_ServerID_DisplayOffset = AppConfig.GetInt("serverID_DisplayOffset", 0);

        // The asset bundle platform name and paths are set from assetBundlePath before GamePath
        // dumps its paths.
        AssetBundleBuilder.Utility.SetupPlatformName(AssetBundlePath);
        GamePath.InitAssetBundlePaths();
        GamePath.DumpPaths();

        yield return new WaitForEndOfFrame();
     
		SystemManager.Instance.Init();
		Looper looper = Looper.Create();
		NetWorkUnit.NetWorkService mainNet = new NetWorkUnit.NetWorkService(0u);
		NetWorkUnit.NetworkManager.Instance.SetNetWorkService(mainNet);
		looper.AddLoopAble(GameCore.MsgDispatcher.Instance);
		looper.AddLoopAble(mainNet);
        // The looper runs the message dispatcher and the main network service added above, and
        // UpdateManager is attached to the looper's GameObject.
        looper.gameObject.AddComponent<UpdateManager>();

        LuaConst.zbsDir = AppConfig.GetString("zbsDir", string.Empty);
		// The Lua debugger can open only when zbsDir is set; openZbsDebugger is read only in that
		// case.
		if(string.IsNullOrEmpty(LuaConst.zbsDir))
		{
			LuaConst.openLuaDebugger = false;
		}
		else
		{
			LuaConst.openLuaDebugger = AppConfig.GetBool("openZbsDebugger", false); 
		}
		
        UpdateDefines.useBestHTTP = AppConfig.GetBool("updateManager.useBestHTTP", false);
		UpdateDefines.logWWW = AppConfig.GetBool("updateManager.logWWW", true);
        WWWLoader.Log = AppConfig.GetBool("updateManager.WWWLoader.Log", false);
        UpdateDefines.IsSaveAsJson = AppConfig.GetBool("updateManager.isSaveAsJson", false);
        UpdateDefines.UpdateLog = AppConfig.GetBool("updateManager.updateLog", false);

        UpdateDefines.UpdateLogFile = AppConfig.GetBool("updateManager.updateLogFile", false);
        
        // Set here from the config, but replaced by visibleLog.www when visible logging is
        // enabled.
        UpdateDefines.logWWWOnGUI = AppConfig.GetBool("updateManager.logWWWOnGUI", false);
        UIManager.supportToastLog = AppConfig.GetBool("supportToastLog", false);
        ReleaseAssetController.supportToastLog = AppConfig.GetBool("supportToastLog.releaseAsset",false);
        
		MapLoader.EnableLog = AppConfig.GetBool("MapLoader.enableLog", false) ;
        VisibleLogger.enableLog = AppConfig.GetBool("visibleLog.enable", false);
        if (VisibleLogger.enableLog)
        {
            if (AppConfig.GetBool("visibleLog.log", false))
                Application.logMessageReceived += VisibleLogger.OnLogMessageReceived;
			VisibleLogger.logEffect = AppConfig.GetBool("visibleLog.effect", false);
			VisibleLogger.logEntity = AppConfig.GetBool("visibleLog.entity", false);
            VisibleLogger.logWWW = AppConfig.GetBool("visibleLog.www", false);
            UpdateDefines.logWWWOnGUI = VisibleLogger.logWWW;
        }
        else
        {
            // With visible logging off, the VisibleLogger component is disabled.
            VisibleLogger.Instance.enabled = false;
        }
        
		Debug.LogFormat("AppVersion = {0} WritablePathVersion = {1} openAppCount = {2} dataFromBundle = {3}",
            AppVersion, WritablePathVersion, openAppCount, dataFromBundle);

        #region UI_ROOT
        GameObject ui_root = GameObject.Find("GUI_ROOT");
        // Keeps the GUI_ROOT object alive across scene loads.
        DontDestroyOnLoad(ui_root);
        #endregion

        yield return new WaitForEndOfFrame();
        // judge if goto updating
        string U3DVesionKey = "UnityEngine.version";
        int appU3DVersion = AppDataModel.AppConfig_GetInt(U3DVesionKey, 0);
        int localU3DVersion = AppDataModel.GetVersionJsonByKey(U3DVesionKey, 0);
        // Install runs in any of these cases: the app version is 0, the app was never opened, the
        // packaged version is newer than the writable path's, no engine version is stored locally,
        // or the packaged engine version is newer. For example, AppVersion 120 with
        // WritablePathVersion 118 goes to install, while 120 and 120 with matching engine versions
        // and openAppCount 3 goes to loading.
        if (AppVersion == 0 || openAppCount <= 0 || AppVersion > WritablePathVersion || localU3DVersion == 0 || appU3DVersion > localU3DVersion)
        {
            // need install pkg or from pkg then goto firstInstall
            FirstInstallScript.sAppVersion = AppVersion;
            FirstInstallScript.sWritablePathVersion = WritablePathVersion;
            ApplicationStateController.ChangeState(ApplicationStateController.eApplicationState.eInstall);
        }
        else
        {
            // need update data then goto updating
            openAppCount++;
            AppDataModel.SetOpenAppCount(openAppCount);

            ApplicationStateController.ChangeState(ApplicationStateController.eApplicationState.eLoading);
        }
        yield break;
    }

    void InitBuglySDK(int appVersion, int version)
    {
        // Version 120 gives 120.build15; the build suffix is fixed.
        string app_version = string.Format("{0}.build{1}", version, 15);
		var bugly = TencentBugly.Instance;
        bugly.SetAppVersion(app_version);
    }

    void InitUWAGOT()
    {
    }
}
//场景里静态可设置参数
public static class SceneDefault
{
    /// <summary>
    /// Default layer numbers, overwritten by name lookups in Initialize during startup; TOUCHMASK
    /// is built from whichever values are current when it is computed.
    /// </summary>
    public const int LAYER_DEFAULT = 0;

    public static int LAYER_TOUCH_GROUND = 8;
    public static int LAYER_NAV = 9;
    public static int LAYER_ACTOR = 10;
    public static int LAYER_PLAYER = 11;
    public static int LAYER_SHADOWCAST = 14;
    public static int LAYER_SHADOWRECEIVE = 15;

    
	public static int LAYER_3DGUI	= 20;
	public static int LAYER_OUTUI	= 21;
	public static int LAYER_WALL	= 23;


    //假如镜头要限位不能超过场景迷雾，需要把场景放在Layer：SCENE_VISIBLE里
    //镜头能看见的，都是放在Layer：SCENE_INVISIBLE里
	public static int LAYER_SCENE_VISIBLE  = 24;
	public static int LAYER_SCENE_INVISIBLE  = 25;

    #region "显示3d UI窗口层"
    public static int LAYER_UI3D_SHOWCASE0 = 13;
    public static int LAYER_UI3D_SHOWCASE1 = 16;
    public static int LAYER_UI3D_SHOWCASE2 = 18;
    public static int LAYER_UI3D_SHOWCASE3 = 19;
    #endregion

	public static int TOUCHMASK = (1 << LAYER_TOUCH_GROUND)|(1 << LAYER_NAV)|(1 << LAYER_ACTOR);
    public static byte EFFECT_MAX_LOD = 100;


	public static void Initialize()
	{
        LAYER_TOUCH_GROUND = UnityEngine.LayerMask.NameToLayer("TouchGroundLayer");
        LAYER_NAV = UnityEngine.LayerMask.NameToLayer("NavMeshLayer");
        LAYER_ACTOR = UnityEngine.LayerMask.NameToLayer("ActorLayer");
        LAYER_PLAYER = UnityEngine.LayerMask.NameToLayer("PlayerLayer");
        LAYER_SHADOWCAST = UnityEngine.LayerMask.NameToLayer("ShadowCaster");
        LAYER_SHADOWRECEIVE = UnityEngine.LayerMask.NameToLayer("ShadowReceiver");
        LAYER_3DGUI = UnityEngine.LayerMask.NameToLayer("3DGUI");
        LAYER_OUTUI = UnityEngine.LayerMask.NameToLayer("OutUI");
        LAYER_WALL = UnityEngine.LayerMask.NameToLayer("WALL");
        LAYER_SCENE_VISIBLE = UnityEngine.LayerMask.NameToLayer("SCENE_VISIBLE");
        LAYER_SCENE_INVISIBLE = UnityEngine.LayerMask.NameToLayer("SCENE_INVISIBLE");
        // Recomputed because the field initializer built the mask from the default layer numbers.
        // A missing layer name makes NameToLayer return -1, and 1 << -1 sets bit 31 because C#
        // masks the shift count.
        TOUCHMASK = (1 << LAYER_TOUCH_GROUND)|(1 << LAYER_NAV)|(1 << LAYER_ACTOR);
	}
}
