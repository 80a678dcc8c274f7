using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AStarPathFinder;
using Cameras;
using GameCore;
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
        internal static readonly string[] MapScenes = { "--scene", "LoadScene=LoadScene", "--scene", "Map_1001=SceneMap.MapResInfo{tag=MapResInfoNode;_mapName=Map_1001}" };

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
        public void TheExampleRunLoadsTheShippedMapWalksTeleportsAndAnUnshippedMapOnlyReportsItsError()
        {
            string game = Path.Combine(PersistentPath, "game");
            Directory.CreateDirectory(game);
            var served = new List<string>();
            int port;
            using (var server = Boot.Server(served, out port, Path.Combine(Boot.RepositoryRoot(), "stubs", "GameServer", "map.packets")))
            {
                Boot.Player(game, Boot.InstallRun);
                File.WriteAllText(Path.Combine(game, "AppConfig.json"), "\"server.port\": " + port + "\n");
                List<string> output = Boot.Player(game, Boot.LoadingRun.Concat(MapScenes).Concat(new[] { "--frames", "100000" }).ToArray());

                StateTests.InOrder(output, "Lua: entering scene 1001 (town), map Map_1001", "Player: scene 'LoadScene' loaded",
                    "Player: scene 'Map_1001' loaded", "Lua: SCENE_LOAD_END\t1001\ttrue\t场景加载完成",
                    "Lua: map Map_1001 loaded: player at (3.00, 4.50) in area 1, way east open, camera at (-3.50, 8.71, -2.00)",
                    "Lua: area trigger 7, state 1: player at (7.60, 4.50) in area 1, way east blocked, camera at (-0.76, 8.71, -2.00)",
                    "Lua: area trigger 7, state 3: player at (13.00, 10.00) in area 2, way east open, camera at (6.50, 8.71, 3.50)",
                    "Lua: entering scene 1001 (town), map Map_9999",
                    "Lua: SCENE_LOAD_END\t1001\tfalse\t解析配置文件出错:scenemap/Map_9999/config.ab", "Player: stopped after 100000 frames");
                // the shipped map's files read back without a complaint; the missing one is the only error
                Assert.Equal(new[] { "[Error] AssetBundleCacheManager: no file found for scenemap/Map_9999/config.ab", "[Error] 解析配置文件出错:scenemap/Map_9999/config.ab" },
                    output.Where(l => l.StartsWith("[Error]") || l.StartsWith("[Exception]")));
                Assert.True(Boot.WaitUntil(() => { lock (served) return served.Contains("client sent 20 10 (0 bytes)"); }));
                server.Kill();
                server.WaitForExit();
            }
        }

        // The game in this process, the packets fed to its network queue as the server's would be: the
        // main player (at 3, 4.5) and the shipped map entered.
        void Start()
        {
            Application.logMessageReceived += OnLog;
            var scenes = new Dictionary<string, List<string>>(Boot.Scenes);
            scenes["LoadScene"] = new List<string> { "LoadScene" };
            scenes["Map_1001"] = new List<string> { "SceneMap.MapResInfo{tag=MapResInfoNode;_mapName=Map_1001}" };
            Boot.Run(400, scenes);
            // the tables as shipped, whatever an earlier test in this process left them holding
            Helpers.ResourceHelper.ReloadAllRawData();
            Serve(MainPlayer, "20 1 ushort:0 ushort:1001 int:300 int:450 int:0 string:town string:Map_1001 int:1");
            Engine.Run(300);
        }

        static void Serve(params string[] lines)
        {
            foreach (GameServer.Script.Step step in GameServer.Script.Parse(lines))
            {
                UnityCommon.Singleton<NetPoolManager>.Instance().AddRecvPacket(step.Packet(), 0);
            }
            Engine.Run(2);
        }

        // The server places the main player (0/1: map, x, y in centimetres, area) and some frames pass.
        static void Place(int x, int y)
        {
            Serve(string.Format("0 1 int:1001 int:{0} int:{1} int:0", x, y));
            Engine.Run(20);
        }

        // A change of game mode (SceneInterface.LoadSceneMap's) sends the leave event before the enter event; a scene's
        // load finishing with no HUD canvases made still sends its end.
        [Fact]
        public void ChangingTheGameModeLeavesBeforeEnteringAndASceneLoadEndsWithoutHudCanvases()
        {
            var gameMode = new GameObject("#GameModeManager");
            GameModeManager manager = gameMode.AddComponent<GameModeManager>();
            gameMode.AddComponent<GameMode>().GameModeName = "town";
            gameMode.AddComponent<GameMode>().GameModeName = "arena";
            manager.ChangeMode("town");
            var events = new List<string>();
            MsgDispatcher.EventHandler onLeave = args => events.Add("leave");
            MsgDispatcher.EventHandler onEnter = args => events.Add("enter");
            MsgDispatcher.EventHandler onLoaded = args => events.Add("loaded");
            MsgDispatcher.AddEventListener(GlobalEventType.LeaveGameMode, onLeave);
            MsgDispatcher.AddEventListener(GlobalEventType.EnterGameMode, onEnter);
            MsgDispatcher.AddEventListener(GlobalEventType.OnSceneLoadFinish, onLoaded);
            try
            {
                manager.ChangeMode("arena");
                manager.OnSceneLoadFinish();
                Assert.Equal(new[] { "leave", "enter", "loaded" }, events);
            }
            finally
            {
                MsgDispatcher.RemoveEventListener(GlobalEventType.LeaveGameMode, onLeave);
                MsgDispatcher.RemoveEventListener(GlobalEventType.EnterGameMode, onEnter);
                MsgDispatcher.RemoveEventListener(GlobalEventType.OnSceneLoadFinish, onLoaded);
            }
        }

        [Fact]
        public void TheAreaTriggerFiresOnceOnComingInAndLeavingAndTheGroundEventThickensTheFogOnItsCells()
        {
            Start();
            Place(700, 450);
            Assert.DoesNotContain(log, l => l.StartsWith("Lua: area trigger"));

            Place(850, 450);
            Place(900, 500);
            Place(300, 450);
            Place(850, 450);
            Assert.Equal(new[] { "Lua: area trigger 7, state 1: player at (8.50, 4.50) in area 2", "Lua: area trigger 7, state 3: player at (3.00, 4.50) in area 1" },
                log.Where(l => l.StartsWith("Lua: area trigger")).Select(l => l.Substring(0, l.IndexOf(", way"))));

            Place(950, 450);
            Engine.Run(60);
            Assert.InRange(RenderSettings.fogStartDistance, -100f, -10f);
            Place(300, 450);
            Engine.Run(60);
            Assert.Equal(0f, RenderSettings.fogStartDistance);
        }

        [Fact]
        public void TheGateBlocksItsCellsWhileTheServerHasItOn()
        {
            Start();
            Serve("20 10 uchar:0 ushort:0", "20 11 int:1 char:1");
            Assert.False(Helpers.MapHelper.HasPath2D(3f, 4.5f, 15.5f, 4.5f));
            Assert.False(Helpers.MapHelper.CanMove(12.5f, 4.5f, 0.25f));
            Assert.True(Helpers.MapHelper.CanMove(11.5f, 4.5f, 0.25f));
            Assert.True(Helpers.MapHelper.HasPath2D(3f, 8.5f, 15.5f, 8.5f));
            // the joystick's way east stops short of the gate
            Vector3 stop;
            float distance;
            Assert.Equal(AvoidResult.eOK, PlayerAvatarControl.PlayerAvatar.AvoidObstacleOnDirection(Vector3.right, out stop, out distance));
            Assert.InRange(stop.x, 11.9f, 12f);
            // a walk by path to beyond the gate ends where the path meets it
            PlayerAvatarControl.PlayerAvatar.CommandWalk(new Vector3(15f, 0f, 4.5f));
            Engine.Run(200);
            Assert.Equal(new Vector3(12f, 0f, 4.5f), PlayerAvatarControl.PlayerAvatar.transform.position);

            Serve("20 11 int:1 char:0");
            Assert.True(Helpers.MapHelper.HasPath2D(3f, 4.5f, 15.5f, 4.5f));
            Serve("20 10 uchar:0 ushort:1 int:1");
            Assert.False(Helpers.MapHelper.HasPath2D(3f, 4.5f, 15.5f, 4.5f));
        }

        [Fact]
        public void ATeleportLandsThePlayerAtOnceAndOnlyAPortalResetsTheCameraOnIt()
        {
            Start();
            Transform camera = MapCamera.Instance.transform;
            Transform player = PlayerAvatarControl.PlayerAvatar.transform;
            Vector3 behind = camera.position - player.position;

            // the map's teleport (3) to the far side of the gate: the player is there, the camera follows it over time
            Serve("0 27 int64:1001 ushort:3 int:1300 int:1000 ushort:0 uchar:3");
            Assert.Equal(new Vector3(13f, 0f, 10f), player.position);
            Assert.Equal(2, Helpers.MapHelper.GetAreaId(player.position));
            Assert.True((camera.position - player.position - behind).magnitude > 5f);
            Engine.Run(200);
            Assert.True((camera.position - player.position - behind).magnitude < 0.01f);

            // a portal (kind 3 with no teleport): the camera is reset onto the player at once
            Serve("0 27 int64:1001 ushort:0 int:300 int:900 ushort:0 uchar:3");
            Assert.Equal(new Vector3(3f, 0f, 9f), player.position);
            Assert.True((camera.position - player.position - behind).magnitude < 0.01f);
        }
    }
}
