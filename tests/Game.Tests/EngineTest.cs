using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Base of every test: a clean engine and an empty persistent folder of its own (the engine is global state).
    public abstract class EngineTest : IDisposable
    {
        protected readonly string PersistentPath;

        protected EngineTest()
        {
            // Each test gets a new folder, so no test sees another's files. Dispose deletes it
            // with its contents after the engine reset.
            PersistentPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(PersistentPath);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_PATH", PersistentPath);
            Engine.Reset();
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            Directory.Delete(PersistentPath, true);
        }
    }
}
