using System.Collections.Generic;
using Framework;
using GameLogic;
using UnityEngine;
using VELNOZO;
using Xunit;

namespace Game.Tests
{
    public class LoadingTests : EngineTest
    {
        // From GameDLLLoader to the end of LoadingScript on the Player's Loading scene and the shipped
        // data: the manager and UI prefabs of the preload list come in (the UI ones under the start scene's
        // GUI root) and every control starts up.
        [Fact]
        public void TheLoadingBringsInTheManagersAndEndsWithNoError()
        {
            var problems = new List<string>();
            var log = new List<string>();
            // Every line is kept for the failure message, while only errors and exceptions, with
            // their stacks, count as problems.
            Application.LogCallback onLog = (condition, stack, type) =>
            {
                log.Add(condition);
                if (type == LogType.Error || type == LogType.Exception)
                    problems.Add(condition + stack);
            };
            Application.logMessageReceived += onLog;
            try
            {
                // Three hundred frames are enough for GameDLLLoader through LoadingScript to
                // finish.
                Boot.Run(300);

                Assert.True(problems.Count == 0, string.Join("\n", problems));
                Assert.True(log.Contains("LuaApplication.onAppStart"), string.Join("\n", log));
                Assert.Contains("Lua: loading finished", log);
                Assert.NotNull(EntityManager.Instance);
                Assert.NotNull(EntityManager.Instance.mClientEntityMgr);
                Assert.NotNull(DropObjectInterface.Instance);
                Assert.NotNull(EntityStaticPrefabs.Instance);

                // the start scene's GUI root, kept across scenes, holds the UI prefabs of the preload list; the story system finds its containers and cameras
                Transform root = GameObject.Find("GUI_ROOT").transform;
                // VELNOZOManager sits on the root itself, while the HUD and tip canvases are its
                // children.
                Assert.Same(root, VELNOZOManager.Instance.transform);
                Assert.Same(root, HUDCanvas.Instance.transform.parent);
                Assert.Same(root, CSGUIHUDTextCanvas.Instance.transform.parent);
                Assert.Same(root, SystemMsgTip.Instacne.transform.parent);
                // Slot 3 of UICanvas has to be the root's WindowUIContain child.
                Assert.Same(root.Find("WindowUIContain"), VELNOZOManager.Instance.UICanvas[3]);
                Assert.NotNull(ActorSystem.UIActorScene.Instance);
                Assert.NotNull(StorySystem.Instance);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                // Boot.Clear runs in the finally block so a failed assert still leaves the next
                // test without these objects.
                Boot.Clear();
            }
        }
    }
}
