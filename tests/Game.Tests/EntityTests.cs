using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ConfigData;
using Framework;
using GameLogic;
using NetWorkUnit;
using PoolSystem;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    // The entities the server spawns, moves, teleports, updates and kills, through the game's packet handlers.
    public class EntityTests : EngineTest
    {
        const long Wolf = 100;
        readonly List<string> errors = new List<string>();

        public EntityTests()
        {
            RawDataConfig.s_RootPath = PersistentPath + "/";
            Application.logMessageReceived += OnLog;
            WriteEntityOptions(PersistentPath);
        }

        // entityscriptoptions rows for the types the tests spawn (the game reads the table once): made in C#,
        // spawn steps components/property/AI/finish, 3 command layers, 2D collider.
        internal static void WriteEntityOptions(string persistentPath)
        {
            var types = new[] { eEntityType.eMonster, eEntityType.eDROP_OBJECT };
            RawFile file = new RawFile();
            file.StartWrite(256);
            RawFileWritter.Write(file, entityscriptoptions.CRC);
            RawFileWritter.Write(file, 14);
            RawFileWritter.Write(file, types.Length);
            foreach (eEntityType type in types)
            {
                RawFileWritter.Write(file, (int)type);
                RawFileWritter.Write(file, false);
                foreach (int[] list in new[] { new int[0], new[] { 1, 1, 0, 1, 0, 1 } })
                {
                    RawFileWritter.Write(file, list.Length);
                    Array.ForEach(list, i => RawFileWritter.Write(file, i));
                }
                foreach (object cell in new object[] { 3, true, false, 0, 0, 0, 0, 0, 0, 0 })
                {
                    if (cell is bool b) RawFileWritter.Write(file, b); else RawFileWritter.Write(file, (int)cell);
                }
            }
            Directory.CreateDirectory(Path.Combine(persistentPath, "config/rawdata"));
            file.EndWrite(Path.Combine(persistentPath, "config/rawdata/entityscriptoptions.bytes"));
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        // Errors other than the missing monster table (the monster's art/stat row is not shipped).
        void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception || (type == LogType.Error && !condition.Contains("monster")))
            {
                errors.Add(condition);
            }
        }

        // The managers' object as the game scene holds it; StartupApplication's steps but the art model config.
        internal static EntityManager World()
        {
            new GameObject("GameModeManager").AddComponent<GameState.GameModeManager>();
            var go = new GameObject("Managers");
            go.SetActive(false);
            go.AddComponent<GameState.Command.CommandPool>();
            var pools = go.AddComponent<ContainerObjectPoolManager>();
            typeof(ContainerObjectPoolManager).GetField("EntityPool", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pools, EntityPool.GetInstance());
            var em = go.AddComponent<EntityManager>();
            em.m_inputMainPlane = go.AddComponent<BoxCollider>();
            go.SetActive(true);
            em.mClientEntityMgr = go.AddComponent<ClientEntityManager>();
            em.mClientEntityMgr.Init(em.mEntityChechRadiu, em.mEntityChechDeltaTime);
            EntityPool.GetInstance().TRPoolTransform = em.entityRoot;
            return em;
        }

        // A monster spawned as NetWorkProtocolParser does for a server spawn packet: 3 m/s, 100 of 100 HP.
        internal static Creature Spawn()
        {
            var attr = new monster_attr();
            attr.handle = Wolf;
            attr.type = (int)eEntityType.eMonster;
            attr.name = "wolf";
            attr.id = 7;
            attr.SetUInt((int)creature_def.P_SPEED, 300, false);
            attr.maxHP = 100;
            attr.hp = 100;
            // The attribute types the protocol description gives NetWorkProtocolParser for a monster.
            typeof(NetAttributeBase).GetField("_typelookup", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(attr, new Dictionary<int, int> { { (int)creature_def.P_HP, (int)NetWorkProtocolParser.eDataType.UInt64 } });
            Creature cc = EntityManager.CreateNonPlayer(attr);
            EntityManager.SpawnAndAddCreature(cc, attr, attr.type, -1);
            Engine.Step();
            return cc;
        }

        static NetPacket Packet(byte msg, long handle, params int[] ints)
        {
            var p = new NetPacket();
            p.Reset(0, msg, 0);
            p.WriteInt64(handle);
            Array.ForEach(ints, p.WriteInt);
            return p;
        }

        // The game as a user starts it (install run, then the loading run to the game state) against the
        // stand-in server playing `packets` once the client is in the game state; the Player's lines.
        List<string> Play(int frames, params string[] packets)
        {
            string file = Path.Combine(PersistentPath, "run.packets");
            File.WriteAllLines(file, new[] { "wait-for 26 5" }.Concat(packets));
            string game = Path.Combine(PersistentPath, "game");
            Directory.CreateDirectory(game);
            var served = new List<string>();
            int port;
            using (var server = Boot.Server(served, out port, file))
            {
                Boot.Player(game, Boot.InstallRun);
                File.WriteAllText(Path.Combine(game, "AppConfig.json"), "\"server.port\": " + port + "\n");
                List<string> output = Boot.Player(game, Boot.LoadingRun.Concat(new[] { "--frames", frames.ToString() }).ToArray());
                server.Kill();
                server.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void TheMainPlayerFromTheServerIsCreatedThroughLuaAtItsPosition()
        {
            List<string> output = Play(20000,
                "0 3 int64:1001 ushort:0 int:30 uint64:5000 int:800 uint:600 uint64:5000 uint:800 int:120 int:60 int:100 int:0 int:0 uint:0 uint:0 uint:0 uint:0 uint:0 int:1 int:1 uint64:0 uint:0 uint:0 uint:0 uint:0 uint:0 uint:0 int:0 string:hero int:3 int:1 int:1250 int:-400 int:0 int:0 int:1");

            StateTests.InOrder(output, "Lua: state eGame", "Lua: main player hero (GameLogic.PlayerAvatar) at (12.5, 0, -4)");
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
        }

        [Fact]
        public void SpawnedMonsterJoinsTheWorldAndRemovalParksItInThePoolForTheNext()
        {
            EntityManager em = World();
            Creature wolf = Spawn();
            Creature found;
            Assert.True(em.FindEntity(Wolf, out found));
            Assert.Same(wolf, found);
            Assert.Same(em.entityRoot, wolf.transform.parent);
            Assert.Equal(Wolf, EntityManager.GetAttr(Wolf).handle);

            GameInterface.Recv_RemoveEntity(Packet(5, Wolf));
            Engine.Step();
            Assert.False(em.FindEntity(Wolf, out found));
            Assert.Null(EntityManager.GetAttr(Wolf));
            Assert.Same(wolf, Spawn());
            Assert.Empty(errors);
        }

        [Fact]
        public void MovePacketWalksTheCreatureToItsTargetOverFrames()
        {
            World();
            Creature wolf = Spawn();
            GameInterface.Recv_EntityMove(Packet(9, Wolf, 0, 0, 300, 400));
            Engine.Run(30);
            Assert.True(wolf.IsMoving);
            Assert.InRange(wolf.transform.position.x, 1.7f, 1.9f);
            Assert.InRange(wolf.transform.position.z, 2.3f, 2.5f);

            Engine.Run(30);
            Assert.False(wolf.IsMoving);
            Assert.Equal(new Vector3(3, 0, 4), wolf.transform.position);
            Assert.Empty(errors);
        }

        [Fact]
        public void TeleportPacketStopsTheWalkAndPlacesTheCreatureAtOnce()
        {
            World();
            Creature wolf = Spawn();
            GameInterface.Recv_EntityMove(Packet(9, Wolf, 0, 0, 3000, 0));
            Engine.Run(5);

            NetPacket p = Packet(27, Wolf);
            p.WriteUShort(0);
            p.WriteInt(-1250);
            p.WriteInt(800);
            p.WriteUShort(90);
            p.WriteByte(1);
            GameInterface.Recv_EntityTeleport(p);
            Assert.Equal(new Vector3(-12.5f, 0, 8), wolf.transform.position);
            Assert.False(wolf.IsMoving);
            Engine.Run(10);
            Assert.Equal(new Vector3(-12.5f, 0, 8), wolf.transform.position);
            Assert.Empty(errors);
        }

        [Fact]
        public void AttributePacketUpdatesTheStoredAttrAndAKilledCreatureRefusesToWalk()
        {
            World();
            Creature wolf = Spawn();
            ulong old = 0, now = 0;
            EntityManager.GetAttr(Wolf).OnUlongChangeEvent.AddListener((key, n, o) => { now = n; old = o; });

            NetPacket p = Packet(6, Wolf);
            p.WriteByte(2);
            p.WriteByte((byte)creature_def.P_HP);
            p.WriteUInt(0);
            p.WriteByte(0);
            p.WriteUInt(0);
            GameInterface.Recv_NPCAttributeChanged(p);
            Assert.Equal(100UL, old);
            Assert.Equal(0UL, now);
            Assert.True(wolf.IsDead);
            Assert.Equal(eWalkCommandResult.eError, wolf.CommandWalk(new Vector3(5, 0, 5)));
            Assert.Empty(errors);
        }
    }
}
