/*
 * Tests for ActionManager running action trees. Each test builds a one-node tree as a byte stream,
 * reads it into an ActionDataSource and adds it to the shared ActionGroupPool under a name, then
 * puts a manager on a new GameObject. SetCurrentAction and ActionSystemConfig.SetupCommon find a
 * tree by that name, so Source has to run before either is called. The manager is then enabled,
 * paused or stopped, frames are driven through Engine.Run and Engine.Step, and CurrentActionStatus
 * is checked after each phase. SetSharedVariable lets a test end an UntilTrue tree from outside.
 */
using System.Collections.Generic;
using System.IO;
using ActionSystem;
using ConfigData;
using UnityCommon;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class ActionSystemTests : EngineTest
    {
        // An action file as the exporter writes it: the tree's default shared values, then one action node.
        static ActionDataSource Source(string name, Dictionary<int, float> defaults, ActionType type, bool[] bools, float[] floats, int[] shared)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            // The count is written as one byte, so a cast of 256 defaults would give 0. Each
            // default is an int id followed by its value in ActionData's own encoding.
            bw.Write((byte)defaults.Count);
            foreach (var d in defaults)
            {
                bw.Write(d.Key);
                ActionData.WriteValue(bw, d.Value);
            }
            bw.Write((ushort)type);
            // One byte counts bools and floats together. Each value is preceded by a one-byte type
            // tag, and all bools are written before all floats.
            bw.Write((byte)(bools.Length + floats.Length));
            foreach (bool b in bools)
            {
                bw.Write((byte)ActionDefine.TypeIndex.eTypeBool);
                bw.Write(b);
            }
            foreach (float f in floats)
            {
                bw.Write((byte)ActionDefine.TypeIndex.eTypeFloat);
                bw.Write(f);
            }
            // The ids of the shared variables the node uses, again with a one-byte count.
            bw.Write((byte)shared.Length);
            foreach (int s in shared)
            {
                bw.Write(s);
            }
            // The rest of the record is written as fixed values: two zero bytes, a zero long and
            // the string "asset", which BinaryWriter prefixes with its length.
            bw.Write((byte)0);
            bw.Write((byte)0);
            bw.Write(0L);
            bw.Write("asset");
            // Rewind to the start, or Read would begin at the end of the stream and find nothing
            // to read.
            ms.Position = 0;

            var source = new ActionDataSource(null);
            source.Read(new BinaryReader(ms));
            // The name is set after Read, so it replaces any name Read gave the source; the tests
            // pass this name to SetCurrentAction or SetupCommon.
            source.name = name;
            // The pool is a process-wide singleton, so the tree stays registered after this method
            // returns.
            Singleton<ActionGroupPool>.Instance().AddActionDataSource(source);
            return source;
        }

        static ActionManager Manager()
        {
            // Each call makes a new GameObject, so no two managers share a creature.
            return new GameObject("creature").AddComponent<ActionManager>();
        }

        /// <summary>
        /// The shared variable that the UntilTrue tests set to end their tree.
        /// </summary>
        const int Finish = (int)eSharedVariableType.eSV_ChannelFinish;

        [Fact]
        public void CommonBehaviourPlaysAWaitTreeUntilItsTimeIsUp()
        {
            // The tree's default for F_Float1 is 0.5, and the node lists that id as a shared
            // variable. The test expects Running after 10 frames and Success after 40 in all, so
            // the half second falls between them at Engine's frame time.
            int waitTime = (int)ActionSharedVariables.F_Float1;
            Source("wait", new Dictionary<int, float> { { waitTime, 0.5f } }, ActionType.Wait, new[] { false }, new[] { 0f, 1f }, new[] { waitTime });
            var manager = Manager();

            Assert.True(ActionSystemConfig.SetupCommon(manager, new common_behavior_config { behavior = "wait" }));
            manager.EnableAction();
            Engine.Run(10);
            Assert.Equal(ActionStatus.Running, manager.CurrentActionStatus);
            Engine.Run(30);
            Assert.Equal(ActionStatus.Success, manager.CurrentActionStatus);
        }

        [Fact]
        public void SharedVariableSetByACommandEndsAnUntilTrueTree()
        {
            Source("until", new Dictionary<int, float>(), ActionType.UntilTrue, new[] { true }, new float[0], new[] { Finish });
            var manager = Manager();
            Assert.True(manager.SetCurrentAction("until"));
            manager.EnableAction();
            Engine.Run(3);
            Assert.Equal(ActionStatus.Running, manager.CurrentActionStatus);

            // Setting Finish from outside is enough for a single Engine.Step to end the tree.
            manager.SetSharedVariable(Finish, true);
            Engine.Step();
            Assert.Equal(ActionStatus.Success, manager.CurrentActionStatus);
            // The runner's Finish is expected to read false again once the tree has ended, even
            // though the test set it to true.
            Assert.False(manager.CurrentActionRunner.GetSharedVariable<bool>(Finish));
        }

        [Fact]
        public void PauseHoldsTheTreeStopEndsItAndEnableStartsItAgain()
        {
            Source("until", new Dictionary<int, float>(), ActionType.UntilTrue, new[] { false }, new float[0], new[] { Finish });
            var manager = Manager();
            manager.SetCurrentAction("until");
            manager.EnableAction();
            // DisableAction(true) pauses the tree: Finish is set while paused, yet three frames
            // later the tree is still Running. After EnableAction, one step is enough to end it.
            manager.DisableAction(true);
            manager.SetSharedVariable(Finish, true);
            Engine.Run(3);
            Assert.Equal(ActionStatus.Running, manager.CurrentActionStatus);
            manager.EnableAction();
            Engine.Step();
            Assert.Equal(ActionStatus.Success, manager.CurrentActionStatus);

            manager.SetSharedVariable(Finish, false);
            manager.EnableAction();
            // DisableAction(false) stops the tree, so the status is Inactive at once without a
            // step. The next EnableAction makes it Running again, also without a frame.
            manager.DisableAction(false);
            Assert.Equal(ActionStatus.Inactive, manager.CurrentActionStatus);
            manager.EnableAction();
            Assert.Equal(ActionStatus.Running, manager.CurrentActionStatus);
        }

        [Fact]
        public void UnknownTreeOrBehaviourIsRefused()
        {
            var manager = Manager();
            // Both entry points return false for an unknown name. Enabling a manager that has no
            // tree leaves its status Inactive and does not throw.
            Assert.False(manager.SetCurrentAction("no such tree"));
            Assert.False(ActionSystemConfig.SetupCommon(manager, new common_behavior_config { behavior = "no such tree" }));
            manager.EnableAction();
            Assert.Equal(ActionStatus.Inactive, manager.CurrentActionStatus);
        }
    }
}
