using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Game.Tests
{
    // The game's start as the Player runs it (README "Start"), after an install: in this process (Run:
    // MainEntry, then the Loading scene's objects in the Player's short form, built as the Player builds
    // them), or as a user starts it, the Player in a process of its own (Player), so that each start
    // begins with the game's statics afresh (in one process, NetworkManager registers its socket handlers
    // once, and the Looper's end clears them); the stand-in server too runs as its own process.
    internal static class Boot
    {
        // The install run, then the loading run with the scene objects that carry the states on.
        public static readonly string[] InstallRun = { "--scene", "FirstInstall=FirstInstallScript", "--frames", "60" };

        // The start scene's GUI root (README "Start"): the UI manager, its cameras and canvases.
        public const string GuiRoot = "UnityEngine.RectTransform,VELNOZO.VELNOZOManager{name=GUI_ROOT;UICamera.tag=UI_Camera;BottomUICamera.tag=UI_Camera_Bottom;"
            + "UICanvas=[11];UICanvas.0.name=ScenceUIContain;UICanvas.1.name=BottomUIContain;UICanvas.2.name=DialogUIContain;UICanvas.3.name=WindowUIContain;"
            + "UICanvas.4.name=ModelTipOnUITopContain;UICanvas.5.name=SystemTipContain;UICanvas.6.name=OverLayerContain;"
            + "ToastPrefab=prefab{UnityEngine.RectTransform,VELNOZO.VELNOZOTextArea,VELNOZO.VELNOZOToast};"
            + "ErrorBoxPrefab=prefab{UnityEngine.RectTransform,UnityEngine.UI.ScrollRect{content={VELNOZO.VELNOZOTextArea}}}},VisibleLogger";

        /// <summary>
        /// Each "--scene Loading=" entry adds one more object to that scene. SoundRoot is a bare
        /// named object, as Run creates it.
        /// </summary>
        public static readonly string[] LoadingRun =
        {
            "--scene", "Main=" + GuiRoot,
            "--scene", "Loading=GameDLLBridge.GameDLLLoader,VELNOZO.VELNOZOMaskManager",
            "--scene", "Loading=PoolSystem.ContainerObjectPoolManager",
            "--scene", "Loading=GameLogic.LevelLoadingManager,ApplicationStateController",
            "--object", "Loading=SoundRoot",
        };

        // Runs the Player with the writable folder `persistent`; returns the lines it printed.
        public static List<string> Player(string persistent, params string[] args)
        {
            ProcessStartInfo info = Dotnet("Player.dll", args);
            info.Environment["UNITY_PERSISTENT_PATH"] = persistent;
            info.Environment["UNITY_DATA_PATH"] = Path.Combine(RepositoryRoot(), "Assets");
            info.RedirectStandardError = true;
            using (Process player = Process.Start(info))
            {
                var lines = new List<string>();
                // Stderr is drained on its own task while stdout is read, so neither pipe can fill
                // and stall the Player. Its lines are appended after stdout's, and only its empty
                // lines are dropped.
                var errors = System.Threading.Tasks.Task.Run(() => player.StandardError.ReadToEnd());
                string line;
                while ((line = player.StandardOutput.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                player.WaitForExit();
                lines.AddRange(errors.Result.Split('\n').Where(l => l.Length > 0));
                return lines;
            }
        }

        // Starts the stand-in server on a free port, playing the packet file `packets` if given; `served`
        // gets each line it prints.
        public static Process Server(List<string> served, out int port, string packets = null)
        {
            // Port "0" asks for a free port. The first printed line ends in it: a line ending
            // ":40123" gives 40123.
            Process server = Process.Start(Dotnet("GameServer.dll", packets == null ? new[] { "0" } : new[] { "0", packets }));
            string first = server.StandardOutput.ReadLine();
            port = int.Parse(first.Substring(first.LastIndexOf(':') + 1));
            // A background thread does not keep the test process alive. Callers reading `served`
            // must take the same lock.
            new Thread(() =>
            {
                string line;
                while ((line = server.StandardOutput.ReadLine()) != null)
                {
                    lock (served) served.Add(line);
                }
            }) { IsBackground = true }.Start();
            return server;
        }

        // Waits until `done`, for at most ten seconds.
        public static bool WaitUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(10);
            }
            // done() is checked once more after the loop, so a condition met just at the
            // ten-second deadline still counts.
            return done();
        }

        static ProcessStartInfo Dotnet(string program, params string[] args)
        {
            // Uses the host in DOTNET_HOST_PATH when set, otherwise "dotnet" from PATH.
            // ArgumentList passes each argument as one.
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, program));
            foreach (string arg in args)
            {
                info.ArgumentList.Add(arg);
            }
            return info;
        }

        /// <summary>
        /// These are LoadingRun's scene objects. SoundRoot is left out because Run's SceneLoading
        /// hook creates it.
        /// </summary>
        internal static readonly Dictionary<string, List<string>> Scenes = new Dictionary<string, List<string>>
        {
            { "Main", new List<string> { GuiRoot } },
            { "Loading", new List<string> { "GameDLLBridge.GameDLLLoader,VELNOZO.VELNOZOMaskManager", "PoolSystem.ContainerObjectPoolManager", "GameLogic.LevelLoadingManager,ApplicationStateController" } },
        };

        internal static string RepositoryRoot()
        {
            string dir = AppContext.BaseDirectory;
            // This has no TrimEnd, so the first pass only strips the trailing separator. With no
            // Game.sln above, dir becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "Game.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        // Marks the install as done, then runs MainEntry through the loading for `frames` frames.
        internal static void Run(int frames, Dictionary<string, List<string>> scenes = null)
        {
            scenes = scenes ?? Scenes;
            // Statics are cleared first, so nothing from an earlier boot reaches this one.
            ClearGame();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(RepositoryRoot(), "Assets"));
            LuaConst.luaDir = Path.Combine(RepositoryRoot(), "Assets", "StreamingAssets", "Lua");
            // The hook must be set before MainEntry runs, since it builds each scene's objects as
            // that scene loads.
            Engine.SceneLoading = scene =>
            {
                if (scene == "Loading")
                    new GameObject("SoundRoot");
                List<string> specs;
                if (scenes.TryGetValue(scene, out specs))
                    specs.ForEach(spec => SceneObjects.Build(SceneObjects.TypeNames(spec)[0], spec, Application.dataPath));
            };
            Common.GamePath.Init();
            AppDataModel.SetResourceVersion(1);
            AppDataModel.SetVersionJsonByKey("UnityEngine.version", 1);
            AppDataModel.SetOpenAppCount(1);
            UnityCommon.Singleton<LocalPersistences.LocalPersistence>._mInstance = null;
            List<string> start;
            // The scene already active loads before the hook can fire, so its objects are built
            // here.
            if (scenes.TryGetValue(SceneManager.GetActiveScene().name, out start))
                start.ForEach(spec => SceneObjects.Build(SceneObjects.TypeNames(spec)[0], spec, Application.dataPath));
            // MainEntry comes last, after its scene's objects exist.
            new GameObject("MainEntry").AddComponent<MainEntry>();
            Engine.Run(frames);
        }

        // What Run set that outlives the engine's reset.
        internal static void Clear()
        {
            Engine.SceneLoading = null;
            Engine.Reset();
            ClearGame();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
        }

        // The game's own statics that one run of the program sets once: a test's boot starts without
        // what an earlier test's boot left (its Lua listeners, the body-part names, the saved data).
        static void ClearGame()
        {
            // The state goes back to eNone so the next boot starts its states from the beginning.
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eNone;
            GameCore.MsgDispatcher.Instance.OnDestroy();
            UnityCommon.Singleton<Framework.ScriptEventInterface>.Instance().DestroyLuaReference();
            UnityCommon.Singleton<NetWorkUnit.NetWorkProtocolParser>.Instance().OnLuaQuit();
            NetWorkUnit.NetworkManager.Instance.SetOnSocketReceviePacketDelegate(null);
            Helpers.DeviceHelper.SetCallbacks(null, null);
            ActorSystem.ActorModelBuilder.s_SlotToTag.Clear();
            ActorSystem.ActorModelBuilder.TagRenderBody_Parts.Clear();
            UnityCommon.Singleton<AssetBundleBuilder.AssetbundleProperty>.Instance().ImportentAssetBundlePreloadList.Clear();
            UnityCommon.Singleton<AssetBundleBuilder.AssetbundleProperty>.Instance().GeneralAssetBundlePreloadList.Clear();
            UnityCommon.Singleton<LocalPersistences.LocalPersistence>._mInstance = null;
            AppDataModel.SetAppConfig(null);
        }
    }
}
