/*
 * Each test writes a tree's text and a one-line bundle listing into the persistent folder, loads
 * the ExternalBehaviorTree from that bundle and attaches it to a new BehaviorTree. It sets named
 * bool variables, advances frames and checks ExecutionStatus. Two capture lists watch the effects:
 * ShowMessageBox events, which SendGameMessage tasks raise, and Error log lines, which report bad
 * tree text. The constructor subscribes both handlers and Dispose removes them before the base
 * disposal, so no later test receives them. The last test boots the game's loading instead and
 * must re-add its message listener after that boot.
 */
using System.Collections.Generic;
using System.IO;
using GameState;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameCore;
using GameLogic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    // Behavior trees read from their text assets through a bundle: the built-in composites' rules, the
    // project's own composite and wait tasks, and the shipped tree run by the game's proxy.
    public class BehaviorTreeTests : EngineTest
    {
        /// <summary>
        /// Each entry is the full argument array of one ShowMessageBox event; Sent reads the first
        /// element of each.
        /// </summary>
        readonly List<object[]> messages = new List<object[]>();
        /// <summary>
        /// Only Error-level log lines are kept, so the parse-error test can count them exactly.
        /// </summary>
        readonly List<string> errors = new List<string>();
        /// <summary>
        /// Counter for unique asset names, since several tests build more than one tree in a single
        /// test.
        /// </summary>
        int assets;

        public BehaviorTreeTests()
        {
            MsgDispatcher.AddEventListener(GlobalEventType.ShowMessageBox, OnMessage);
            Application.logMessageReceived += OnLog;
        }

        /// <summary>
        /// The dispatcher and the log event outlive this instance, so both handlers are removed
        /// here.
        /// </summary>
        public override void Dispose()
        {
            MsgDispatcher.RemoveEventListener(GlobalEventType.ShowMessageBox, OnMessage);
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        void OnMessage(params object[] args)
        {
            messages.Add(args);
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error)
            {
                errors.Add(condition);
            }
        }

        // The numbers that SendGameMessage tasks sent, in order.
        List<int> Sent()
        {
            return messages.ConvertAll(m => (int)m[0]);
        }

        // A tree asset as a bundle gives it: the listing names the asset and the text file beside it.
        ExternalBehaviorTree Asset(string text)
        {
            // Pre-increment makes the first asset "tree1", then "tree2", and so on.
            string name = "tree" + ++assets;
            File.WriteAllText(Path.Combine(PersistentPath, name + ".txt"), text);
            // The listing line maps the asset path to its text file with " < ".
            File.WriteAllText(Path.Combine(PersistentPath, name + ".ab"), "assets/behavior/" + name + ".asset < " + name + ".txt\n");
            return AssetBundle.LoadFromFile(Path.Combine(PersistentPath, name + ".ab")).LoadAsset<ExternalBehaviorTree>(name);
        }

        /// <summary>
        /// Sets each named variable to true; variables the asset declares but that are not named
        /// keep their declared value (false, or the SharedInt's given number).
        /// </summary>
        static BehaviorTree Run(ExternalBehaviorTree asset, params string[] setVariables)
        {
            var tree = new GameObject("npc").AddComponent<BehaviorTree>();
            tree.ExternalBehavior = asset;
            foreach (string name in setVariables)
            {
                tree.SetVariableValue(name, true);
            }
            return tree;
        }

        /// <summary>
        /// With Go false both trees wait in UntilTrue. Once Go is set, the tree without Pass fails
        /// at IsTrue before SendGameMessage, while the one with Pass sends 1 and succeeds, so
        /// exactly one message is sent.
        /// </summary>
        [Fact]
        public void ASequenceRunsWhileAChildRunsAndFailsAtTheFirstFailingChild()
        {
            var asset = Asset(
                "var Go SharedBool\n" +
                "var Pass SharedBool\n" +
                "Sequence\n" +
                "    UntilTrue BoolValue={Go}\n" +
                "    IsTrue BoolValue={Pass}\n" +
                "    SendGameMessage nParam=1\n");
            var failing = Run(asset);
            var passing = Run(asset, "Pass");
            Engine.Run(3);
            Assert.Equal(TaskStatus.Running, failing.ExecutionStatus);
            Assert.Equal(TaskStatus.Running, passing.ExecutionStatus);

            failing.SetVariableValue("Go", true);
            passing.SetVariableValue("Go", true);
            Engine.Step();
            Assert.Equal(TaskStatus.Failure, failing.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, passing.ExecutionStatus);
            Assert.Equal(new[] { 1 }, Sent());
        }

        /// <summary>
        /// Tree A succeeds at its first child and sends nothing; tree B fails the first child and
        /// runs the inner Sequence, sending 2; with neither set, both children fail and the
        /// Selector fails.
        /// </summary>
        [Fact]
        public void ASelectorSucceedsAtTheFirstSucceedingChildAndFailsWhenAllFail()
        {
            var asset = Asset(
                "var A SharedBool\n" +
                "var B SharedBool\n" +
                "Selector\n" +
                "    IsTrue BoolValue={A}\n" +
                "    Sequence\n" +
                "        IsTrue BoolValue={B}\n" +
                "        SendGameMessage nParam=2\n");
            var first = Run(asset, "A");
            var second = Run(asset, "B");
            var none = Run(asset);
            Engine.Run(3);
            Assert.Equal(TaskStatus.Success, first.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, second.ExecutionStatus);
            Assert.Equal(TaskStatus.Failure, none.ExecutionStatus);
            Assert.Equal(new[] { 2 }, Sent());
        }

        /// <summary>
        /// For the passing tree, setting A lets the first branch send 3 while the second still
        /// waits, so the Parallel keeps running until B is set. For the failing tree, setting B
        /// makes IsTrue(Pass) fail, which fails the Parallel and stops the first branch, so setting
        /// A later sends nothing more.
        /// </summary>
        [Fact]
        public void AParallelRunsItsChildrenTogetherAndStopsThemAtTheFirstFailure()
        {
            var asset = Asset(
                "var A SharedBool\n" +
                "var B SharedBool\n" +
                "var Pass SharedBool\n" +
                "Parallel\n" +
                "    Sequence\n" +
                "        UntilTrue BoolValue={A}\n" +
                "        SendGameMessage nParam=3\n" +
                "    Sequence\n" +
                "        UntilTrue BoolValue={B}\n" +
                "        IsTrue BoolValue={Pass}\n");
            var passing = Run(asset, "Pass");
            var failing = Run(asset);
            Engine.Run(3);
            passing.SetVariableValue("A", true);
            Engine.Step();
            Assert.Equal(new[] { 3 }, Sent());
            Assert.Equal(TaskStatus.Running, passing.ExecutionStatus);
            passing.SetVariableValue("B", true);
            Engine.Step();
            Assert.Equal(TaskStatus.Success, passing.ExecutionStatus);

            failing.SetVariableValue("B", true);
            Engine.Step();
            Assert.Equal(TaskStatus.Failure, failing.ExecutionStatus);
            failing.SetVariableValue("A", true);
            Engine.Run(2);
            Assert.Equal(new[] { 3 }, Sent());
        }

        /// <summary>
        /// After two frames one or two of the three sends have happened, and after seven all three
        /// have with Success, which is one child run per tick. The forever repeater keeps running
        /// while the inverted IsTrue succeeds; once Stop is true the inverter fails and
        /// endOnFailure ends the repeater with Failure.
        /// </summary>
        [Fact]
        public void ARepeaterRunsItsChildOnceATickAndAnInverterTurnsItsStatusOver()
        {
            var thrice = Run(Asset(
                "Repeater count=3\n" +
                "    SendGameMessage nParam=4\n"));
            var untilStopped = Run(Asset(
                "var Stop SharedBool\n" +
                "Repeater repeatForever=true endOnFailure=true\n" +
                "    Inverter\n" +
                "        IsTrue BoolValue={Stop}\n"));
            Engine.Run(2);
            Assert.Equal(TaskStatus.Running, thrice.ExecutionStatus);
            Assert.InRange(Sent().Count, 1, 2);
            Engine.Run(5);
            Assert.Equal(TaskStatus.Success, thrice.ExecutionStatus);
            Assert.Equal(new[] { 4, 4, 4 }, Sent());
            Assert.Equal(TaskStatus.Running, untilStopped.ExecutionStatus);

            untilStopped.SetVariableValue("Stop", true);
            Engine.Step();
            Assert.Equal(TaskStatus.Failure, untilStopped.ExecutionStatus);
        }

        [Fact]
        public void BadLinesAreReportedAndSkippedAndATreeWithNoRootLogsAndNeverEnds()
        {
            var skipped = Run(Asset(
                "Sequence\n" +
                "    NoSuchTask\n" +
                "        WaitEx\n" +
                "    WaitEx waitTime={Missing} noField=1\n" +
                "        SendGameMessage nParam=6\n" +
                "    SendGameMessage nParam=5\n" +
                "Selector\n"));
            Assert.Contains(errors, e => e.Contains("line 2") && e.Contains("NoSuchTask"));
            Assert.Contains(errors, e => e.Contains("line 4") && e.Contains("no variable Missing"));
            Assert.Contains(errors, e => e.Contains("line 4") && e.Contains("no field noField"));
            Assert.Contains(errors, e => e.Contains("line 5") && e.Contains("WaitEx cannot take another child"));
            Assert.Contains(errors, e => e.Contains("line 7") && e.Contains("second root"));
            Assert.Equal(5, errors.Count);

            var rootless = Run(Asset("var Go SharedBool\n"));
            bool ended = false;
            rootless.OnBehaviorEnd += b => ended = true;
            Engine.Run(40);
            Assert.Equal(TaskStatus.Success, skipped.ExecutionStatus);
            Assert.Equal(new[] { 5 }, Sent());
            Assert.Contains(errors, e => e.Contains("contains no root task"));
            Assert.NotEqual(TaskStatus.Success, rootless.ExecutionStatus);
            Assert.False(ended);
        }

        /// <summary>
        /// Index 1 picks the second child, so setting First changes nothing and the tree keeps
        /// running; setting Second finishes it. After success the test expects Second to read false
        /// and Index to read -1.
        /// </summary>
        [Fact]
        public void SwitcherRunsOnlyTheChildItsIndexNames()
        {
            var tree = Run(Asset(
                "var First SharedBool\n" +
                "var Second SharedBool\n" +
                "var Index SharedInt 1\n" +
                "Switcher currentChildIndex={Index}\n" +
                "    UntilTrue BoolValue={First}\n" +
                "    UntilTrue BoolValue={Second}\n"));
            Engine.Run(3);
            tree.SetVariableValue("First", true);
            Engine.Run(2);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);

            tree.SetVariableValue("Second", true);
            Engine.Step();
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(false, tree.GetVariable("Second").GetValue());
            Assert.Equal(-1, tree.GetVariable("Index").GetValue());
        }

        /// <summary>
        /// The 0.1 child finishes well before the 0.5 timeout, so the repeater is still running
        /// after 12 frames and must have rerun the child; it succeeds by 24.
        /// </summary>
        [Fact]
        public void RepeaterUntilTimeoutRunsItsChildAgainUntilItsTimeIsUp()
        {
            var tree = Run(Asset(
                "RepeaterUntilTimeout waitTime=0.5\n" +
                "    WaitEx waitTime=0.1\n"));
            Engine.Run(12);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Engine.Run(12);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        }

        /// <summary>
        /// The behavior is disabled for 15 frames after one step; once re-enabled it still runs
        /// three frames later and succeeds six frames after that, which would not hold if the
        /// paused frames counted.
        /// </summary>
        [Fact]
        public void WaitExTakesOffItsOffsetAndDoesNotCountPausedTime()
        {
            var tree = Run(Asset("WaitEx waitTime=0.5 waitOffSet=300\n"));
            Engine.Step();
            tree.DisableBehavior(true);
            Engine.Run(15);
            tree.EnableBehavior();
            Engine.Run(3);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Engine.Run(6);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        }

        // The loading's ExternalBehaviorTreeManager.Init reads the shipped behavior.ab; GameModeManager's proxy (on
        // the object UpdateScript builds) takes the idle tree from common_behavior_config's row 1, with the row's
        // numbers for its variables, and runs it once enabled; a tree name that is not shipped is reported.
        [Fact]
        public void TheShippedIdleTreeRunsOnTheGameModeTreeOverFramesToItsEnd()
        {
            try
            {
                // Boot.Run clears the game's statics, including MsgDispatcher.Instance.OnDestroy,
                // so the listener added by the constructor is added again afterwards.
                Boot.Run(300);
                MsgDispatcher.AddEventListener(GlobalEventType.ShowMessageBox, OnMessage);
                BehaviorTreeProxy proxy = GameModeManager.Instance.SetupBehavior(1);
                Engine.Run(30);
                // SetupBehavior alone leaves the tree inactive for 30 frames; it only runs after
                // EnableBehavior.
                Assert.Equal(TaskStatus.Inactive, proxy.GetBehaviorState());

                GameModeManager.Instance.EnableBehavior();
                Engine.Run(12);
                Assert.Equal(TaskStatus.Running, proxy.GetBehaviorState());
                Assert.Empty(messages);
                Engine.Run(6);
                Assert.Equal(TaskStatus.Success, proxy.GetBehaviorState());
                // Exactly one message is sent when the tree ends, and its third argument names
                // "UIMain".
                object[] sent = Assert.Single(messages);
                Assert.Equal("UIMain", sent[2]);

                Assert.False(proxy.SetCurrentBehavior("nowhere"));
                Assert.Contains(errors, e => e.Contains("unable to find behavior tree nowhere"));
            }
            finally
            {
                // Resets the engine and the statics Boot.Run set, even when an assertion above
                // fails.
                Boot.Clear();
            }
        }
    }
}
