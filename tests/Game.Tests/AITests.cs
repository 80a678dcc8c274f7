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
            string runs = Path.Combine(Boot.RepositoryRoot(), "tests", "Game.Tests", "runs");
            Boot.Player(PersistentPath, Boot.InstallRun);
            Directory.CreateDirectory(Path.Combine(PersistentPath, "Lua"));
            File.WriteAllText(Path.Combine(PersistentPath, "Lua", "Main.lua"),
                File.ReadAllText(Path.Combine(Boot.RepositoryRoot(), "Assets", "StreamingAssets", "Lua", "Main.lua")) + File.ReadAllText(Path.Combine(runs, "ai.lua")));
            var served = new List<string>();
            int port;
            List<string> output;
            using (var server = Boot.Server(served, out port, Path.Combine(runs, "ai.packets")))
            {
                File.WriteAllText(Path.Combine(PersistentPath, "AppConfig.json"), "\"server.port\": " + port + "\n");
                output = Boot.Player(PersistentPath, Boot.LoadingRun.Concat(new[] { "--frames", "20000", "--input", Path.Combine(runs, "ai.input"),
                    "--scene", "LoadScene=LoadScene", "--scene", "Map_1001=SceneMap.MapResInfo{tag=MapResInfoNode}" }).ToArray());
                server.Kill();
                server.WaitForExit();
            }

            StateTests.InOrder(output, "Lua: pup joins the battle pets, its AI starts: true", "Lua: skill 1001 learnt", "Lua: tree of row 1 started",
                "Lua: tree no_such_tree set: false", "Lua: UI message: open UIMain",
                "Lua: tree of row 2 started", "Lua: auto-battle on", "Lua: elder's server AI states: 8",
                "Lua: hero walks from (3, 0, 4.5) to (14, 0, 4.5)", "Lua: hero stops at (6.2, 0, 4.5)", "Lua: skill request 1001",
                "Lua: auto-battle off", "Lua: elder's server AI states: 0", "Lua: the battle pets follow their owner",
                "Lua: attack button down", "Lua: skill request 1001", "Lua: attack button up");
            int off = output.IndexOf("Lua: auto-battle off");
            Assert.Single(output.Take(off), l => l == "Lua: skill request 1001");
            Assert.True(output.FindIndex(off, l => l == "Lua: skill request 1001") > output.IndexOf("Lua: attack button down"));
            Assert.Contains(output, l => l.StartsWith("Lua: pup walks from (1, 0, 3.5) to "));
            Assert.Contains("[Error] unable to find behavior tree no_such_tree", output);
            Assert.DoesNotContain(output, l => l.StartsWith("[Exception]"));
            lock (served) StateTests.InOrder(served, "sent 26 92 (21 bytes)", "client sent 1 1 (22 bytes)", "client sent 34 1 (4 bytes)",
                "sent 26 93 (9 bytes)", "client sent 1 4 (30 bytes)");
        }
    }
}
