/*
 * Tests map and world behaviour on real data paths: grass bent by grid events, teleport routing
 * from a written config, walkability and areas from a written scene grid, and active spheres
 * toggling their children. The constructor points the data path at the repository's Assets and the
 * raw config root at PersistentPath, loads the startup bundles and clears cached scene grids, so
 * each test reads files it writes itself. Errors logged during a test are collected for the tests
 * that check them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AStarPathFinder;
using ConfigData;
using Helpers;
using SceneEditor;
using SceneMap;
using TriggerSystem;
using UnityCommon;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    // Map and world jobs: the trigger grid, teleports between scenes, the scene grid, active spheres.
    public class WorldTests : EngineTest
    {
        readonly List<string> errors = new List<string>();

        public WorldTests()
        {
            // The loop walks up from the test binary until it finds Game.sln, which marks the
            // repository root.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(dir, "Assets"));
            Common.GamePath.Init();
            RawDataConfig.s_RootPath = PersistentPath + "/";
            RawFile.s_IsCheckKeyCRC = true;
            DataLoader.LoadStartupBundles();
            // Scene grid data cached by an earlier test is dropped, so grids come from this test's
            // files.
            MapHelper.ClearSceneGridData();
            Application.logMessageReceived += OnLog;
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            // GridMap is a process-wide singleton: drop the grid this class fed it, so later tests stand on no ground.
            typeof(GridMap).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            base.Dispose();
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error)
            {
                errors.Add(condition);
            }
        }

        static GrassPusher Pusher(GridEventSystem grid, float x)
        {
            var go = new GameObject("pusher");
            // The pusher is added while its object is inactive, so its grid is set before it
            // wakes.
            go.SetActive(false);
            var pusher = go.AddComponent<GrassPusher>();
            pusher.mGridEventSystem = grid;
            go.SetActive(true);
            pusher.transform.position = new Vector3(x, 0f, 0f);
            return pusher;
        }

        [Fact]
        public void APusherBendsTheGrassItWalksIntoAcrossACellBorderAndReleasesItOnLeaving()
        {
            var grid = new GameObject("grid").AddComponent<GridEventSystem>();
            var grass = new GameObject("grass").AddComponent<GrassMotion>();
            grass.transform.position = new Vector3(4.2f, 0f, 0f);
            var pusher = Pusher(grid, 10f);
            Engine.Step();
            Assert.Equal(0, GridEventSystem.ActiveEvents);

            // At 3.7 the pusher is on the other side of x=4 from the grass at 4.2, yet one event
            // fires and the grass tilts 30°. Going back to 10 ends the event and resets the
            // rotation.
            pusher.transform.position = new Vector3(3.7f, 0f, 0f);
            Engine.Step();
            Assert.Equal(1, GridEventSystem.ActiveEvents);
            Assert.True(grass.enabled);
            Assert.Equal(30f, Quaternion.Angle(Quaternion.identity, grass.transform.rotation), 2);

            pusher.transform.position = new Vector3(10f, 0f, 0f);
            Engine.Step();
            Assert.Equal(0, GridEventSystem.ActiveEvents);
            Assert.False(grass.enabled);
            Assert.Equal(Quaternion.identity, grass.transform.localRotation);
        }

        [Fact]
        public void GrassIsReleasedOnlyWhenTheLastPusherIsGoneEvenADestroyedOne()
        {
            var grid = new GameObject("grid").AddComponent<GridEventSystem>();
            var grass = new GameObject("grass").AddComponent<GrassMotion>();
            var first = Pusher(grid, 0.5f);
            var second = Pusher(grid, -0.5f);
            Engine.Step();
            Assert.Equal(2, GridEventSystem.ActiveEvents);

            second.transform.position = new Vector3(10f, 0f, 0f);
            Engine.Step();
            Assert.True(grass.enabled);

            // Destroy takes effect at the end of the frame, so two frames run before the count is
            // read. The grass is released only once this last pusher is gone.
            UnityEngine.Object.Destroy(first.gameObject);
            Engine.Run(2);
            Assert.Equal(0, GridEventSystem.ActiveEvents);
            Assert.False(grass.enabled);
        }

        // Teleport rows (id, from scene, to scene, landing x, landing y, posType) into the writable folder.
        void WriteTeleports(params int[][] rows)
        {
            RawFile file = new RawFile();
            file.StartWrite(1024);
            // The file begins with teleportconfig's CRC and MAXKEY and then the row count. Key CRC
            // checks are on, so these must match what the reader expects.
            RawFileWritter.Write(file, teleportconfig.CRC);
            RawFileWritter.Write(file, teleportconfig.MAXKEY);
            RawFileWritter.Write(file, rows.Length);
            foreach (int[] r in rows)
            {
                // Fields are written in the reader's order: id and from scene, two zeros and an
                // empty string, then eleven ints carrying to scene, landing x, landing y and
                // posType, then a float, two ints and another string.
                foreach (int v in new[] { r[0], r[1], 0, 0 })
                {
                    RawFileWritter.Write(file, v);
                }
                RawFileWritter.Write(file, "");
                foreach (int v in new[] { 0, r[2], r[3], r[4], 0, 0, 0, 0, 0, r[5], 3 })
                {
                    RawFileWritter.Write(file, v);
                }
                RawFileWritter.Write(file, 3f);
                RawFileWritter.Write(file, 0);
                RawFileWritter.Write(file, 0);
                RawFileWritter.Write(file, "");
            }
            file.EndWrite(Path.Combine(PersistentPath, "config/rawdata/teleportconfig.bytes"));
        }

        [Fact]
        public void TheFewestHopsWinThenTheLandingNearestTheTarget()
        {
            WriteTeleports(
                new[] { 1, 1001, 1002, 0, 0, 2 }, new[] { 2, 1002, 1003, 0, 0, 2 }, new[] { 3, 1002, 1004, 50, 50, 2 },
                new[] { 4, 1003, 1004, 5, 5, 2 }, new[] { 5, 1001, 1005, 0, 0, 2 }, new[] { 6, 1005, 1004, 100, 100, 2 },
                new[] { 7, 1004, 1001, 0, 0, 0 });
            Singleton<TeleportModel>.Instance().InitData();

            // From 1001 to 1004 there are two two-hop routes (via 1002, landing at 50,50; via
            // 1005, landing at 100,100) and a three-hop route landing at 5,5. Target 6,6 still
            // picks 1,3; target 95,95 picks 5,6.
            Assert.Equal(new[] { 1, 3 }, MapHelper.FindTeleport(1001, 1004, 6, 6));
            Assert.Equal(new[] { 5, 6 }, MapHelper.FindTeleport(1001, 1004, 95, 95));
            // The only row out of 1004 goes to 1001 with posType 0, and the search returns null.
            Assert.Null(MapHelper.FindTeleport(1004, 1001, 0, 0));
        }

        [Fact]
        public void TheSceneGridAnswersWalkableCellsGroundHeightAndArea()
        {
            // A 3×2 grid lists four nodes. The fourth carries ClientCannotMove and 8 where the
            // others carry 7.
            var nodes = new ASNodeInfoList { numCol = 3, numRow = 2, walkableNum = 4 };
            nodes.nodeArray.Add(new ASNodeInfo(0, 1f, 0, 0, 7, 0));
            nodes.nodeArray.Add(new ASNodeInfo(1, 3f, 0, 0, 7, 0));
            nodes.nodeArray.Add(new ASNodeInfo(0, 1f, 1, 0, 7, 0));
            nodes.nodeArray.Add(new ASNodeInfo(1, 3f, 1, (int)ASNodeInfo.TileProp.ClientCannotMove, 8, 0));
            RawFile file = new RawFile();
            file.StartWrite(256);
            nodes.Write(file);
            file.EndWrite(Path.Combine(PersistentPath, SceneGridConfig.GetGridFileName("town")));

            Assert.True(MapHelper.CanMove("town", new Vector3(0.5f, 0f, 1.5f)));
            Assert.False(MapHelper.CanMove("town", new Vector3(1.5f, 0f, 1.5f)));
            Assert.False(MapHelper.CanMove("town", new Vector3(2.5f, 0f, 0.5f)));
            Assert.False(MapHelper.CanMove("town", new Vector3(-0.5f, 0f, 0.5f)));

            GridMap.Instance.initAStar(Singleton<SceneGridConfig>.Instance().GetGridData("town"));
            float y = 0f;
            Assert.True(GridMap.Instance.DetectGround(0.5f, 0.5f, ref y));
            Assert.Equal(2f, y, 3);
            // Outside the grid no ground is found. Only the blocked cell is in area 8, so it does
            // not share an area with (0.5, 0.5).
            Assert.False(GridMap.Instance.DetectGround(5f, 5f, ref y));
            Assert.Equal(8, MapHelper.GetAreaId(new Vector3(1.5f, 0f, 1.5f)));
            Assert.False(MapHelper.CheckSameArea(new Vector3(0.5f, 0f, 0.5f), new Vector3(1.5f, 0f, 1.5f)));
            Assert.Empty(errors);
        }

        [Fact]
        public void ASceneWithoutAGridIsNotWalkableAndIsReported()
        {
            // With no grid file for "nowhere", CanMove is false, the data is null and an error
            // naming the scene is logged.
            Assert.False(MapHelper.CanMove("nowhere", Vector3.zero));
            Assert.Null(Singleton<SceneGridConfig>.Instance().GetGridData("nowhere"));
            Assert.Contains(errors, e => e.Contains("nowhere"));
        }

        [Fact]
        public void AnActiveSphereHidesItsChildrenOutOfTheVisibleBoundAndShowsThemWithin()
        {
            var map = MapManager.Instance;
            var sphere = new GameObject("sphere").AddComponent<SEActiveSphere>();
            sphere.transform.position = new Vector3(20f, 0f, 0f);
            var lamp = new GameObject("lamp");
            lamp.transform.SetParent(sphere.transform);

            // The sphere sits at x=20. A dirty point at 0 with radius 5 hides its child within 20
            // frames; a point at 14 shows it again within 3.
            map.SetSceneLayerDirty(Vector3.zero, 5f);
            Engine.Run(20);
            Assert.False(lamp.activeSelf);

            map.SetSceneLayerDirty(new Vector3(14f, 0f, 0f), 5f);
            Engine.Run(3);
            Assert.True(lamp.activeSelf);

            // A disabled sphere no longer acts, so dirtying from the origin again leaves the lamp
            // shown.
            sphere.enabled = false;
            map.SetSceneLayerDirty(Vector3.zero, 5f);
            Engine.Run(20);
            Assert.True(lamp.activeSelf);
        }
    }
}
