/*
 * Runs MainEntry on a GameObject for 30 frames and checks the application state it leaves and what
 * it saved. A first start goes to install, and once FirstInstallScript finishes the install the
 * next start goes to loading and counts the open. A writable AppConfig with a higher resource
 * version sends the start back to install, as do installed resources older than the packaged ones.
 * With no AppConfig anywhere the state stays eNone and an error is logged. The last test runs the
 * Player in strict mode instead. The constructor and Dispose set and undo the static state, the
 * saved data and UNITY_DATA_PATH that every test shares.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using ConfigJson;
using LocalPersistences;
using UnityCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    // The program's start: its saved data and the app config that MainEntry decides with.
    public class StartTests : EngineTest
    {
        public StartTests()
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the test binaries' folder to the one holding Game.sln, the repository
            // root.
            while (!File.Exists(Path.Combine(dir, "Game.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            // The packaged data, including the packaged AppConfig, is read from the repository's
            // Assets folder; MissingAppConfigLogsItsErrorAndStops points this at an empty folder
            // instead.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(dir, "Assets"));
            Singleton<LocalPersistence>._mInstance = null;
            AppDataModel.SetAppConfig(null);
            // RunStart reads its result from this static state, so it must not keep the value an
            // earlier test left.
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eNone;
            GamePath.Init();
        }

        public override void Dispose()
        {
            // RunStart adds OnLog to the log event, so it is taken off here.
            Application.logMessageReceived -= OnLog;
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eNone;
            Singleton<LocalPersistence>._mInstance = null;
            AppDataModel.SetAppConfig(null);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            base.Dispose();
        }

        /// <summary>
        /// Each test gets its own list, since xUnit makes a new instance of the class for every
        /// test.
        /// </summary>
        readonly System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();

        void OnLog(string condition, string stackTrace, LogType type)
        {
            // Only errors are kept; warnings and exceptions pass unrecorded.
            if (type == LogType.Error)
            {
                errors.Add(condition);
            }
        }

        // The first scene: a GameObject holding MainEntry, run for a few frames as the Player does.
        ApplicationStateController.eApplicationState RunStart()
        {
            Application.logMessageReceived += OnLog;
            new GameObject("MainEntry").AddComponent<MainEntry>();
            // Thirty frames are enough for MainEntry to choose and enter its next state in these
            // tests.
            Engine.Run(30);
            return ApplicationStateController.CurrentState;
        }

        [Fact]
        public void FirstStartGoesToInstall()
        {
            Assert.Equal(ApplicationStateController.eApplicationState.eInstall, RunStart());
            Assert.Equal("FirstInstall", SceneManager.GetActiveScene().name);
            Assert.Empty(errors);
        }
        [Fact]
        public void InstallFinishesAndTheNextStartGoesToLoading()
        {
            // When the FirstInstall scene loads, a FirstInstallScript is added as that scene would
            // hold one; without it the install would not finish and the start would never reach
            // loading.
            Engine.SceneLoading = scene =>
            {
                if (scene == "FirstInstall")
                {
                    new GameObject(scene).AddComponent<FirstInstallScript>();
                }
            };
            try
            {
                Assert.Equal(ApplicationStateController.eApplicationState.eLoading, RunStart());
            }
            finally
            {
                // Cleared in finally so that the hook does not outlive this test, even when the
                // assertion fails.
                Engine.SceneLoading = null;
            }
            // A finished install records resource version 1 and the install flag, and writes the
            // server info file into the writable asset bundle folder.
            Assert.Equal(1, AppDataModel.GetResourceVersion());
            Assert.Equal(1, AppDataModel.GetVersionJsonByKey("INSTALL_FLAG", 0));
            Assert.True(File.Exists(GamePath.WritableAssetBundlePath + "assetbundleServerInfo.bytes"));
            Assert.Empty(errors);

            // A second start: the engine, the shared saved data and the state are reset, and the
            // saved data comes from the file the first start wrote.
            Engine.Reset();
            Singleton<LocalPersistence>._mInstance = null;
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eNone;
            Assert.Equal(ApplicationStateController.eApplicationState.eLoading, RunStart());
            // One open is counted for each of the two starts.
            Assert.Equal(2, Reopen().GetInt(AppDataModel.OpenAppCountKey, 0));
        }

        [Fact]
        public void WritableAppConfigOverridesThePackagedOne()
        {
            // Saved data of an app already installed at resource version 1; the shared instance is
            // cleared so that the start loads it anew.
            AppDataModel.SetResourceVersion(1);
            AppDataModel.SetVersionJsonByKey("UnityEngine.version", 1);
            AppDataModel.SetOpenAppCount(1);
            Singleton<LocalPersistence>._mInstance = null;
            // The writable AppConfig sets resource version 2, above the installed 1, so the start
            // goes to install and takes its data from outside the bundle.
            File.WriteAllText(GamePath.WritablePath + JsonConfigMgr.AppConfig_FILENAME, "resource.version: 2\n");

            Assert.Equal(ApplicationStateController.eApplicationState.eInstall, RunStart());
            Assert.Equal(2, AppDataModel.GetAppResourceVersion());
            Assert.False(AppDataModel.GetDataFromeBundle());
        }

        [Fact]
        public void OlderInstalledResourcesGoBackToInstall()
        {
            // An installed resource version of 0 is older than the packaged one.
            AppDataModel.SetResourceVersion(0);
            AppDataModel.SetVersionJsonByKey("UnityEngine.version", 1);
            AppDataModel.SetOpenAppCount(3);
            Singleton<LocalPersistence>._mInstance = null;

            Assert.Equal(ApplicationStateController.eApplicationState.eInstall, RunStart());
            // Going back to install leaves the saved open count at 3.
            Assert.Equal(3, Reopen().GetInt(AppDataModel.OpenAppCountKey, 0));
        }

        [Fact]
        public void MissingAppConfigLogsItsErrorAndStops()
        {
            string emptyData = Path.Combine(PersistentPath, "data");
            Directory.CreateDirectory(emptyData);
            // A data folder with no AppConfig in it, so none is found anywhere.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", emptyData);

            Assert.Equal(ApplicationStateController.eApplicationState.eNone, RunStart());
            Assert.Contains("unable to load any AppConfig anywhere", errors);
        }

        // Strict mode (the app config's strict_mode): every warning and error shows in the GUI root's error box
        // on the toast canvas, and the run goes on to its end.
        [Fact]
        public void StrictModeShowsEachErrorInTheErrorBoxAndTheRunGoesOn()
        {
            // A first Player run installs into the writable folder, so the second run can start
            // from loading.
            Boot.Player(PersistentPath, Boot.InstallRun);
            File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"strict_mode\": true\n");
            string lua = Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua");
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            // ui.lua is appended to Main.lua so that the test's Lua runs after the game's own.
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"),
                File.ReadAllText(lua) + File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs", "ui.lua")));

            var output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "400", "--screen" }).ToArray());

            // The error's text holds a line break, so the Player prints it as two lines: the text,
            // then the object it sits on under the toast canvas.
            StateTests.InOrder(output, "Player: text '[Error]:AssetBundleCacheManager: no file found for ui/shop.ab",
                "' on GUI_ROOT/UICanvas10/ErrorBoxPrefab(Clone)/content/mTextComp", "ui: window MainUI created and bound", "Player: stopped after 400 frames");
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
        }

        static LocalPersistence Reopen()
        {
            LocalPersistence data = new LocalPersistence();
            data.Init();
            data.LoadData();
            return data;
        }
    }
}
