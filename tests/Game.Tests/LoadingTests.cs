using System.Collections.Generic;
using Framework;
using GameLogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoadingTests : EngineTest
    {
        // From GameDLLLoader to the end of LoadingScript on the Player's Loading scene and the shipped
        // data: the manager prefabs of the preload list come in and every control starts up.
        [Fact]
        public void TheLoadingBringsInTheManagersAndEndsWithNoError()
        {
            var problems = new List<string>();
            var log = new List<string>();
            Application.LogCallback onLog = (condition, stack, type) =>
            {
                log.Add(condition);
                if (type == LogType.Error || type == LogType.Exception)
                    problems.Add(condition + stack);
            };
            Application.logMessageReceived += onLog;
            try
            {
                Boot.Run(300);

                Assert.True(problems.Count == 0, string.Join("\n", problems));
                Assert.True(log.Contains("LuaApplication.onAppStart"), string.Join("\n", log));
                Assert.Contains("Lua: loading finished", log);
                Assert.NotNull(EntityManager.Instance);
                Assert.NotNull(EntityManager.Instance.mClientEntityMgr);
                Assert.NotNull(DropObjectInterface.Instance);
                Assert.NotNull(EntityStaticPrefabs.Instance);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                Boot.Clear();
            }
        }
    }
}
