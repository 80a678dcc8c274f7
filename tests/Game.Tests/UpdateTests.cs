using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using UnityEngine;
using UnityEngine.StandIn;
using UpdateSystem;
using Xunit;

namespace Game.Tests
{
    // The hot update as the boot runs it: UpdateScript asks Lua for the update screen, Main.lua takes the
    // CDN of the app config and updates group 1 through Helpers.ResourceHelper.
    public class UpdateTests : EngineTest
    {
        readonly string root;
        readonly string cdn;
        readonly List<string> log = new List<string>();
        /// <summary>
        /// The previous Lua folder is kept so that Dispose can restore it for later tests.
        /// </summary>
        readonly string luaDir = LuaConst.luaDir;

        public UpdateTests()
        {
            root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                // Trimming the trailing separator makes each pass climb exactly one folder toward
                // the one that holds Game.sln.
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(root, "Assets"));
            LuaConst.luaDir = Path.Combine(root, "Assets", "StreamingAssets", "Lua");
            cdn = Path.Combine(PersistentPath, "cdn");
            // The folder name matches the bundle's version 2 in MakeCdn.
            Directory.CreateDirectory(Path.Combine(cdn, "2"));
            File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"cdn\": \"file://" + cdn + "\"\n");
        }

        public override void Dispose()
        {
            Game.Tests.Boot.Clear();
            // Reset so that the next test boots from no application state.
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eNone;
            LuaConst.luaDir = luaDir;
            base.Dispose();
        }

        // The CDN: one bundle in version 2, group 1, and its list; crcOffset spoils the listed CRC.
        void MakeCdn(string text, long crcOffset)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            File.WriteAllBytes(Path.Combine(cdn, "2", "extra.ab"), bytes);
            // The listed CRC is the real CRC32 of the bytes plus crcOffset. Any non-zero offset
            // makes the download fail its check.
            var info = new AssetBundleInfo { filePath = "extra.ab", version = 2, crc = FileWriteThread.GenCrc32_Coroutine(bytes) + crcOffset, fileSize = bytes.Length, group = 1 };
            UpdateManager.SaveAssetbundleInfoList(Path.Combine(cdn, "assetbundleServerInfo.bytes"), "cdn", new List<AssetBundleInfo> { info });
        }

        // One start of the installed game, as the Player runs it with the Loading scene.
        void Boot()
        {
            // Each start clears the previous boot and the log, so a second Boot in one test sees
            // only its own lines.
            Game.Tests.Boot.Clear();
            log.Clear();
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eNone;
            Application.LogCallback onLog = (condition, stack, type) => log.Add(condition);
            Application.logMessageReceived += onLog;
            try
            {
                Game.Tests.Boot.Run(200);
            }
            finally
            {
                // Unhooked in finally, so a failing run leaves no handler writing into this test's
                // log.
                Application.logMessageReceived -= onLog;
            }
        }

        [Fact]
        public void AGroupIsDownloadedIntoTheWritableFolderOnceAndItsVersionSaved()
        {
            MakeCdn("extra bundle", 0);

            Boot();
            Assert.Equal("extra bundle", File.ReadAllText(GamePath.WritableAssetBundlePath + "extra.ab"));
            Assert.Equal(2, AppDataModel.GetGroupVersion(1));
            Assert.Contains("LuaApplication.onDownloadGroupProgress\t1\t100", log);
            Assert.Contains("LuaApplication.onAppStart", log);

            // The second start finds group 1 already at version 2, so nothing is downloaded, and
            // the app still starts.
            Boot();
            Assert.Contains("Lua update: group 1 is up to date", log);
            Assert.DoesNotContain(log, line => line.StartsWith("LuaApplication.onDownloadGroupProgress"));
            Assert.Contains("LuaApplication.onAppStart", log);
        }

        // The startup screen that the Loading scene holds (UIApplicationStartup on its window, README "Hot update"),
        // through the Player: shown from the scene's load, closed by Main.lua once the update is over (at once:
        // no close animation), before the Login scene would take it away.
        [Fact]
        public void TheStartupScreenShowsDuringTheUpdateAndClosesAfterIt()
        {
            MakeCdn("extra bundle", 0);
            Game.Tests.Boot.Player(PersistentPath, Game.Tests.Boot.InstallRun);

            List<string> output = Game.Tests.Boot.Player(PersistentPath, Game.Tests.Boot.LoadingRun.Concat(new[] { "--frames", "200", "--screen",
                "--scene", "Loading=UIApplicationStartup,Lua.VELNOZOWindowLua{WindowKillTime=0;ChildTransformArray=[1];ChildTransformArray.0={UnityEngine.UI.Text{text=Loading...}}}" }).ToArray());

            StateTests.InOrder(output, "Player: scene 'Loading' loaded", "Player: text 'Loading...' on UIApplicationStartup/ChildTransformArray0",
                "Lua update: group 1 downloaded extra.ab", "Lua update: done", "Player: text 'Loading...' gone from UIApplicationStartup/ChildTransformArray0",
                "Lua: loading finished", "Player: scene 'Login' loaded");
        }

        [Fact]
        public void ABundleWithAnotherCrcIsReportedAndTheGroupKeepsItsVersion()
        {
            MakeCdn("extra bundle", 1);

            Boot();
            // On a CRC mismatch the file is not kept, the group's version stays 0, and the app
            // still starts.
            Assert.Contains(log, line => line.StartsWith("Lua update: group 1 failed: extra.ab;[w] crc error"));
            Assert.False(File.Exists(GamePath.WritableAssetBundlePath + "extra.ab"));
            Assert.Equal(0, AppDataModel.GetGroupVersion(1));
            Assert.Contains("LuaApplication.onAppStart", log);
        }
    }
}
