using System.Collections.Generic;
using System.IO;
using System.Linq;
using ActionSystem;
using ConfigData;
using Framework;
using GameEffects;
using GameLogic;
using GameState;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    // The fireball as a run plays it (the player's skill button, a pet's and the server's casts, its timeline), and
    // the rules that skills rest on: cooldowns, the targets recorded for a skill action, the order of a timeline's
    // nodes, the flight paths of missiles.
    public class SkillTests : EngineTest
    {
        // The lines that start with these texts, in this order.
        internal static List<string> InOrder(List<string> output, params string[] starts)
        {
            var found = new List<string>();
            int at = 0;
            foreach (string start in starts)
            {
                int line = output.FindIndex(at, l => l.StartsWith(start));
                Assert.True(line >= 0, "not found after line " + at + ": " + start + "\n" + string.Join("\n", output));
                found.Add(output[line]);
                at = line + 1;
            }
            return found;
        }

        static int Frame(string line)
        {
            int at = line.IndexOf("(frame ") + 7;
            return int.Parse(line.Substring(at, line.IndexOf(',', at) - at));
        }

        // README "Skills": the run's Lua (runs/skill.lua after Main.lua, in the writable folder) against the server
        // playing runs/skill.packets.
        [Fact]
        public void FireballIsCastFromTheButtonByAPetAndAsTheServerSaysAndItsTimelineRunsOverFrames()
        {
            string root = Boot.RepositoryRoot();
            string game = Path.Combine(PersistentPath, "game");
            Directory.CreateDirectory(game);
            var served = new List<string>();
            int port;
            using (var server = Boot.Server(served, out port, Path.Combine(root, "tests", "Game.Tests", "runs", "skill.packets")))
            {
                Boot.Player(game, Boot.InstallRun);
                File.WriteAllText(Path.Combine(game, "AppConfig.json"), "\"server.port\": " + port + "\n");
                Directory.CreateDirectory(Path.Combine(game, "Lua"));
                File.WriteAllText(Path.Combine(game, "Lua", "Main.lua"), File.ReadAllText(Path.Combine(root, "Assets", "StreamingAssets", "Lua", "Main.lua"))
                    + File.ReadAllText(Path.Combine(root, "tests", "Game.Tests", "runs", "skill.lua")));
                List<string> output = Boot.Player(game, Boot.LoadingRun.Concat(MapTests.MapScenes).Concat(new[] { "--frames", "100000" }).ToArray());
                server.Kill();
                server.WaitForExit();

                const string hero = "Action skill_fireball of hero: ";
                List<string> cast = InOrder(output, "Lua: skill 1001 learnt, its button pressed: 0", "Lua: skill request 1001",
                    hero + "PlayEffectBase starts", "AssetBundle fireball_cast.ab: assets/effects/fireball_cast.prefab loaded as a prefab with GameEffects.ParticleSystemLifeController",
                    hero + "PlayEffectBase ends", hero + "ShakeCamera starts", hero + "ShakeCamera ends", hero + "PlaySoundEffect starts",
                    hero + "PlaySoundEffect ends", hero + "Wait starts", hero + "Wait ends", hero + "BulletTime starts", "Lua: bullet time starts",
                    hero + "BulletTime ends", hero + "Wait starts", hero + "Wait ends");
                Assert.InRange(Frame(cast[4]) - Frame(cast[2]), 12, 13);
                Assert.Equal(Frame(cast[4]), Frame(cast[9]));
                Assert.InRange(Frame(cast[10]) - Frame(cast[9]), 3, 4);
                Assert.EndsWith("time scale 1)", cast[11]);
                Assert.EndsWith("time scale 0.3)", cast[13]);
                // the map camera, shaken a tenth of a second into the shake, is back where it follows the player once the time is
                string back = InOrder(output, "Lua: bullet time starts", "Lua: bullet time ends")[1];
                Assert.Equal("camera at (-3.50, 8.71, -2.00)", back.Substring(back.IndexOf("camera at")));
                Assert.NotEqual(back.Substring(back.IndexOf("camera at")), cast[12].Substring(cast[12].IndexOf("camera at")));
                Assert.Contains("AssetBundle skill.ab: assets/sound/fireball_cast.ogg loaded as a blank AudioClip", output);
                lock (served) InOrder(served, "client sent 34 1 (4 bytes)", "sent 34 3");

                InOrder(output, "Lua: skill 1001 action 1001 hits 3001", "SceneHistory: 1001's skill 1001 action 1001 hit 3001",
                    "Lua: skill 1001 action 1001 hits its last targets", "SceneHistory: 1001's skill 1001 action 1001 hits 3001 again",
                    "Action skill_fireball of pup: PlayEffectBase starts", "Action skill_fireball of pup: Wait ends",
                    "Lua: wolf casts 1001: true", "Action skill_fireball of wolf: PlayEffectBase starts", "Action skill_fireball of wolf: Wait ends",
                    "Lua: wolf casts 4242: false", "Lua: wolf walks from (5, 0, 4.5) to (8, 0, 4.5)", "Player: stopped after 100000 frames");
                // the fireball thrown at a point plays its hit effect on the wolf, once the missile's flight time is over
                InOrder(output, "Lua: skill 1001 action 1002 hits 3001", "AssetBundle drop_trace.ab: assets/effects/drop_trace.prefab loaded");
                Assert.Contains("[Error] 技能ID 未配置ID=4242", output);
                Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
            }
        }

        // The server's skill list gives a creature the table's cooldown once a skill is used; a skill it lists with no
        // cooldown group cannot be used, and one it lists with cooldown left waits for it.
        [Fact]
        public void CooldownOfTheTableHoldsAUsedSkillAndTheListsGroupAndTimeLeftCount()
        {
            try
            {
                Boot.Run(300);
                Creature wolf = EntityTests.SpawnWolf();
                // slot, skill, level, cooldown left (ms), last use, cooldown group, type, target type, priority
                wolf.InitWithNetSkillList(new object[] { new object[] { 2, 1001, 1, 0, 0, 1, 0, 0, 0 } }, SkillInitFlag.eInital);
                SkillControl.SkillUsage fireball = wolf.FindUsableSkill(1001);
                Assert.True(wolf.IsSkillUsable(fireball));

                wolf.OnSkillUse_START(1001, Time.unscaledTime);
                Assert.False(wolf.IsSkillUsable(fireball));
                Engine.Run(92);     // 3.07 s: the table's 3 s and the 0.1 s latency are not over
                Assert.False(wolf.IsSkillUsable(fireball));
                Engine.Run(2);
                Assert.True(wolf.IsSkillUsable(fireball));

                wolf.InitWithNetSkillList(new object[] { new object[] { 2, 1001, 1, 0, 0, 0, 0, 0, 0 } }, SkillInitFlag.eInital);
                Assert.False(wolf.IsSkillUsable(wolf.FindUsableSkill(1001)));

                // 2 s left of a 3 s cooldown
                wolf.InitWithNetSkillList(new object[] { new object[] { 2, 1001, 1, 2000, 0, 1, 0, 0, 0, 3000 } }, SkillInitFlag.eInital);
                fireball = wolf.FindUsableSkill(1001);
                Engine.Run(62);
                Assert.False(wolf.IsSkillUsable(fireball));
                Engine.Run(2);
                Assert.True(wolf.IsSkillUsable(fireball));
            }
            finally
            {
                Boot.Clear();
            }
        }

        // A timeline as the exporter writes it (ActionDataSource's layout): a Sequence of an UntilTrue on the channel's
        // end (its trigger flag), then a wait of half a second (random flag, range, its own wait time).
        static void Timeline(string name)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write((byte)0);
            bw.Write((ushort)ActionType.Sequence);
            bw.Write(new byte[] { 0, 0, 0, 2 });
            bw.Write((ushort)ActionType.UntilTrue);
            bw.Write((byte)1);
            ActionData.WriteValue(bw, true);
            bw.Write((byte)1);
            bw.Write((int)eSharedVariableType.eSV_ChannelFinish);
            bw.Write(new byte[] { 0, 0 });
            bw.Write((ushort)ActionType.Wait);
            bw.Write((byte)3);
            ActionData.WriteValue(bw, false);
            ActionData.WriteValue(bw, 0f);
            ActionData.WriteValue(bw, 1f);
            bw.Write((byte)1);
            bw.Write(-1);
            bw.Write((byte)1);
            bw.Write(0);
            ActionData.WriteValue(bw, 0.5f);
            bw.Write(new byte[] { 0 });
            bw.Write(0L);
            bw.Write(name);
            ms.Position = 0;
            var source = new ActionDataSource(null);
            source.Read(new BinaryReader(ms));
            source.name = name;
            UnityCommon.Singleton<ActionGroupPool>.Instance().AddActionDataSource(source);
        }

        // A timeline's nodes run one after the other: the wait starts only when the node before it ends (so the tree
        // lasts half a second from then), stopping the tree ends the node that runs, and the next run starts again
        // from the first node.
        [Fact]
        public void TimelineNodesRunInTheirOrderAndARunStartsFromTheFirst()
        {
            Timeline("timeline");
            var manager = new GameObject("caster").AddComponent<ActionManager>();
            Assert.True(manager.SetCurrentAction("timeline"));
            manager.EnableAction();
            Engine.Run(20);
            Assert.Equal(ActionStatus.Running, manager.CurrentActionStatus);

            manager.SetSharedVariable((int)eSharedVariableType.eSV_ChannelFinish, true);
            Engine.Run(15);
            Assert.Equal(ActionStatus.Running, manager.CurrentActionStatus);
            Engine.Run(3);
            Assert.Equal(ActionStatus.Success, manager.CurrentActionStatus);

            manager.EnableAction();
            Engine.Run(20);
            Assert.Equal(ActionStatus.Running, manager.CurrentActionStatus);
            manager.DisableAction(false);
            Assert.Equal(ActionStatus.Inactive, manager.CurrentActionStatus);
        }

        [Fact]
        public void SceneHistoryKeepsTheLastReportedTargetsOfEachCastersActionUntilTheMapIsLeft()
        {
            SceneHistory history = SceneHistory.Instance;
            var targets = new List<long> { 7, 8 };
            history.RecordSkillUse(1, 100, 1001, targets);
            targets.Clear();
            Assert.Equal(new long[] { 7, 8 }, history.GetSkillUseHistoryTargets(1, 100, 1001));
            Assert.Null(history.GetSkillUseHistoryTargets(1, 100, 1002));
            Assert.Null(history.GetSkillUseHistoryTargets(2, 100, 1001));

            history.RecordSkillUse(1, 100, 1001, new List<long> { 9 });
            Assert.Equal(new long[] { 9 }, history.GetSkillUseHistoryTargets(1, 100, 1001));

            history.CleanupHistory();
            Assert.Null(history.GetSkillUseHistoryTargets(1, 100, 1001));
        }

        class ThreePoints : EffectMove3PointsPath
        {
            public Vector3[] Path()
            {
                return BuildPath();
            }
        }

        [Fact]
        public void ThreePointPathGoesThroughItsRaisedMiddleAndAGroupFansOutAroundIt()
        {
            ThreePoints move = new GameObject("missile").AddComponent<ThreePoints>();
            // 3-point path, the middle 2 m up from halfway
            var args = new List<int> { (int)EffectMoveType.eEffectMove3PointsPath, 0, 0, 0, 0, 0, 0, 0, 200, 0 };
            move.SetParams(args);
            move.SetPositions(Vector3.zero, new Vector3(0f, 0f, 10f));
            Vector3[] alone = move.Path();
            Assert.Equal(3, alone.Length);
            Assert.Equal(new Vector3(0f, 2f, 5f), alone[1]);
            Assert.Equal(new Vector3(0f, 0f, 10f), alone[2]);

            var middles = new List<Vector3>();
            for (int i = 0; i < 3; ++i)
            {
                move.SetParams(args);
                move.AcceptGroup(i, 3);
                middles.Add(move.Path()[1]);
            }
            Assert.Equal(alone[1], middles[1]);
            Assert.Equal(2f, Mathf.Abs(middles[0].x), 3);
            Assert.Equal(-middles[0].x, middles[2].x, 3);
            Assert.Equal(middles[0].y, middles[2].y, 3);
            Assert.Equal(5f, middles[0].z, 3);

            // the component is reused for the next missile: without a group it flies the configured path again
            move.SetParams(args);
            Assert.Equal(alone[1], move.Path()[1]);
        }
    }
}
