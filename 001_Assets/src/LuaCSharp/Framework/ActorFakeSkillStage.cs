/*
 * Replays scripted skill inputs on actors by feeding queued Playback records into their behavior
 * trees. ScheduleInput disables every behavior and can set each one up with a behavior index. It
 * then resets each actor's position and parses each entry with ParseInput. Each record goes into
 * the queue its queue field names, and that queue's behavior gets #QID and #COUNT before it is
 * enabled. Each ProcessQueue call dequeues one record and writes its fields into that queue's
 * behavior variables, or disables the behavior once the queue is empty. ScheduleInput must run
 * first because it creates mPlaybackQueue.
 */
#pragma warning disable ("CS0618")

using System;
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using Framework;
using GameLogic;
using UnityCommon;
using UnityEngine;
using UnityEngine.Events;

namespace Framework
{
    public class ActorFakeSkillStage : Framework.MovieStage
    {
        /// <summary>
        /// Scales a skill's behaviorTime to seconds, e.g. 800 * 0.001 = 0.8.
        /// </summary>
        const float TOSEC = 0.001f;

        /// <summary>
        /// _input_count keeps the raw entry length, so ProcessQueue knows which later fields were
        /// filled.
        /// </summary>
        public class Playback
        {
            public int queue;
            public string self;
            public string target;
            public int dir;
            public int branch0;
            public int actionID;
            public float actionTime;
            public int branch1;
            public int damage_type;
            public int damage;
            public Vector3 move_pos;
            public int _input_count;
            public bool _is_move;
        }

        #region Coroutines and utilities
        /// <summary>
        /// The loop never exits, so action repeats every delay seconds until the coroutine is
        /// stopped.
        /// </summary>
        System.Collections.IEnumerator DoCallback(float delay, UnityAction action)
        {
            while (true)
            {
                yield return new WaitForSeconds(delay);
                action();
            }
        }
        #endregion

        #region Methods
        [InspectAttribute]
        public void Test()
        {
            this.CreateModel(0, "a", -90, 1001, 0, 0, null);
            this.CreateModel(1, "b", 90, 1001, 0, 0, null);
        }

        [InspectAttribute]
        public void TestSkills()
        {
            // Both entries have five elements, so each queue only sets direction and branch0 and
            // gets #BRANCH1 of -1.
            object[] args = new object[]{
                new object[]{ 0, "a", "b", 90, 1 },
                new object[]{ 1, "b", "a", 270, 2 },
            };
            this.ScheduleInput(args, 2, -1);
        }

        /// <summary>
        /// Entry layout is queue, self, target, dir, branch0, actionID, actionTime, branch1,
        /// damage_type, damage, then a move position. Parsing stops at lengths 5, 7, 8 and 10.
        /// </summary>
        internal static Playback ParseInput(object[] sub)
        {
            Playback pb = new Playback();
            pb._input_count = sub.Length;

            pb.queue = Convert.ToInt32(sub[0]);
            pb.self = sub[1] as string;
            pb.target = sub[2] as string;
            pb.dir = Convert.ToInt32(sub[3]);
            pb.branch0 = Convert.ToInt32(sub[4]);
            if (sub.Length == 5)
                return pb;

            pb.actionID = Convert.ToInt32(sub[5]);
            pb.actionTime = Convert.ToSingle(sub[6]);
            if (sub.Length == 7)
                return pb;

            pb.branch1 = Convert.ToInt32(sub[7]);
            if (sub.Length == 8)
                return pb;

            pb.damage_type = Convert.ToInt32(sub[8]);
            pb.damage = Convert.ToInt32(sub[9]);

            pb._is_move = false;

            if (sub.Length == 10)
                return pb;

            // Any entry longer than ten counts as a move, and sub[10] must be an object array of
            // at least three numbers.
            pb._is_move = true;
            object[] objMovePos = sub[10] as object[];
            float x = Convert.ToSingle(objMovePos[0]);
            float y = Convert.ToSingle(objMovePos[1]);
            float z = Convert.ToSingle(objMovePos[2]);
            pb.move_pos = new Vector3(x, y, z);

            return pb;
        }

