/*
 * Runs the Player twice for each test, first to install and then from loading with the AppConfig's
 * server.port set, and checks that the expected lines come out in order. One test plays against
 * Boot.Server and follows the login, the connection, the eGame state and the quit path, and also
 * checks what the server received. The other uses a port where nothing listens, so the refused
 * connection reaches Lua and the state stays at login.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Game.Tests
{
    // The application's states after the loading, as Main.lua moves them: login (the Login scene, the
    // connection to the app config's server), the game once connected, and the quit when the Player stops.
    public class StateTests : EngineTest
    {
        List<string> Start(int port)
        {
            Boot.Player(PersistentPath, Boot.InstallRun);
            File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"server.port\": " + port + "\n");
            return Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "20000" }).ToArray());
        }

        // Each line in turn, in that order.
        internal static void InOrder(List<string> output, params string[] lines)
        {
            // Each line must match exactly and is searched for after the previous match, so other
            // lines may come between; on failure the message shows the whole output.
            int at = 0;
            foreach (string line in lines)
            {
                int found = output.IndexOf(line, at);
                Assert.True(found >= 0, "not found after line " + at + ": " + line + "\n" + string.Join("\n", output));
                at = found + 1;
            }
        }

        [Fact]
        public void LoginConnectsEntersTheGameAndThePlayersStopRunsTheGamesQuitPath()
        {
            var served = new List<string>();
            int port;
            using (var server = Boot.Server(served, out port))
            {
                List<string> output = Start(port);

                InOrder(output, "Lua: loading finished", "Player: scene 'Login' loaded", "Lua: connecting to 127.0.0.1:" + port,
                    "OnSocketCommunicate", "Lua: connected to 127.0.0.1:" + port, "Lua: state eGame",
                    "Player: stopped after 20000 frames", "OnApplicationQuit", "LuaApplication.onQuitApplication");
                Assert.DoesNotContain(output, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
                // The server's record is filled on another thread, hence the lock and the wait for
                // the client's message to show up in it.
                Assert.True(Boot.WaitUntil(() => { lock (served) return served.Contains("client sent 26 5 (0 bytes)"); }));
                server.Kill();
                server.WaitForExit();
            }
        }

        [Fact]
        public void WithNoServerListeningTheSocketErrorReachesTheGameAndTheStateStaysAtLogin()
        {
            // Binding port 0 gets a free loopback port, and stopping the listener leaves nothing
            // there, so the connection is refused.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();

            List<string> output = Start(port);

            InOrder(output, "Player: scene 'Login' loaded", "Lua: connecting to 127.0.0.1:" + port,
                "[Warning] OnSocketErrorEvent : NS_RET_CONNECT_END_ERROR,ConnectionRefused,Connection refused",
                "Lua: no connection (NS_RET_CONNECT_END_ERROR, ConnectionRefused), state eLogin",
                "OnApplicationQuit", "LuaApplication.onQuitApplication");
            // The refused connection never leads to the game state.
            Assert.DoesNotContain(output, l => l.StartsWith("Lua: state eGame"));
        }
    }
}
