using System.Collections.Generic;
using Framework;
using GameEffects;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The rules that skills rest on: the targets recorded for a skill action, the flight paths of missiles.
    public class SkillTests : EngineTest
    {
        [Fact]
        public void SceneHistoryKeepsTheLastReportedTargetsOfEachCastersActionUntilTheMapIsLeft()
        {
            SceneHistory history = SceneHistory.Instance;
            var targets = new List<long> { 7, 8 };
            history.RecordSkillUse(1, 100, 1001, targets);
            targets.Clear();
            Assert.Equal(new long[] { 7, 8 }, history.GetSkillUseHistoryTargets(1, 100, 1001));
            Assert.Null(history.GetSkillUseHistoryTargets(1, 100, 1002));
            Assert.Null(history.GetSkillUseHistoryTargets(2, 100, 1001));

            history.RecordSkillUse(1, 100, 1001, new List<long> { 9 });
            Assert.Equal(new long[] { 9 }, history.GetSkillUseHistoryTargets(1, 100, 1001));

            history.CleanupHistory();
            Assert.Null(history.GetSkillUseHistoryTargets(1, 100, 1001));
        }

        class ThreePoints : EffectMove3PointsPath
        {
            public Vector3[] Path()
            {
                return BuildPath();
            }
        }

        [Fact]
        public void ThreePointPathGoesThroughItsRaisedMiddleAndAGroupFansOutAroundIt()
        {
            ThreePoints move = new GameObject("missile").AddComponent<ThreePoints>();
            // 3-point path, the middle 2 m up from halfway
            var args = new List<int> { (int)EffectMoveType.eEffectMove3PointsPath, 0, 0, 0, 0, 0, 0, 0, 200, 0 };
            move.SetParams(args);
            move.SetPositions(Vector3.zero, new Vector3(0f, 0f, 10f));
            Vector3[] alone = move.Path();
            Assert.Equal(3, alone.Length);
            Assert.Equal(new Vector3(0f, 2f, 5f), alone[1]);
            Assert.Equal(new Vector3(0f, 0f, 10f), alone[2]);

            var middles = new List<Vector3>();
            for (int i = 0; i < 3; ++i)
            {
                move.SetParams(args);
                move.AcceptGroup(i, 3);
                middles.Add(move.Path()[1]);
            }
            Assert.Equal(alone[1], middles[1]);
            Assert.Equal(2f, Mathf.Abs(middles[0].x), 3);
            Assert.Equal(-middles[0].x, middles[2].x, 3);
            Assert.Equal(middles[0].y, middles[2].y, 3);
            Assert.Equal(5f, middles[0].z, 3);

            // the component is reused for the next missile: without a group it flies the configured path again
            move.SetParams(args);
            Assert.Equal(alone[1], move.Path()[1]);
        }
    }
}
