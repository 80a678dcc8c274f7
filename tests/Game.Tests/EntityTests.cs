/*
 * Runs the game end to end against a local packet server and checks the Lua and engine lines the
 * player prints. It also drives the C# spawn path directly to check buff effects and the entity
 * pool. Play writes the packets to a file, starts the server on a port, does an install run and
 * then a loading run configured to that port, and returns the player's output. The in-process
 * tests spawn a wolf with SpawnWolf after Boot.Run. They build packets with Packet and feed them
 * to the receive handlers, stepping the engine between steps, and Boot.Clear runs in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework;
using GameEffects;
using GameLogic;
using GameState;
using NetWorkUnit;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    // The world that the server's packets drive, as a user runs it: the Player's start to the game state against
    // the stand-in server playing the packets (Main.lua creates the creatures and prints their events); and the
    // rules of a creature's parts in a world that the loading brings in.
    public class EntityTests : EngineTest
    {
        /// <summary>
        /// Packet lines read "sys func", then typed fields as type:value, as the unhandled-protocol
        /// warning for "0 99" shows. Positions are sent times 100: Wolf's x 1200 and y 1000 come
        /// out at (12, 0, 10).
        /// </summary>
        const string MainPlayer = "0 3 int64:1001 ushort:0 int:30 uint64:5000 int:800 uint:600 uint64:5000 uint:800 int:120 int:60 int:100 int:0 int:0 uint:0 uint:0 uint:0 uint:0 uint:0 int:1 int:1 uint64:0 uint:0 uint:0 uint:0 uint:0 uint:0 uint:0 int:0 string:hero int:3 int:1 int:1000 int:1000 int:0 int:0 int:1";
        const string Wolf = "0 2 int64:3001 int:1 int:7 string:wolf int:1200 int:1000 int:0 int:0 int:0 int:0 int:5 uint64:100 uint64:100 uint:300 int:0 int:0 int64:0 uint:0 uint:0 int:0 uint:0 int:0 int:0 uchar:0 uchar:0";
        const string Rival = "0 4 int64:2001 int:2 int:2 string:rival int:1300 int:1000 int:0 int:0 int:0 int:0 int:28 uint64:4000 uint64:4000 uint:600 int:0 int:0 uint:0 uint:0 uint:0 uint:0 uint:0 int:2 int:2 uint:0 uint:0 uint:0 int:0 int:1 string: uchar:0 uchar:0";
        const string Elder = "0 2 int64:3002 int:6 int:1 string:elder int:900 int:1000 int:0 int:0 int:0 int:0 int:1 uint64:100 uint64:100 uint:0 int:0 int:0 int64:0 uint:0 uint:0 int:0 uint:0 int:0 int:0 uchar:0 uchar:0";

        // The install run, then the loading run to the game state against the stand-in server, which plays
        // `packets` once the client has asked for the server time; the Player's lines.
        List<string> Play(params string[] packets)
        {
            // The first line, "wait-for 26 5", holds the playback until the client sends sys 26
            // func 5, the server-time request.
            string file = Path.Combine(PersistentPath, "run.packets");
            File.WriteAllLines(file, new[] { "wait-for 26 5" }.Concat(packets));
            string game = Path.Combine(PersistentPath, "game");
            Directory.CreateDirectory(game);
            var served = new List<string>();
            int port;
            using (var server = Boot.Server(served, out port, file))
            {
                Boot.Player(game, Boot.InstallRun);
                // Written after the install run and before the loading run, so the loading run
                // connects to the port Boot.Server chose.
                File.WriteAllText(Path.Combine(game, "AppConfig.json"), "\"server.port\": " + port + "\n");
                List<string> output = Boot.Player(game, Boot.LoadingRun.Concat(MapTests.MapScenes).Concat(new[] { "--frames", "150000" }).ToArray());
                // The player run has already returned, so the server is killed only after all
                // output is collected.
                server.Kill();
                server.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void TheServersCreaturesComeOutAsTheirClassesTakeItsChangesAndLeaveOnRemoval()
        {
            // Bat at 7000, 7000 spawns at (70, 0, 70) and is reported culled, unlike the near
            // ones. Pup at 1000, 900 gives (10, 0, 9). The drop packet "15 2" at 1100, 1100 gives
            // (11, 0, 11). "0 6" takes wolf attribute 8 from 100 to 40. "0 7" has no handle and
            // changes the hero. "4 3" names handle 9999 and only logs a line.
            List<string> output = Play(MainPlayer,
                Rival,
                Wolf,
                "0 2 int64:3004 int:1 int:7 string:bat int:7000 int:7000 int:0 int:0 int:0 int:0 int:5 uint64:100 uint64:100 uint:300 int:0 int:0 int64:0 uint:0 uint:0 int:0 uint:0 int:0 int:0 uchar:0 uchar:0",
                Elder,
                "0 2 int64:3003 int:4 int:1 string:pup int:1000 int:900 int:0 int:0 int:0 int:0 int:1 uint64:100 uint64:100 uint:600 int:0 int:0 int64:1001 uint:1 uint:0 int:0 uint:0 int:0 int:0 uchar:0 uchar:0",
                "15 2 int64:4001 int:1 int:1100 int:1100 int:7 int:0 uint:0 int:0 int:1 int:60",
                "0 6 int64:3001 uchar:2 uchar:8 uint:40 uchar:0 uint:0",
                "0 7 uchar:1 uchar:54 uint:1",
                "4 1 int64:3001 int64:1001 int64:9001 int:501 int:30000 ushort:0 uchar:1 uchar:1 uchar:0",
                "4 2 int64:3001 int64:9001",
                "4 3 int64:9999 uchar:1",
                "0 99 int:0",
                "0 35 int64:3001 int64:1001 int:0",
                "0 5 int64:3001",
                "0 5 int64:3002");

            StateTests.InOrder(output, "Lua: state eGame",
                "Lua: main player hero (GameLogic.PlayerAvatar) at (10, 0, 10)",
                "Lua: spawned rival (GameLogic.OtherPlayer) at (13, 0, 10)",
                "Lua: spawned wolf (GameLogic.Monster) at (12, 0, 10)",
                "Lua: spawned bat (GameLogic.Monster) at (70, 0, 70), culled",
                "Lua: spawned elder (type 6) at (9, 0, 10)",
                "Lua: spawned pup (GameLogic.PlayerPet) at (10, 0, 9)",
                "Lua: spawned dropitem (type 22) at (11, 0, 11)",
                "Lua: wolf attribute 8: 100 -> 40",
                "Lua: hero attribute 54: 0 -> 1",
                "Lua: wolf buff 501 added (handle 9001)",
                "Lua: wolf buff 501 removed (handle 9001)",
                "Recv_DelOneTypeBuffer====>>>>>>>>>>eHandle:9999 bufferType:1",
                "[Warning] Unhandled Protocl sysID = 0 funcID = 99",
                "Lua: wolf dies",
                "Lua: wolf removed",
                "Lua: elder removed",
                "Player: stopped after 150000 frames");
            // Warnings are allowed, since the unhandled "0 99" packet prints one.
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
        }

        [Fact]
        public void TheMovePacketWalksTheMonsterToItsTargetOverFramesAndATeleportPlacesItAtOnce()
        {
            // The move target 1500, 1400 is reached at (15, 0, 14). The teleport's 1100, 1200
            // places the wolf at once at (11, 0, 12).
            List<string> output = Play(MainPlayer, Wolf,
                "wait 1000",
                "0 9 int64:3001 int:0 int:0 int:1500 int:1400",
                "wait 1000",
                "0 27 int64:3001 ushort:0 int:1100 int:1200 ushort:180 uchar:1");

            StateTests.InOrder(output, "Lua: spawned wolf (GameLogic.Monster) at (12, 0, 10)",
                "Lua: wolf walks from (12, 0, 10) to (15, 0, 14)",
                "Lua: wolf arrives at (15, 0, 14) after 1.6 s",
                "Lua: wolf teleported to (11, 0, 12)");
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
        }

        // In the shipped map, the other kinds of creature that the parser or EntityManager creates come out (entityscriptoptions;
        // the rival in area 2 reads its sceneareaconfig row), the knocked-up wolf reacts and recovers and the NPC turns until the
        // server gives it its direction (common_behavior_config 106 and 2101, their action trees), and Lua reports the main
        // player where the server sets it.
        [Fact]
        public void EveryKindSpawnsTheHitReactionAndTheTurnRunAndEndAndTheSetPositionIsReported()
        {
            // Each key k becomes a copy of Elder with handle 5000 + k, type k, name tk and x 100k
            // − 300. For k = 5: x 200, expected at (2, 0, 10), printed as "type 5".
            var kinds = new Dictionary<int, string> { { 5, "type 5" }, { 8, "type 8" }, { 9, "type 9" }, { 10, "type 10" }, { 11, "type 11" },
                { 12, "type 12" }, { 15, "GameLogic.Monster" }, { 16, "GameLogic.HumanMonster" }, { 17, "GameLogic.Monster" }, { 18, "GameLogic.Monster" } };
            // The map-change packet "20 1" is followed by "wait-for 20 10", which holds the
            // remaining packets until the client answers with sys 20 func 10.
            List<string> output = Play(new[] { MainPlayer, "20 1 ushort:0 ushort:1001 int:1000 int:1000 int:0 string:town string:Map_1001 int:1", "wait-for 20 10",
                Rival, Wolf, Elder, "0 52 int64:801 int:1 string:totem int:500 int:500 int:0 int:0 int:0 int:0 int:1 uint64:50 uint64:50 uint:0 int:0" }
                .Concat(kinds.Keys.Select(k => Elder.Replace("3002 int:6", (5000 + k) + " int:" + k).Replace("string:elder int:900", "string:t" + k + " int:" + (100 * k - 300))))
                .Concat(new[] { "wait 300", "26 12 int64:0 int64:3001 int:1 int:500", "26 92 int64:3002 uchar:3 int64:0 int:90", "wait 500",
                    "26 93 int64:3002 uchar:3", "0 25 int64:3002 ushort:90", "0 1 int:1001 int:700 int:900 int:1" }).ToArray());

            StateTests.InOrder(output, new[] { "Lua: spawned rival (GameLogic.OtherPlayer) at (13, 0, 10)", "Lua: spawned totem (GameLogic.Monster) at (5, 0, 5)" }
                .Concat(kinds.Select(k => "Lua: spawned t" + k.Key + " (" + k.Value + ") at (" + (k.Key - 3) + ", 0, 10)")).ToArray());
            SkillTests.InOrder(output, "Action hit_react of wolf: RunAnimator starts", "Action hit_react of wolf: WaitMs ends", "Action hit_react of wolf: RunAnimator ends");
            SkillTests.InOrder(output, "Action npc_turn of elder: Idle starts", "Action npc_turn of elder: Idle stops", "Lua: hero set at (7, 0, 9)");
            // Lines containing "no row" also fail the test, so every table lookup in this run must
            // find its row.
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]") || l.Contains("no row"));
        }

        // A wolf spawned by the parser's C# path (EntityManager.CreateNonPlayer) in the world of the loading.
        internal static Creature SpawnWolf()
        {
            // The same handle, type, id, name and position as the Wolf packet line, so the wolf
            // appears at (12, 0, 10) and answers to handle 3001.
            var attr = new monster_attr();
            attr.handle = 3001;
            attr.type = 1;
            attr.id = 7;
            attr.name = "wolf";
            attr.x = 1200;
            attr.y = 1000;
            Creature wolf = EntityManager.CreateNonPlayer(attr);
            EntityManager.SpawnAndAddCreature(wolf, attr, attr.type, -1);
            // One engine step so the spawn takes effect before the caller looks the wolf up.
            Engine.Step();
            return wolf;
        }

        static NetPacket Packet(byte sys, byte msg, long handle)
        {
            var p = new NetPacket();
            // Writes the handle first, as the packet lines do; callers append the rest of the
            // fields in the same order, such as the "4 1" line of the first test.
            p.Reset(sys, msg, 0);
            p.WriteInt64(handle);
            return p;
        }

        static string[] Effects(Creature creature)
        {
            // Unity names an instance made with Instantiate after its source with "(Clone)", hence
            // the expected "effects/shield.ab(Clone)".
            return creature.GetComponentsInChildren<EffectObject>().Select(e => e.GetComponentInChildren<ParticleSystemController>().name).ToArray();
        }

        // StateEffectManager: a buff's effect (buffconfig) shows on the creature while the creature has the buff,
        // an effect turned on by id plays once however often it is asked for, and all go with StopAllEffect.
        [Fact]
        public void ABuffsEffectShowsWhileTheCreatureHasItAndAnEnabledEffectPlaysOnce()
        {
            try
            {
                Boot.Run(300);
                Creature wolf = SpawnWolf();
                // The same fields as the "4 1" line in the first test: wolf 3001, source 1001,
                // handle 9001, buff 501.
                NetPacket add = Packet(4, 1, 3001);
                add.WriteInt64(1001);
                add.WriteInt64(9001);
                add.WriteInt(501);
                add.WriteInt(30000);
                add.WriteUShort(0);
                add.WriteByte(1);
                add.WriteByte(1);
                add.WriteByte(0);
                BufferControl.Recv_AddBuffer(add);
                Engine.Run(5);
                Assert.Equal(new[] { "effects/shield.ab(Clone)" }, Effects(wolf));

                NetPacket remove = Packet(4, 2, 3001);
                remove.WriteInt64(9001);
                BufferControl.Recv_DelOneBuffer(remove);
                Engine.Run(5);
                Assert.Empty(Effects(wolf));

                // Enabled twice, yet the next assertion finds a single dust effect.
                wolf.stateEffect.EnableEffect(1005, 0, null);
                wolf.stateEffect.EnableEffect(1005, 0, null);
                Engine.Run(5);
                Assert.Equal(new[] { "effects/dust.ab(Clone)" }, Effects(wolf));
                wolf.stateEffect.StopAllEffect();
                Engine.Run(5);
                Assert.Empty(Effects(wolf));
            }
            finally
            {
                // In finally, so the world is cleared even when an assertion throws.
                Boot.Clear();
            }
        }

        // A removed creature is parked in the entity pool, and the next spawn of its kind takes it back.
        [Fact]
        public void RemovalParksTheCreatureInThePoolForTheNextSpawn()
        {
            try
            {
                Boot.Run(300);
                Creature wolf = SpawnWolf();
                Creature found;
                Assert.True(EntityManager.Instance.FindEntity(3001, out found));

                // A removal packet with handle 3001 goes through the same receive handler the
                // network uses.
                GameInterface.Recv_RemoveEntity(Packet(0, 5, 3001));
                Engine.Step();
                Assert.False(EntityManager.Instance.FindEntity(3001, out found));
                Assert.Null(EntityManager.GetAttr(3001));
                // Assert.Same shows that the next wolf spawn reuses the removed instance from the
                // pool instead of creating a new one.
                Assert.Same(wolf, SpawnWolf());
            }
            finally
            {
                Boot.Clear();
            }
        }
    }
}
