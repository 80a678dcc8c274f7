/*
 * Drives the client network stack over real sockets, against a GameServer.dll process started per
 * test or a TcpListener playing the server's side. The constructor makes _service NetworkManager's
 * service and puts it on a Looper, so each Engine.Step pumps it. PumpUntil steps frames and
 * delivers MsgDispatcher's queued events until a condition holds or time runs out. Tests wait for
 * a SOCKET_COMMUNICATE naming _service before sending, and Dispose releases Lua, then the
 * connection, then the server process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using GameCore;
using NetWorkUnit;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests : EngineTest
    {
        /// <summary>
        /// These are the system and message ids for the test packets, which the server process
        /// sends back as the first test shows; 250 is also the system id in the packet file and in
        /// the Lua send below.
        /// </summary>
        const byte TestSys = 250;
        const byte TestMsg = 7;

        readonly NetWorkService _service = new NetWorkService(0u);
        Process _server;
        LuaClient _lua;

        public NetworkTests()
        {
            NetworkManager.Instance.SetNetWorkService(_service);
            new GameObject("net").AddComponent<Looper>().AddLoopAble(_service);
        }

        public override void Dispose()
        {
            // Lua teardown runs only after StartParser: the socket delegate and the parser's Lua
            // side are released before the Lua client is destroyed, and UNITY_DATA_PATH is cleared
            // so later tests do not see this test's data path.
            if (_lua != null)
            {
                NetworkManager.Instance.SetOnSocketReceviePacketDelegate(null);
                UnityCommon.Singleton<NetWorkProtocolParser>.Instance().OnLuaQuit();
                _lua.Destroy();
                Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            }
            // The connection is closed before the server is killed, and WaitForExit keeps the
            // process from outliving the test.
            _service.Disconnect();
            if (_server != null)
            {
                _server.Kill();
                _server.WaitForExit();
            }
            base.Dispose();
        }

        [Fact]
        public void PacketGoesToTheServerComesBackAndReachesItsHandler()
        {
            int port = StartServer();
            bool ready = false;
            // The |= keeps ready true once it is set, and the check against _service ignores
            // events from any other service.
            MsgDispatcher.EventHandler onReady = args => ready |= args[0] == _service;
            MsgDispatcher.AddEventListener(GlobalEventType.SOCKET_COMMUNICATE, onReady);
            string got = null;
            // The handler reads the fields in the order they are written below; the values test a
            // sign, non-ASCII text and the top of the 64-bit range.
            NetworkManager.Instance.Register(TestSys, TestMsg, p => got = p.ReadInt() + "|" + p.ReadString() + "|" + p.ReadFloat() + "|" + p.ReadUInt64() + "|" + p.ReadBool());

            NetworkManager.Instance.Connect("127.0.0.1", port);
            Assert.True(PumpUntil(() => ready));
            NetPacket packet = NetworkManager.Instance.CreatePacket(TestSys, TestMsg);
            packet.WriteInt(-42);
            packet.WriteString("héllo");
            packet.WriteFloat(1.5f);
            packet.WriteUInt64(ulong.MaxValue - 1);
            packet.WriteBool(true);
            NetworkManager.Instance.SendPacket(packet);

            Assert.True(PumpUntil(() => got != null));
            Assert.Equal("-42|héllo|1.5|" + (ulong.MaxValue - 1) + "|True", got);
            MsgDispatcher.RemoveEventListener(GlobalEventType.SOCKET_COMMUNICATE, onReady);
        }

        [Fact]
        public void FilePacketsReachTheirHandlersOnceTheClientSentThePacketTheyWaitFor()
        {
            // The server holds back the clock packet (26 8) until the client has sent 250 3, so
            // the server time stays below that value until the send further down.
            int port = StartServer("# the clock, after the client's echo", "wait-for 250 3", "26 8 uint:1700000000 uint:0  # seconds, then a uint");
            bool ready = false;
            MsgDispatcher.EventHandler onReady = args => ready |= args[0] == _service;
            MsgDispatcher.AddEventListener(GlobalEventType.SOCKET_COMMUNICATE, onReady);
            GameState.GameUtilityControl.Init();
            NetworkManager.Instance.Connect("127.0.0.1", port);
            Assert.True(PumpUntil(() => ready));
            PumpUntil(() => false, 300);
            Assert.True(GameState.GameUtilityControl.GetServerTimeInSecond() < 1700000000u);

            NetworkManager.Instance.SendPacket(NetworkManager.Instance.CreatePacket(250, 3));

            Assert.True(PumpUntil(() => GameState.GameUtilityControl.GetServerTimeInSecond() >= 1700000000u));
            // The range allows the clock to tick on by up to two seconds after the packet arrives.
            Assert.InRange(GameState.GameUtilityControl.GetServerTimeInSecond(), 1700000000u, 1700000002u);
            MsgDispatcher.RemoveEventListener(GlobalEventType.SOCKET_COMMUNICATE, onReady);
        }

        [Fact]
        public void LuaConnectsAndSendsThroughTheBindingAndTheEchoReachesOnRecvPacket()
        {
            int port = StartServer();
            LuaInterface.LuaState state = StartParser(port);
            // The parser encodes the call with the shipped protocols, and the server's echo is
            // decoded and handed to OnRecvPacket, which joins its arguments into got.
            state.DoString("NetWorkUnit.NetWorkProtocolParser.SendNetPacket(250, 1, 0, 42, '你好')");

            Assert.True(PumpUntil(() => state["got"] != null));
            Assert.Equal("250/1/42/你好", state["got"]);
        }

        // The game's Lua machine and NetWorkProtocolParser with the shipped protocols, connected to the server.
        LuaInterface.LuaState StartParser(int port)
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // The data path is set before GamePath.Init runs, and raw config data is rooted in the
            // test's own folder.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(root, "Assets"));
            Common.GamePath.Init();
            ConfigData.RawDataConfig.s_RootPath = PersistentPath + "/";
            bool ready = false;
            MsgDispatcher.EventHandler onReady = args => ready |= args[0] == _service;
            MsgDispatcher.AddEventListener(GlobalEventType.SOCKET_COMMUNICATE, onReady);
            // BoundLuaClient binds the game's wraps but loads no script files, so only the script
            // below runs.
            _lua = new GameObject("lua").AddComponent<BoundLuaClient>();
            LuaInterface.LuaState state = LuaClient.GetMainState();
            state.DoString(@"
                function OnRecvPacket(sid, pid, n, text) got = sid .. '/' .. pid .. '/' .. n .. '/' .. text end
                local parser = NetWorkUnit.NetWorkProtocolParser.Instance()
                parser:Load('config/protocol/protocols.bytes')
                parser:Init()
                NetWorkUnit.NetworkManager.Instance:Connect('127.0.0.1', " + port + ")");
            // Returns only once the connect event for _service has arrived, so callers can send at
            // once.
            Assert.True(PumpUntil(() => ready));
            MsgDispatcher.RemoveEventListener(GlobalEventType.SOCKET_COMMUNICATE, onReady);
            return state;
        }

        // The Lua machine with the game's wraps bound, without the main script.
        class BoundLuaClient : LuaClient
        {
            protected override void Bind()
            {
                LuaBinder.Bind(luaState);
            }

            protected override void LoadLuaFiles()
            {
            }
        }

        [Fact]
        public void FramingSkipsBytesBeforeTheTagAndWaitsForTheRestOfASplitPacket()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int calls = 0;
            int value = 0;
            NetworkManager.Instance.Register(TestSys, TestMsg, p => { calls++; value = p.ReadInt(); });
            NetworkManager.Instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (Socket peer = listener.AcceptSocket())
            {
                AnswerHandshake(peer);
                // Packet(null) completes the frame, so GetData and PackageLength hold the bytes as
                // they go on the wire.
                var frame = new NetPacket();
                frame.Reset(TestSys, TestMsg, 1);
                frame.WriteInt(123456);
                frame.Packet(null);
                // Five junk bytes go out before the tag, then only the first 7 bytes of the frame;
                // 200 ms later the handler must still not have run.
                byte[] garbage = { 1, 2, 3, 4, 5 };
                peer.Send(garbage);
                peer.Send(frame.GetData(), 0, 7, SocketFlags.None);
                PumpUntil(() => false, 200);
                Assert.Equal(0, calls);

                // The rest of the frame completes the packet: exactly one call with 123456 intact
                // shows the junk was skipped and the two pieces were joined.
                peer.Send(frame.GetData(), 7, frame.PackageLength - 7, SocketFlags.None);
                Assert.True(PumpUntil(() => calls > 0));
                PumpUntil(() => false, 100);
                Assert.Equal(1, calls);
                Assert.Equal(123456, value);
            }
            listener.Stop();
        }

        [Fact]
        public void RefusedConnectionRaisesTheSocketErrorEvent()
        {
            // Binding port 0 gets a free port from the system; stopping the listener leaves
            // nothing there, so the connect is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            NetErrorEvent error = null;
            MsgDispatcher.EventHandler onError = args =>
            {
                if (args[0] == _service)
                {
                    error = (NetErrorEvent)args[1];
                }
            };
            MsgDispatcher.AddEventListener(GlobalEventType.SOCKET_ERROR_EVENT, onError);

            NetworkManager.Instance.Connect("127.0.0.1", port);

            Assert.True(PumpUntil(() => error != null));
            Assert.Equal(NetRet.NS_RET_CONNECT_END_ERROR, error.m_errorType);
            Assert.Equal(SocketError.ConnectionRefused, error.m_errorCode);
            MsgDispatcher.RemoveEventListener(GlobalEventType.SOCKET_ERROR_EVENT, onError);
        }

        // The stand-in server, built beside the tests, playing these packet file lines; it prints the port it listens on.
        int StartServer(params string[] packetFile)
        {
            // DOTNET_HOST_PATH names the dotnet host when set; otherwise dotnet is looked up on
            // the path. The port argument is 0, and the port in use comes from the server's
            // output.
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
            info.ArgumentList.Add("0");
            if (packetFile.Length > 0)
            {
                File.WriteAllLines(Path.Combine(PersistentPath, "run.packets"), packetFile);
                info.ArgumentList.Add(Path.Combine(PersistentPath, "run.packets"));
            }
            _server = Process.Start(info);
            // Only the first line is read here, and the port is the text after its last colon; the
            // rest of the output is drained on a task so a full pipe cannot stall the server.
            string line = _server.StandardOutput.ReadLine();
            Task.Run(() => _server.StandardOutput.ReadToEnd());
            return int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        // The server's side of NetTCP's handshake: header, client salt, our salt, key CRC.
        static void AnswerHandshake(Socket peer)
        {
            // The header is read one byte at a time up to the blank line, so no salt byte is
            // consumed with it.
            var one = new byte[1];
            string header = "";
            while (!header.EndsWith("\r\n\r\n"))
            {
                peer.Receive(one);
                header += (char)one[0];
            }
            Assert.StartsWith("tgw_l7_forward\r\nHost:127.0.0.1:", header);
            // The exchange is a four-byte salt in, a four-byte salt out, then the two-byte CRC;
            // none of the received values is checked.
            var salt = new byte[4];
            peer.Receive(salt);
            peer.Send(BitConverter.GetBytes(12345));
            var crc = new byte[2];
            peer.Receive(crc);
        }

        // Runs engine frames (the Looper pumps the service) and delivers the dispatcher's queued events.
        static bool PumpUntil(Func<bool> done, int milliseconds = 5000)
        {
            // The sleep between frames gives the socket time, and the last done() call lets a
            // condition met at the deadline count. Callers pass () => false just to run frames for
            // a set time.
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                Engine.Step();
                MsgDispatcher.Instance.OnUpdate();
                if (done())
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return done();
        }
    }
}
