using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Game.Tests
{
    // The game started as a user starts it (README "Start"): the Player, in a process of its own, so that
    // each start begins with the game's statics afresh as a new start of the game does (in one test
    // process, NetworkManager registers its socket handlers once, and the Looper's end clears them).
    // The stand-in server too runs as its own process; both are built beside the tests.
    public static class Boot
    {
        // The install run, then the loading run with the scene objects that carry the states on.
        public static readonly string[] InstallRun = { "--scene", "FirstInstall=FirstInstallScript", "--frames", "60" };
        public static readonly string[] LoadingRun =
        {
            "--scene", "Loading=GameDLLBridge.GameDLLLoader,VELNOZO.VELNOZOMaskManager",
            "--scene", "Loading=PoolSystem.ContainerObjectPoolManager",
            "--scene", "Loading=GameLogic.LevelLoadingManager,ApplicationStateController",
            "--object", "Loading=SoundRoot",
        };

        static readonly string Root = RepositoryRoot();

        // Runs the Player with the writable folder `persistent`; returns the lines it printed.
        public static List<string> Player(string persistent, params string[] args)
        {
            ProcessStartInfo info = Dotnet("Player.dll", args);
            info.Environment["UNITY_PERSISTENT_PATH"] = persistent;
            info.Environment["UNITY_DATA_PATH"] = Path.Combine(Root, "Assets");
            info.RedirectStandardError = true;
            using (Process player = Process.Start(info))
            {
                var lines = new List<string>();
                var errors = System.Threading.Tasks.Task.Run(() => player.StandardError.ReadToEnd());
                string line;
                while ((line = player.StandardOutput.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                player.WaitForExit();
                lines.AddRange(errors.Result.Split('\n').Where(l => l.Length > 0));
                return lines;
            }
        }

        // Starts the stand-in server on a free port; `served` gets each line it prints.
        public static Process Server(List<string> served, out int port)
        {
            Process server = Process.Start(Dotnet("GameServer.dll", "0"));
            string first = server.StandardOutput.ReadLine();
            port = int.Parse(first.Substring(first.LastIndexOf(':') + 1));
            new Thread(() =>
            {
                string line;
                while ((line = server.StandardOutput.ReadLine()) != null)
                {
                    lock (served) served.Add(line);
                }
            }) { IsBackground = true }.Start();
            return server;
        }

        // Waits until `done`, for at most ten seconds.
        public static bool WaitUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(10);
            }
            return done();
        }

        static ProcessStartInfo Dotnet(string program, params string[] args)
        {
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, program));
            foreach (string arg in args)
            {
                info.ArgumentList.Add(arg);
            }
            return info;
        }

        static string RepositoryRoot()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            return root;
        }
    }
}