        Queue<Playback>[] mPlaybackQueue;
        public void ScheduleInput(object[] args, int queueCount, int behavior_index)
        {
            for (int i = 0; i < Behaviors.Count; i++)
                DisableBehavior(i, false);

            if (behavior_index >= 0)
            {
                for (int i = 0; i < Behaviors.Count; i++)
                    SetupBehavior(i, behavior_index);
            }

            // queueCount must not exceed the Actors and ActorDefaultPosition counts. Every entry's
            // queue value must be below queueCount, or the enqueue indexes past the array.
            mPlaybackQueue = new Queue<Playback>[queueCount];
            for (int i = 0; i < queueCount; i++)
            {
                mPlaybackQueue[i] = new Queue<Playback>();
                Actors[i].transform.position = ActorDefaultPosition[i];
            }

            for (int i = 0; i < args.Length; i++)
            {
                object[] action = args[i] as object[];
                Playback pb = ParseInput(action);
                mPlaybackQueue[pb.queue].Enqueue(pb);
            }

            for (int i = 0; i < queueCount; i++)
            {
                // #COUNT tells the behavior how many records this queue holds before it starts
                // consuming them.
                SetBehaviorValueInt(i, "#QID", i);
                SetBehaviorValue(i, "#COUNT", mPlaybackQueue[i].Count);
                EnableBehavior(i);
            }
        }

        public void ProcessQueue(int index)
        {
            Queue<Playback> queue = mPlaybackQueue[index];
            BehaviorTreeProxy hProxy = Behaviors[index];

            // Returning here keeps Dequeue from throwing on an empty queue, and it also ends that
            // behavior's playback.
            if (queue.Count == 0)
            {
                hProxy.DisableBehavior(false);
                return;
            }

            Playback pb = queue.Dequeue();
            if (!string.IsNullOrEmpty(pb.self))
            {
                // Find looks up the actor by name under ActorPlane. If no match is found, tModel
                // is null and reading gameObject throws.
                Transform tModel = ActorPlane.Find(pb.self);
                hProxy.SetBehaviorValueGameObject("#SELF", tModel.gameObject);
            }
            if (!string.IsNullOrEmpty(pb.target))
            {
                Transform tModel = ActorPlane.Find(pb.target);
                hProxy.SetBehaviorValueGameObject("#TARGET", tModel.gameObject);
            }
            hProxy.SetBehaviorValueInt("#DIR", pb.dir);
            hProxy.SetBehaviorValueInt("#BRANCH0", pb.branch0);
            // A five-element record leaves #ACTIONID and later variables as they were and marks
            // #BRANCH1 as -1.
            if (pb._input_count == 5)
            {
                hProxy.SetBehaviorValueInt("#BRANCH1", -1);
                return;
            }

            // With branch0 of 0, a negative actionTime falls back to the skill config. For
            // example, actionTime -1 with behaviorTime 800 gives 0.8 seconds. Other branches pass
            // actionTime through unchanged.
            if (pb.branch0 == 0)
            {
                ConfigData.skillconfig data = GameState.SkillModel.Instance().GetSkill(pb.actionID, true);
                float time = 0;
                if (pb.actionTime >= 0)
                    time = pb.actionTime;
                else
                    time = data.behaviorTime * TOSEC;

                hProxy.SetBehaviorValueInt("#ACTIONID", pb.actionID);
                hProxy.SetBehaviorValueFloat("#ACTION_TIME", time);
            }
            else
            {
                hProxy.SetBehaviorValueInt("#ACTIONID", pb.actionID);
                var runtime = pb.actionTime;
                hProxy.SetBehaviorValueFloat("#ACTION_TIME", runtime);
            }

            // Seven-element records stop after the action, with -1 meaning no second branch.
            if (pb._input_count == 7)
            {
                hProxy.SetBehaviorValueInt("#BRANCH1", -1);
                return;
            }
            hProxy.SetBehaviorValueInt("#BRANCH1", pb.branch1);
            if (pb._input_count == 8)
                return;

            hProxy.SetBehaviorValueInt("#DMGTYPE", pb.damage_type);
            hProxy.SetBehaviorValueInt("#DMG", pb.damage);

            // Ten-element records carry damage but no move, so #ISMOVE is written false. Longer
            // records set it true and also write #MOVETO.
            if (pb._input_count == 10)
            {
                hProxy.SetBehaviorValueBool("#ISMOVE", false);
                return;
            }
            hProxy.SetBehaviorValueBool("#ISMOVE", pb._is_move);

            if (pb._is_move)
                hProxy.SetBehaviorValueVector3("#MOVETO", pb.move_pos);
        }
        #endregion
    }
}
