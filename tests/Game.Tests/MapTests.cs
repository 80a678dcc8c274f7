using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cameras;
using GameState;
using NetWorkUnit;
using SceneMap;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    // Entering a map: the server's enter-scene packet through Main.lua and SceneInterface.LoadSceneMap to
    // SCENE_LOAD_END on the shipped map (Map_1001), and the rules of its grid: the area trigger and the
    // ground event, the gate obstacle the server turns on, the teleports.
    public class MapTests : EngineTest
    {
        const string MainPlayer = "0 3 int64:1001 ushort:0 int:30 uint64:5000 int:800 uint:600 uint64:5000 uint:800 int:120 int:60 int:100 int:0 int:0 uint:0 uint:0 uint:0 uint:0 uint:0 int:1 int:1 uint64:0 uint:0 uint:0 uint:0 uint:0 uint:0 uint:0 int:0 string:hero int:3 int:1 int:300 int:450 int:0 int:0 int:1";
        static readonly string[] MapScenes = { "--scene", "LoadScene=LoadScene", "--scene", "Map_1001=SceneMap.MapResInfo{tag=MapResInfoNode;_mapName=Map_1001}" };

        readonly List<string> log = new List<string>();

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Boot.Clear();
            base.Dispose();
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            log.Add(condition);
        }

        [Fact]
        public void TheEnterScenePacketLoadsTheShippedMapToSceneLoadEndAndAnUnshippedOneOnlyReportsItsError()
        {
            string file = Path.Combine(PersistentPath, "map.packets");
            File.WriteAllLines(file, new[] { "wait-for 26 5", MainPlayer,
                "20 1 ushort:0 ushort:1001 int:300 int:450 int:0 string:town string:Map_1001 int:1", "wait-for 20 10",
                "20 1 ushort:0 ushort:1001 int:300 int:450 int:0 string:town string:Map_9999 int:1" });
            string game = Path.Combine(PersistentPath, "game");
            Directory.CreateDirectory(game);
            var served = new List<string>();
            int port;
            using (var server = Boot.Server(served, out port, file))
            {
                Boot.Player(game, Boot.InstallRun);
                File.WriteAllText(Path.Combine(game, "AppConfig.json"), "\"server.port\": " + port + "\n");
                List<string> output = Boot.Player(game, Boot.LoadingRun.Concat(MapScenes).Concat(new[] { "--frames", "30000" }).ToArray());

                StateTests.InOrder(output, "Lua: entering scene 1001 (town), map Map_1001", "Player: scene 'LoadScene' loaded",
                    "Player: scene 'Map_1001' loaded", "Lua: SCENE_LOAD_END\t1001\ttrue\t场景加载完成",
                    "Lua: map Map_1001 loaded: player at (3.00, 4.50) in area 1, way east open, camera at (-3.50, 8.71, -2.00)",
                    "Lua: entering scene 1001 (town), map Map_9999",
                    "Lua: SCENE_LOAD_END\t1001\tfalse\t解析配置文件出错:scenemap/Map_9999/config.ab", "Player: stopped after 30000 frames");
                Assert.Contains("[Error] 解析配置文件出错:scenemap/Map_9999/config.ab", output);
                Assert.True(Boot.WaitUntil(() => { lock (served) return served.Contains("client sent 20 10 (0 bytes)"); }));
                server.Kill();
                server.WaitForExit();
            }
        }
    }
}
