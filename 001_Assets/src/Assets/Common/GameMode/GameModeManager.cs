/*
 * Runs the game's top-level lifecycle from one persistent component. At startup it registers
 * global listeners, switches between GameMode components on its own GameObject, and wraps scene
 * and level loads by pausing, then resuming, the HUD, the map camera and performance tracking.
 * Application state changes reach OnApplicationStateChange, which calls EnterGameState,
 * LeaveGameState or QuitApp, and each of these fans out to the registered listener lists.
 * StartLuaApplication builds a Lua function table, which is later called by slot index on pause,
 * resume, start and quit. OnApplicationLoading fills the listener list that the enter, leave,
 * startup and quit paths walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using ConfigData;
using VELNOZO;
using GameCore;
using System;
using Common;
using UnityCommon;
using Cameras;
using GameEffects;
using GameLogic;
namespace GameState
{
    public class GameModeManager : MonoBehaviour, ApplicationStateController.IAppliactionStateEvent {
		public string CurrentModeName = string.Empty;
		public bool EnableShadowLight = false ;
		public Light ShadowLight ;
		/// <summary>
		/// EnterGameState copies HeartBeatInterval and LantencyInterval into HeartBeatDeltaTime and
		/// LantencyDeltaTime; nothing in this class decrements those counters.
		/// </summary>
		public float HeartBeatInterval = 30.0f;
		public float LantencyInterval = 6 ;
		/// <summary>
		/// Assigned in Awake, so it is null until Awake has run; the last instance to wake
		/// overwrites it.
		/// </summary>
		public static GameModeManager Instance;
		[AdvancedInspector.Inspect]
		internal GameMode CurrentMode;
		[HideInInspector]
		public float HeartBeatDeltaTime;
		[HideInInspector]
		public float LantencyDeltaTime;
		[AdvancedInspector.Inspect]
		public float DisconnectTime = 30.0f;
		/// <summary>
		/// Stays at DateTime.MinValue until the first pause, so a resume with no earlier pause logs
		/// a very large sleep time.
		/// </summary>
		public DateTime PausedTime = DateTime.MinValue;


		/// <summary>
		/// Filled by RegisterControl. Enter, leave and startup call these listeners in insertion
		/// order, while QuitApp calls them in reverse order.
		/// </summary>
		public List<IGameStateListener> GameStateListeners = new List<IGameStateListener>();
		public List<IOnGameModeChangedListener> OnGameModeChangedListeners = new List<IOnGameModeChangedListener>();
		public List<ISceneMapListener> mSceneMapListeners = new List<ISceneMapListener>();

		/// <summary>
		/// Set by Unity's pause and focus callbacks and cleared again in OnEnable, so they only
		/// reflect events since the component was last enabled.
		/// </summary>
		public bool IsApplicationPause = false;
		public bool IsApplicationFocus = false ;

		public List<string> WindowsShowOnEnterGameMode = new List<string>();

		[AdvancedInspector.Inspect]
		private BehaviorTreeProxy mGameModeTree;
		private ActionSystem.ActionManager mMainActionMgr = null ;
        
        /// <summary>
        /// Null until StartLuaApplication runs, and null again after QuitApp. The code calls slot 3
        /// right after creation, slot 1 on pause, slot 2 on resume and slot 0 on quit.
        /// </summary>
        Lua.LuaFunctionTable mLuaFunctionTable;

		void GC_Collect()
		{
			// Called last in LeaveGameState, after the scene map, effects and asset pool caches
			// have been cleared.
			ReleaseAssetController.UnloadUnusedAssets () ;
        }

		void Awake()
		{
			Instance = this;
			
			// Every mode starts disabled so that only the one ChangeMode picks is ever enabled.
			// The manager disables itself so that Update's timeout tick does not run before
			// EnterGameState.
			GameMode[] modes = gameObject.GetComponents<GameMode>();
			foreach(GameMode mode in modes)
			{
				mode.enabled = false;
			}
			this.enabled = false;
	
			// Keeps the manager and all its mode components alive across scene loads.
			DontDestroyOnLoad(this.gameObject);

			mGameModeTree = gameObject.GetComponent<BehaviorTreeProxy>();
			mMainActionMgr = gameObject.GetComponent<ActionSystem.ActionManager>();

			// Registers with ApplicationStateController so that OnApplicationStateChange receives
			// state transitions.
			ApplicationStateController.m_Events.Add ( this ) ;
		}


		public void AddOnGameModeChangedListener(IOnGameModeChangedListener l)
		{
			OnGameModeChangedListeners.Add(l); 
		}

		public void RemoveOnGameModeChangedListener(IOnGameModeChangedListener l)
		{  
			OnGameModeChangedListeners.Remove(l);
		}

		public void RegisterControl(IGameStateListener control)
		{
			GameStateListeners.Add(control);
		}

		void OnEnable()
		{
			IsApplicationPause = false;
			IsApplicationFocus = false ;
		}

		void OnApplicationPause(bool pauseStatus)
		{
			IsApplicationPause = pauseStatus;

			// A pause records the time and calls Lua slot 1. A resume logs the elapsed
			// milliseconds and calls Lua slot 2. Each Lua call happens only if the table exists.
			if (pauseStatus){
				PausedTime = DateTime.Now;
				if (mLuaFunctionTable != null) 
				{
					mLuaFunctionTable.Call(1);
				}
			}else{
				TimeSpan delta = DateTime.Now - PausedTime;
				Debug.LogFormat("Application Sleep {0}ms", delta.TotalMilliseconds);
				if (mLuaFunctionTable != null) 
				{
					mLuaFunctionTable.Call(2);
				}
			}
		}

		void OnApplicationFocus (bool focusStatus) 
		{
			IsApplicationFocus = focusStatus;
		}


		void Update()
		{
			// Runs only while the component is enabled, that is, between EnterGameState and
			// LeaveGameState.
			Framework.GameInterface.TimeoutCheckTick();
		}

		public void EnterGameState()
		{
			this.enabled = true;
			HeartBeatDeltaTime = HeartBeatInterval;
			LantencyDeltaTime = LantencyInterval;
			for (int ii=0; ii<GameStateListeners.Count; ++ii)
			{
				IGameStateListener listener = GameStateListeners[ii];
				listener.EnterGameState();
			}
		}

		public void EnterSceneMap( bool param ) 
		{
			for (int ii=0; ii<mSceneMapListeners.Count; ++ii)
			{
				ISceneMapListener listener = mSceneMapListeners[ii];
				listener.EnterSceneMap(param);
			}
		}

		public void LeaveSceneMap( bool param )
		{
			for (int ii=0; ii<mSceneMapListeners.Count; ++ii)
			{
				ISceneMapListener listener = mSceneMapListeners[ii];
				listener.LeaveSceneMap(param) ;
			}
		}

		/// <summary>
		/// ChangeMode calls this only when going from no current mode to a found mode; it reads
		/// VELNOZOManager.Instance and keeps nothing.
		/// </summary>
		public void EnterFirstGameMode()
		{
			VELNOZOManager mgr = VELNOZOManager.Instance;
		}

		public void LeaveGameState()
		{
			// Passing null makes LeaveCurrentMode run BeforeStartLoading and send a LeaveGameMode
			// message with no argument before the mode is torn down.
			LeaveCurrentMode(null);
			this.enabled = false;
			for (int ii=0; ii<GameStateListeners.Count; ++ii)
			{
				IGameStateListener listener = GameStateListeners[ii];
				listener.LeaveGameState();
			}

			Framework.SceneInterface.ClearSceneMap();
			SharedSingletonBehaviour<GameEffectMgr>.Instance.OnLeaveScene();
			Loaders.AssetPoolLoader.ClearAllCache();
			GC_Collect();
		}

		/// <summary>
		/// Picks the first GameMode component whose GameModeName equals newModeName. If none
		/// matches, newMode is null. For example, with "Town" current and "Battle" requested but
		/// not present, Town is left through LeaveCurrentMode(null), the HUD is paused, and the
		/// manager ends with no current mode and sends no enter message.
		/// </summary>
		public void ChangeMode(string newModeName)
		{
			GameMode[] gameModeComponents = gameObject.GetComponents<GameMode>();
			GameMode newMode = null;
			
			for (int gmi = 0; gmi < gameModeComponents.Length; gmi++)
			{
				GameMode gameModeComponent = gameModeComponents[gmi];
				if (gameModeComponent.GameModeName == newModeName)
				{
					newMode = gameModeComponent;
					break;
				}
			}

			var oldMode = CurrentMode;
			// Asking for the current mode again, or asking for a missing name while no mode is
			// active, returns without sending any message.
			if (oldMode == newMode)
			{
				return;
			}
			if (CurrentMode == null && newMode != null)
			{
				EnterFirstGameMode();
			}

			
			LeaveCurrentMode(newMode);

			// Uses Unity's object truth test, which is also false for a destroyed component.
			if (newMode)
			{
				CurrentMode = newMode;
				CurrentModeName = CurrentMode.GameModeName;
				// EnterMode receives the previous mode and runs before the component is enabled,
				// so the mode's own Update never runs ahead of its setup.
				CurrentMode.EnterMode(oldMode);
				CurrentMode.enabled = true;
				for (int ii=0; ii<OnGameModeChangedListeners.Count; ++ii)
				{
					OnGameModeChangedListeners[ii].OnGameModeChanged(oldMode, newMode);
				}

				if (oldMode == null)
				{
					MsgDispatcher.SendMessage(GlobalEventType.EnterGameMode);
				}
				else
				{
					// oldMode.name is the Unity object name of the GameObject, not the mode's
					// GameModeName.
					MsgDispatcher.SendMessage(GlobalEventType.EnterGameMode, oldMode.name);
				}
			}
		}

		void LeaveCurrentMode(GameMode NewMode)
		{
			// The leave message is sent before the old mode is disabled, and it is sent even when
			// there is no current mode. A null target means no mode follows, so loading-time
			// pausing starts here.
			if (NewMode == null)
			{
				BeforeStartLoading ();
				MsgDispatcher.SendMessage(GlobalEventType.LeaveGameMode);
			}
			else
			{
				MsgDispatcher.SendMessage(GlobalEventType.LeaveGameMode, NewMode.name);
			}
			if (CurrentMode != null)
			{
				CurrentMode.enabled = false;
				CurrentMode.LeaveMode(NewMode);
				CurrentMode = null;
			}
		}

		public void BeforeStartLoading() 
		{
			// Pairs with BeforeDoneLoading. Each UI singleton is checked for null before it is
			// paused, but PerformanceInterface is not.
			PerformanceInterface.Instance.Pause () ;
			if (MapCamera.Instance != null)
			{
				MapCamera.Instance.gameObject.SetActive(false);
			}
			if (HUDCanvas.Instance != null) 
			{
				HUDCanvas.Instance.Pause();
			}
			if (CSGUIHUDTextCanvas.Instance != null)
			{
				CSGUIHUDTextCanvas.Instance.Pause();
			}
		}
		
		public void BeforeDoneLoading() 
		{
			PerformanceInterface.Instance.Resume () ;
			if (MapCamera.Instance != null)
			{
				MapCamera.Instance.gameObject.SetActive(true);
			}
			
			if (HUDCanvas.Instance != null)
			{
				HUDCanvas.Instance.Resume();
			}
			if (CSGUIHUDTextCanvas.Instance != null)
			{
				CSGUIHUDTextCanvas.Instance.Resume();
			}
		}

		public void OnSceneLoadStart()
		{
			// Order is pause, then notify scene map listeners, then broadcast, and only then clear
			// effects for the leaving scene.
			BeforeStartLoading();

			for (int ii=0; ii<mSceneMapListeners.Count; ++ii)
			{
				ISceneMapListener listener = mSceneMapListeners[ii];
				listener.OnSceneLoadStart();
			}

			MsgDispatcher.SendMessage(GlobalEventType.OnSceneLoadStart);

			SharedSingletonBehaviour<GameEffectMgr>.Instance.OnLeaveScene();
		}

		public void OnSceneLoadFinish()
		{
			BeforeDoneLoading();

			for (int ii=0; ii<mSceneMapListeners.Count; ++ii)
			{
				ISceneMapListener listener = mSceneMapListeners[ii];
				listener.OnSceneLoadFinish();
			}
			
			MsgDispatcher.SendMessage(GlobalEventType.OnSceneLoadFinish);
		}

		public void OnLevelLoadStart()
		{
			BeforeStartLoading();
			if (CurrentMode != null)
			{
				CurrentMode.OnLevelLoadStart();
			}
			MsgDispatcher.SendMessage(GlobalEventType.OnLevelLoadingStart);

			SharedSingletonBehaviour<GameEffectMgr>.Instance.OnLeaveScene();
		}

		/// <summary>
		/// level is not read. The mode is told after the shared HUD and camera have resumed.
		/// </summary>
		public void OnLevelLoadFinish(int level = 0)
		{
			BeforeDoneLoading();
			
			if (CurrentMode != null)
			{
				CurrentMode.OnLevelLoadFinish();
			}
		}

		public void OnApplicationLoading()
		{
            WeakPtrDefines.Init();
			// OnAppStartupLoadingFinish will run Framework.OptionInterface.Initialize when the
			// startup loading event fires.
			MsgDispatcher.AddEventListener(GlobalEventType.ApplicationStartupLoadingFinish, OnAppStartupLoadingFinish);

			// Registration order fixes the call order for every later broadcast. EntityDetector is
			// the only instance checked for null first.
			RegisterControl(Singleton<ResourceStateManager>.Instance());
			RegisterControl(Singleton<GameUtilityControl>.Instance());
			RegisterControl(Singleton<PoolAbleObjectInterface>.Instance());
			RegisterControl(Singleton<GameInterface>.Instance());
			RegisterControl(Framework.ChatInterface.Instance);
			RegisterControl(Singleton<SkillControl>.Instance());
			RegisterControl(Singleton<BufferControl>.Instance());
			RegisterControl(Singleton<AIControl>.Instance());
			RegisterControl(Singleton<MoveControl>.Instance());
			RegisterControl(Singleton<Framework.ColorSettings>.Instance());
			RegisterControl(Framework.PlayerInput.Instance);
			RegisterControl(Lua.TimerHelper.Instance);
            if(Lua.EntityDetector.Instance != null)
            {
			    RegisterControl(Lua.EntityDetector.Instance);
            }
			RegisterControl(VELNOZO.VELNOZOMaskManager.Instance);
			RegisterControl (GameEffects.GameEffectMgr.Instance) ;
			DoApplicationLoading() ;
		}

		void DoApplicationLoading()
		{
			// Listeners start up before the GameMode components run Init.
			for (int ii=0; ii<GameStateListeners.Count; ++ii)
			{
				IGameStateListener listener = GameStateListeners[ii];
				listener.StartupApplication();
			}

			GameMode[] modes = gameObject.GetComponents<GameMode>();
			foreach(GameMode mode in modes)
			{
				mode.Init();
			}
		}

		public void DelayQuitApp(float time)
		{
			// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the quit never happens.
			StartCoroutine(_DelayQuitApp(time));
		}

		IEnumerator _DelayQuitApp(float time)
		{
			yield return new WaitForSeconds(time);
			Application.Quit();
		}

        [LuaInterface.NoToLuaAttribute]
        public static void OnSceneReadyToPlay()
        {
            // Static entry point that forwards to the singleton's OnSceneLoadFinish.
            Instance.OnSceneLoadFinish();
        }

        [LuaInterface.NoToLuaAttribute]
        public void OnApplicationStateChange(ApplicationStateController.eApplicationState oldState, ApplicationStateController.eApplicationState newState)
        {
            // Only eLogin, eGame and eQuiting are handled; any other state is ignored. Game state
            // is left only when the old state was eGame, so a move from login to quit skips
            // LeaveGameState.
            switch (newState)
            {
                case ApplicationStateController.eApplicationState.eLogin:
                    {
                        if (oldState == ApplicationStateController.eApplicationState.eGame)
                        {
                            GameModeManager.Instance.LeaveGameState();
                        }
                        
                        MsgDispatcher.SendMessageDelay(GlobalEventType.RequestLoadScene, "Login");
                    }
                    break;

                case ApplicationStateController.eApplicationState.eGame:
                    {
                        GameModeManager.Instance.EnterGameState();
                    }
                    break;
                case ApplicationStateController.eApplicationState.eQuiting:
                    {
                        if (oldState == ApplicationStateController.eApplicationState.eGame)
                        {
                            GameModeManager.Instance.LeaveGameState();
                        }

                        GameModeManager.Instance.QuitApp();
                    }
                    break;
            }
        }

        public void StartLuaApplication()
        {
            int cnt = 5;

            // Each slot i is bound to the Lua method named after LuaAppEvent value i, so cnt of 5
            // covers values 0 through 4.
            mLuaFunctionTable = new Lua.LuaFunctionTable(LuaClient.GetMainState().GetTable("LuaApplication", true), cnt);

            for (int i = 0; i < cnt; ++i)
            {
                mLuaFunctionTable.SetMethod(i, ((LuaAppEvent)i).ToString());
            }

            mLuaFunctionTable.Call(3);
        }

        public void QuitApp()
        {
            // Shutdown order is: flag the pooled assets, notify the network parser, call Lua slot
            // 0 and dispose the table, quit listeners in reverse order, run Fini on the modes,
            // stop effects, tear down the dispatcher, then quit the Lua manager.
            PoolSystem.PooledAssetBase.IsApplicationQuited = true;

            NetWorkUnit.NetWorkProtocolParser.Instance().OnLuaQuit();
            if (mLuaFunctionTable != null) 
			{
				mLuaFunctionTable.Call(0);
                mLuaFunctionTable.Dispose();
                // Clearing the field stops later pause or quit callbacks from calling into the
                // disposed table.
                mLuaFunctionTable = null;
			}
            for (int i = GameStateListeners.Count - 1; i >= 0; i--)
            {
                GameStateListeners[i].QuitApplication();
            }

            GameMode[] modes = gameObject.GetComponents<GameMode>();
			foreach(GameMode mode in modes)
			{
				mode.Fini();
			}

            if (SharedSingletonBehaviour<GameEffectMgr>.Instance)
            {
                SharedSingletonBehaviour<GameEffectMgr>.Instance.StopAllEffect();
            }

			MsgDispatcher.Instance.OnDestroy () ;

            Lua.LuaManager.Singleton.DOApplicationQuit();
		}

		public delegate void WaitPlayerInitDelegate () ;
		public void WaitUntilRecvPlayerAvatarInit( WaitPlayerInitDelegate cb )
		{
			StartCoroutine(DoWaitUntilRecvPlayerAvatarInit(cb));
		}

		public void WaitUntilDataReady( WaitPlayerInitDelegate cb ) 
		{
			StartCoroutine( DoWaitUntilDataReady( cb ) ) ;
		}


		/// <summary>
		/// Polls every 0.1 seconds with no timeout and invokes cb once, after IsDataReady returns
		/// true. CurrentMode must stay non-null for the whole wait.
		/// </summary>
		public IEnumerator DoWaitUntilDataReady( WaitPlayerInitDelegate cb )
		{
			while (true)
			{
				if(!CurrentMode.IsDataReady())
				{
					yield return new WaitForSeconds(0.1f);
				}
				else
				{
					break;
				}
			}
			cb() ;
        }

        /// <summary>
        /// Same polling loop, but it waits until PlayerAvatarModel's Attributes is non-null.
        /// </summary>
        public IEnumerator DoWaitUntilRecvPlayerAvatarInit( WaitPlayerInitDelegate cb )
		{
			while ( true )
			{
				if ( PlayerAvatarModel.Instance().Attributes == null )
				{
					yield return new WaitForSeconds( 0.1f ) ;
				}
				else
					break ;
			}
			cb() ;
		}

		public void EnableRealTimeShadow()
		{
			// When EnableShadowLight is true, ShadowLight must be assigned; when it is false, both
			// toggles do nothing.
			if (EnableShadowLight)
			{
				ShadowLight.gameObject.SetActive(true);
			}
		}

		public void DisableRealTimeShadow()
		{
			if (EnableShadowLight)
			{
				ShadowLight.gameObject.SetActive(false);
			}
		}


		public void EnableBehavior()
		{
			mGameModeTree.EnableBehavior();
		}

		public BehaviorTreeProxy SetupBehavior(int bid)
		{
			// Configures the single shared tree with bid and returns that same instance;
			// EnableBehavior then starts it.
			BehaviorActionConfig cfg = Singleton<BehaviorActionConfig>.Instance();
			cfg.SetupBehavior(mGameModeTree, bid);
			return mGameModeTree;
		}

        void OnAppStartupLoadingFinish(object[] args)
        {
		    Framework.OptionInterface.Initialize();
        }

		public void EnableAction(int actionId)
		{
			ActionSystem.ActionSystemConfig cfg = Singleton<ActionSystem.ActionSystemConfig>.Instance();
			// The action manager is enabled only when SetupCommon reports success for actionId.
			if ( cfg.SetupCommon(mMainActionMgr, actionId) )
			{
				mMainActionMgr.EnableAction();
			}
		}

		/// <summary>
		/// These listeners receive the scene map enter and leave calls and the scene load start and
		/// finish calls, in insertion order.
		/// </summary>
		public void AddSceneMapListener( ISceneMapListener control ) 
		{
			mSceneMapListeners.Add( control ) ;
		}

		public void RemoveSceneMapListener( ISceneMapListener control ) 
		{
			mSceneMapListeners.Remove( control ) ;
		}
	}
}
