using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class InputTests : EngineTest
    {
        // The input file drives the joystick and the screen as a device would: ETCJoystick and EasyTouch raise
        // their events, and PlayerInput hands each to the main script's table, bound through PlayerInput's wrap.
        [Fact]
        public void TheInputFileReachesPlayerInputAndTheMainScriptsTable()
        {
            // Each line is "frame kind args"; a "#" starts a comment, either as a whole line or
            // after the args.
            string file = Path.Combine(PersistentPath, "input.txt");
            File.WriteAllLines(file, new[]
            {
                "# frame kind args",
                "3 joystick 0 1",
                "5 joystick 0.0 0.0",
                "8 tap 640 360   # the middle of the screen: at the camera, which MapCamera holds 20 back",
            });
            // LuaConst.luaDir is static and shared by every test in the process, so it is restored
            // in the finally block.
            string luaDir = LuaConst.luaDir;
            LuaConst.luaDir = Path.Combine(Root(), "Assets", "StreamingAssets", "Lua");
            var log = new List<string>();
            Application.LogCallback onLog = (condition, stack, type) => log.Add(condition);
            try
            {
                GameState.PlayerAvatarControl.Reset(); // no player has entered the game yet
                Lua.LuaManager.Create(new GameObject("Managers").transform, false);
                var cameraRoot = new GameObject("MapCamera");
                new GameObject("Camera").AddComponent<Camera>().transform.SetParent(cameraRoot.transform, false);
                cameraRoot.AddComponent<Cameras.MapCamera>();
                new GameObject("#GameModeManager").AddComponent<Framework.PlayerInput>();
                new GameObject("Joystick").AddComponent<ETCJoystick>();
                // FindAndBindJoyStick looks the stick up by name, so the "Joystick" object has to
                // exist before this runs.
                Lua.LuaManager.GetMainState().DoString(@"
                    Framework.PlayerInput.Instance:SetTable('PlayerInputHandler')
                    Framework.PlayerInput.Instance:FindAndBindJoyStick('Joystick')");
                InputTimeline.Load(file);
                // Subscribing only after setup keeps the startup log out of the exact comparison
                // below.
                Application.logMessageReceived += onLog;

                // Twenty frames take in the last scripted event, the tap at frame 8.
                Engine.Run(20);

                // The order is start, one move per held frame, end, then the tap's world point,
                // which is the camera's position 20 back.
                Assert.Equal(new[] { "input: joystick start", "input: joystick\t0.0\t1.0", "input: joystick\t0.0\t1.0", "input: joystick end", "input: touch\t0.0\t0.0\t-20.0" }, log);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                LuaConst.luaDir = luaDir;
                // The main script installed a packet delegate and the parser holds onto Lua. Both
                // are cleared so later tests in this process don't reach this test's Lua state.
                NetWorkUnit.NetworkManager.Instance.SetOnSocketReceviePacketDelegate(null); // the main script's packet parser
                UnityCommon.Singleton<NetWorkUnit.NetWorkProtocolParser>.Instance().OnLuaQuit();
            }
        }

        // Taps in the input run's map (README "UI"): on the player's feet (within TouchDownDragDistance) nothing moves;
        // the ray hits the wolf's collider, which becomes the player's target; on the ground east of the player the
        // player walks there, then on the way the finger pointed, up to the gate, and the server gets the moves.
        [Fact]
        public void TapsSelectTheWolfAndWalkThePlayer()
        {
            // The install run prepares the folder that the loading run below then uses.
            Boot.Player(PersistentPath, Boot.InstallRun);
            string taps = Path.Combine(PersistentPath, "taps.txt");
            // The taps come 100 frames apart, well after loading, and the run goes on to frame
            // 17000 so the walk can finish.
            File.WriteAllLines(taps, new[] { "14000 tap 640 316", "14100 tap 837 371", "14200 tap 782 419" });
            var served = new List<string>();
            int port;
            List<string> output;
            using (var server = Boot.Server(served, out port, Path.Combine(Root(), "tests", "Game.Tests", "runs", "input.packets")))
            {
                // The server picks its port when it starts, so the player is told the port through
                // AppConfig.json.
                File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"server.port\": " + port + "\n");
                output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "17000", "--input", taps,
                    "--scene", "LoadScene=LoadScene", "--scene", "Map_1001=SceneMap.MapResInfo{tag=MapResInfoNode}" }).ToArray());
                server.Kill();
                server.WaitForExit();
            }

            // The window runs from the wolf's spawn to the target being cleared, and it holds all
            // three taps.
            List<string> beforeWalk = output.SkipWhile(l => !l.StartsWith("Lua: spawned wolf")).TakeWhile(l => l != "input: target none").ToList();
            Assert.Equal(3, beforeWalk.Count(l => l.StartsWith("input: touch"))); // each tap reached Lua; the feet and the wolf ...
            Assert.DoesNotContain(beforeWalk, l => l.StartsWith("Lua: hero walks")); // ... moved nothing
            StateTests.InOrder(output, "input: target 3001", "input: target none", "Lua: hero walks from (3, 0, 4.5) to (7.89338, 0, 4.4727)",
                "Lua: hero arrives at (11.95, 0, 4.45008) after 1.4 s");
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
            // The server's lines may still be added from another thread, so the list is read under
            // its lock.
            lock (served) Assert.Contains("client sent 1 1 (22 bytes)", served);
        }

        static string Root()
        {
            string root = AppContext.BaseDirectory;
            // This walks up from the build output to the folder holding Game.sln. If no parent
            // holds it, GetDirectoryName gives null at the root and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                // BaseDirectory ends with a separator. GetDirectoryName("a/b/") is "a/b", so
                // without the trim the first step would not move up.
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            return root;
        }
    }
}
