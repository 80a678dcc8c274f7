using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The AI as a run plays it (README "AI"): the shipped trees on GameModeManager's proxy start and stop the main
    // player's auto-battle, a pet's AI follows its owner, the server's AI packets drive an NPC's server AI state.
    public class AITests : EngineTest
    {
        // runs/ai.lua after Main.lua against the server playing runs/ai.packets, with runs/ai.input's attack button:
        // the auto-battle picks the wolf (not the nearer NPC or pet), walks to its cast range and casts; the tree
        // stops it, and nothing more is cast until the attack button is held.
        [Fact]
        public void TheTreesAutoBattleChoosesTheWolfWalksCastsAndStopsThePetFollowsAndTheNpcEntersAndLeavesItsState()
        {
            // Boot.Server is handed this list to fill with the server's lines, so every read of it
            // below takes its lock.
            var served = new List<string>();
            List<string> output = Run(Path.Combine(Runs, "ai.packets"), served);

            StateTests.InOrder(output, "Lua: pup joins the battle pets, its AI starts: true", "Lua: skill 1001 learnt", "Lua: tree of row 1 started",
                "Lua: tree no_such_tree set: false", "Lua: UI message: open UIMain",
                "Lua: tree of row 2 started", "Lua: auto-battle on", "Lua: elder's server AI states: 8",
                "Lua: hero walks from (3, 0, 4.5) to (14, 0, 4.5)", "Lua: hero stops at (6.2, 0, 4.5)", "Lua: skill request 1001",
                "Lua: auto-battle off", "Lua: elder's server AI states: 0", "Lua: the battle pets follow their owner",
                "Lua: attack button down", "Lua: skill request 1001", "Lua: attack button up");
            // The tree must cast exactly once before it turns the auto-battle off.
            int off = output.IndexOf("Lua: auto-battle off");
            Assert.Single(output.Take(off), l => l == "Lua: skill request 1001");
            // The next cast after that must come from the held attack button. FindIndex gives -1
            // when no request follows, which also fails this check.
            Assert.True(output.FindIndex(off, l => l == "Lua: skill request 1001") > output.IndexOf("Lua: attack button down"));
            // Only the pup's start is fixed; where it walks to depends on where its owner stands.
            Assert.Contains(output, l => l.StartsWith("Lua: pup walks from (1, 0, 3.5) to "));
            // The missing tree logs this error, yet the run goes on to row 2.
            Assert.Contains("[Error] unable to find behavior tree no_such_tree", output);
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
            // The server's sends and the client's packets must keep this order.
            lock (served) StateTests.InOrder(served, "sent 26 92 (21 bytes)", "client sent 1 1 (22 bytes)", "client sent 34 1 (4 bytes)",
                "sent 26 93 (9 bytes)", "client sent 1 4 (30 bytes)");
        }

        // The same run with a drop 8.3 m from the main player (15/2, no owner's hold) and the server's answer to its
        // pickup (15/1, result 0): the auto-battle walks to the drop before the wolf, the collector asks for it within
        // its 5 m, the answer hands it to the player (Lua's CsharpCallOnDropObjectCollect) and removes it; then a
        // money drop of type 2 (no row -2: the default money look, row -255), picked up too; then the wolf.
        // (Whether a drop flies depends on where the answer finds the player, so on the machine's pace.)
        [Fact]
        public void TheAutoBattlePicksUpANearDropBeforeTheWolfAndTheServersAnswerHandsItToThePlayer()
        {
            // The altered script is written under PersistentPath, so runs/ai.packets itself stays
            // as it is.
            string packets = Path.Combine(PersistentPath, "drop.packets");
            // If ai.packets ever loses "# a wolf" or "wait-for 34 1", Replace leaves it unchanged
            // and no drop appears, so the order checks below fail.
            File.WriteAllText(packets, File.ReadAllText(Path.Combine(Runs, "ai.packets"))
                .Replace("# a wolf", "15 2 int64:701 int:1 int:1000 int:900 int:7 int:0 uint:0 int:0 int:1 int:0\n# a wolf")
                .Replace("wait-for 34 1", "wait-for 15 1\n15 1 uchar:0 int64:701\n15 2 int64:902 int:0 int:300 int:600 int:7 int:0 uint:0 int:2 int:5 int:0\n"
                    + "wait-for 15 1\n15 1 uchar:0 int64:902\nwait-for 34 1"));
            var served = new List<string>();
            List<string> output = Run(packets, served);

            StateTests.InOrder(output, "Lua: spawned dropitem (type 22) at (10, 0, 9)", "Lua: auto-battle on", "Lua: hero walks from (3, 0, 4.5) to (10, 0, 9)",
                "Lua: the main player collects item 1 x1", "Lua: dropitem removed", "Lua: spawned dropitem (type 22) at (3, 0, 6)",
                "Lua: the main player collects item 0 x5", "Lua: dropitem removed", "Lua: skill request 1001");
            // Both pickups are sent, asked for and answered before the client's 34 1.
            lock (served) StateTests.InOrder(served, "sent 15 2 (44 bytes)", "client sent 15 1 (8 bytes)", "sent 15 1 (9 bytes)", "sent 15 2 (44 bytes)",
                "client sent 15 1 (8 bytes)", "sent 15 1 (9 bytes)", "client sent 34 1 (4 bytes)");
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
        }

        /// <summary>
        /// This is found from the repository root, not the test's build folder.
        /// </summary>
        static readonly string Runs = Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs");

        // After the install run, the Player with Main.lua and runs/ai.lua against the server playing `packets`, and
        // runs/ai.input, on the shipped map; `served` gets the server's lines.
        List<string> Run(string packets, List<string> served)
        {
            // Main.lua is written after the install run, so the loading run reads the shipped
            // Main.lua with runs/ai.lua appended, whatever the install left.
            Boot.Player(PersistentPath, Boot.InstallRun);
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            // Appending puts runs/ai.lua in the same file, so its code runs after Main.lua's.
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"),
                File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua")) + File.ReadAllText(Path.Combine(Runs, "ai.lua")));
            int port;
            using (var server = Boot.Server(served, out port, packets))
            {
                // The port is the one Boot.Server picked, so the Player connects only to this
                // test's server.
                File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"server.port\": " + port + "\n");
                // The run is capped at 20000 frames, and the whole script with its input must play
                // out within them.
                List<string> output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "20000", "--input", Path.Combine(Runs, "ai.input"),
                    "--scene", "LoadScene=LoadScene", "--scene", "Map_1001=SceneMap.MapResInfo{tag=MapResInfoNode}" }).ToArray());
                // The server is stopped and waited for before returning, so it has finished before
                // the checks read `served`.
                server.Kill();
                server.WaitForExit();
                return output;
            }
        }
    }
}
