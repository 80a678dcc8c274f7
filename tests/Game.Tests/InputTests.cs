using System;
using System.Collections.Generic;
using System.IO;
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
            string file = Path.Combine(PersistentPath, "input.txt");
            File.WriteAllLines(file, new[]
            {
                "# frame kind args",
                "3 joystick 0 1",
                "5 joystick 0.0 0.0",
                "8 tap 640 360   # the middle of the screen: at the camera, which MapCamera holds 20 back",
            });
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
                Lua.LuaManager.GetMainState().DoString(@"
                    Framework.PlayerInput.Instance:SetTable('PlayerInputHandler')
                    Framework.PlayerInput.Instance:FindAndBindJoyStick('Joystick')");
                InputTimeline.Load(file);
                Application.logMessageReceived += onLog;

                Engine.Run(20);

                Assert.Equal(new[] { "input: joystick start", "input: joystick\t0.0\t1.0", "input: joystick\t0.0\t1.0", "input: joystick end", "input: touch\t0.0\t0.0\t-20.0" }, log);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                LuaConst.luaDir = luaDir;
                NetWorkUnit.NetworkManager.Instance.SetOnSocketReceviePacketDelegate(null); // the main script's packet parser
                UnityCommon.Singleton<NetWorkUnit.NetWorkProtocolParser>.Instance().OnLuaQuit();
            }
        }

        static string Root()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            return root;
        }
    }
}
