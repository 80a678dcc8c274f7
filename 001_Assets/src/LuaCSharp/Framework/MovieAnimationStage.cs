/*
 * Replays a scripted two-sided battle on a movie stage. ScheduleInput parses rows of objects into
 * Playback records and alternates them by row index into queue A (self) and queue B (enemy). Any
 * eAnimation row with event 1080 is held aside as the death playback. RunBattleAnimation starts
 * one action per side, and Update then counts down each side's timer, set from the skill's
 * behavior time, before taking that side's next entry. When both sides run dry, the death playback
 * runs once and completion callbacks fire. JumpMovie skips the rest, merging each side's leftover
 * damage into one notification. Bound Lua functions are disposed on destroy.
 */
#pragma warning disable ("CS0618")

using System;
using System.Collections;
using System.Collections.Generic;

using ActionSystem;
using AdvancedInspector;
using Framework;
using GameLogic;
using Helpers;
using UnityCommon;
using UnityEngine;
using UnityEngine.Events;

using LuaInterface;

namespace Framework
{
    public class MovieAnimationStage : MovieStage
    {
        /// <summary>
        /// Chooses the branch in PlayAction and RunPreDefineAction: skill, animator state, or
        /// floating damage text.
        /// </summary>
        public enum ePlaybackAction
        {
            eAnimation = 0,
            eSkill = 1,
            eDamage = 2,
        }

        /// <summary>
        /// Authored in the inspector. It refers to actors by GameObject rather than by name, and
        /// Awake indexes it by id.
        /// </summary>
        [Serializable]
        public class PreDefineEvent
        {
            public string id;
            public GameObject self;
            public GameObject target;
            public ePlaybackAction action;
            public Int32 eventID;
            public float event_param0;
            public float event_param1;
            public float event_param2;
        }

        /// <summary>
        /// One parsed input row. self and target are child names looked up under ActorPlane.
        /// </summary>
        public class Playback
        {
            public string self;
            public string target;
            public ePlaybackAction action;
            public Int32 eventID;
            public float event_param0;
            public float event_param1;
            public float event_param2;
            /// <summary>
            /// Eighth input element. For skills it is passed to UseSkill as an object array.
            /// BindOnPlayback reads its elements 0 and 1, and JumpMovie treats element 1 as damage.
            /// </summary>
            public object event_complex;
            public Vector3 move_pos;
            public int _input_count;
            public bool _is_move;
        }

        public class DamagePlayback
        {
            public int type;
            public int value;
        }

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("动画播放")]
        public float rate = 2;
        /// <summary>
        /// Converts milliseconds to seconds, so a behaviorTime of 1500 gives 1.5.
        /// </summary>
        const float TOSEC = 0.001f;

        public bool IsRealWorld;

        /// <summary>
        /// A negative value means the side is idle; LoopPlayAction only counts down while the value
        /// is zero or above.
        /// </summary>
        public float selfNextActionTime = -1;
        public float enemyNextActionTime = -1;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("动画")]
        [AdvancedInspector.Descriptor(Name = "预定义事件")]
        [NoToLua]
        public List<PreDefineEvent> PreDefineEventList = new List<PreDefineEvent>();
        /// <summary>
        /// Filled in Awake with Dictionary.Add, so two events sharing an id throw there.
        /// </summary>
        protected Dictionary<string, PreDefineEvent> PreDefineEventDict = new Dictionary<string, PreDefineEvent>();

        /// <summary>
        /// Queue A holds the self side's actions and queue B the enemy side's.
        /// </summary>
        Queue<Playback> mQueueA = new Queue<Playback>();
        Queue<Playback> mQueueB = new Queue<Playback>();

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("动画播放")]
        public float delay;

        [NoToLua]
        public delegate void PlaybackDelegate(Playback pbData);
        [NoToLua]
        public delegate void VoidDelegate();
        [NoToLua]
        public PlaybackDelegate delegatePlayback;
        [NoToLua]
        public VoidDelegate delegateBattleComplete;

        private bool selfIsCompleteAction = false;
        private bool enemyIsCompleteAction = false;
        /// <summary>
        /// Set once the battle is complete, which stops LoopPlayAction.
        /// </summary>
        private bool isAccount = false;
        /// <summary>
        /// Only the last event-1080 animation row of a schedule is kept.
        /// </summary>
        private Playback dead_playback;
        /// <summary>
        /// Above zero, the death playback is triggered when the enemy queue ends; otherwise when
        /// the self queue ends.
        /// </summary>
        int win;

        /// <summary>
        /// Kept so that OnDestroy can dispose every bound Lua function.
        /// </summary>
        private List<LuaFunction> m_lua_func_list = new List<LuaFunction>();

        #region MonoBehaviours

        #endregion

        #region Coroutines and utilities
        #endregion

        #region Methods
        /// <summary>
        /// Inspector test that creates two models with the same id, facing opposite ways.
        /// </summary>
        [AdvancedInspector.Inspect]
        internal void StartTest()
        {
            Init();
            this.CreateModel(0, null, -90, 1001, 0, 0, null);
            this.CreateModel(1, null, 90, 1001, 0, 0, null);
        }

        [AdvancedInspector.Inspect]
        internal void DoTest()
        {
            // Two skill rows (action 1). Row 0 goes to queue A and row 1 to queue B. Each has
            // eight elements, so neither moves.
            object[] str = new object[]{
                new object[]{ "a", "b", 1, 12061, 0.0, 0.0, 0.0, new int[]{0, 1000 } },
                new object[]{ "b", "a", 1, 12031, 0.0, 0.0, 0.0, new int[]{0, 1000 } },
            };
            this.ScheduleInput(str, 2, -1);
            PlayAnimation("FakeBattle");
        }

        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < PreDefineEventList.Count; i++)
            {
                PreDefineEvent pde = PreDefineEventList[i];
                PreDefineEventDict.Add(pde.id, pde);
            }
        }
        /// <summary>
        /// Row layout: self, target, action, eventID and three float params, then an optional
        /// complex value and an optional three-number move position. A row shorter than seven
        /// elements throws. With nine elements, _is_move is set and move_pos is read from the array
        /// at index 8.
        /// </summary>
        internal static Playback ParseInput(object[] sub)
        {
            Playback pb = new Playback();

            pb._input_count = sub.Length;
            pb.self = sub[0] as string;
            pb.target = sub[1] as string;
            pb.action = (ePlaybackAction)Convert.ToInt32(sub[2]);
            pb.eventID = Convert.ToInt32(sub[3]);
            pb.event_param0 = Convert.ToSingle(sub[4]);
            pb.event_param1 = Convert.ToSingle(sub[5]);
            pb.event_param2 = Convert.ToSingle(sub[6]);

            pb._is_move = false;

            if (sub.Length == 7)
                return pb;

            pb.event_complex = sub[7];

            if (sub.Length == 8)
                return pb;

            pb._is_move = true;
            object[] objMovePos = sub[8] as object[];
            float x = Convert.ToSingle(objMovePos[0]);
            float y = Convert.ToSingle(objMovePos[1]);
            float z = Convert.ToSingle(objMovePos[2]);
            pb.move_pos = new Vector3(x, y, z);

            return pb;
        }

        /// <summary>
        /// Sides are chosen by position in args, not among kept rows. If rows 0, 1 and 2 arrive and
        /// row 1 is the death row, rows 0 and 2 both go to queue A.
        /// </summary>
        public void ScheduleInput(object[] args, int queueCount, int isWin)
        {
            win = isWin;
            for (int i = 0; i < args.Length; i++)
            {
                object[] action = args[i] as object[];
                Playback pb = ParseInput(action);
                if (pb.action == ePlaybackAction.eAnimation && pb.eventID == 1080)
                {
                    dead_playback = pb;
                }
                else
                {
                    if (i % 2 == 0)
                        mQueueA.Enqueue(pb);
                    else
                        mQueueB.Enqueue(pb);
                }
            }

            // Resets completion state and timers for a new run. The queues are not cleared, so
            // entries left from an earlier schedule stay ahead of the new ones.
            isAccount = false;
            selfIsCompleteAction = false;
            enemyIsCompleteAction = false;
            selfNextActionTime = -1;
            enemyNextActionTime = -1;
        }

        public void RunNextPlayback(string name)
        {
        }

        /// <summary>
        /// Unknown ids are logged and ignored.
        /// </summary>
        public void RunPreDefineAction(string id)
        {
            PreDefineEvent pb = null;
            if (!PreDefineEventDict.TryGetValue(id, out pb))
            {
                Debug.LogErrorFormat("RunPreDefineAction unable to find id {0}", id);
                return;
            }

            switch(pb.action)
            {
                case ePlaybackAction.eSkill:
                    MovieActor actor = pb.self.GetComponent<MovieActor>();
                    actor.UseSkill(0, pb.eventID, false, Vector3.zero, pb.target, null);
                    break;
                case ePlaybackAction.eAnimation:
                    Creature animatorCreature = pb.self.GetComponent<Creature>();
                    // Unlike PlayAction, here param1 selects the bool and param0 gives the speed.
                    animatorCreature.RunAnimator(pb.eventID, pb.event_param1 == 0d, pb.event_param0);
                    break;
                case ePlaybackAction.eDamage:
                    Creature damageCreature = pb.self.GetComponent<Creature>();
                    HUDHelpers.SimpleFloatTextEntity(pb.eventID, damageCreature, ((int)pb.event_param0).ToString(), Vector3.zero, CanvasIndex);
                    break;
            }
        }

        /// <summary>
        /// Pushes the flag to the stage and to every current actor.
        /// </summary>
        public void SetIsRealWorld(bool flag)
        {
            IsRealWorld = flag;
            for (int i = 0; i < Actors.Count; i++)
            {
                Actors[i].IsRealWorld = flag;
            }
        }

        #region Delegates
        /// <summary>
        /// Each call adds one more handler. The handler expects event_complex to be an object array
        /// with at least two elements.
        /// </summary>
        public void BindOnPlayback(LuaFunction func)
        {
            m_lua_func_list.Add(func);
            delegatePlayback += (pbData) =>
                {
                    object[] toPlayback = pbData.event_complex as object[];
                    func.Call(pbData.self, pbData.target, toPlayback[0], toPlayback[1]);
                };
        }

        public void BindBattleComplete(LuaFunction func)
        {
            m_lua_func_list.Add(func);
            delegateBattleComplete += () =>
                {
                    func.Call();
                };
        }

        /// <summary>
        /// Reached for skill actions in PlayAction and for the merged playbacks in JumpMovie.
        /// </summary>
        protected void OnPlaybackAction(Playback pb)
        {
            if (delegatePlayback != null)
            {
                delegatePlayback(pb);
            }
        }

        protected void OnBattleComplete()
        {
            // Set before the callbacks run, so the per-frame loop is already stopped when Lua is
            // notified.
            isAccount = true;
            if (delegateBattleComplete != null)
            {
                delegateBattleComplete();
            }
        }
        #endregion
        //开始跑战斗
        public void RunBattleAnimation()
        {
            RunNextTurn();
        }

        /// <summary>
        /// With both queues empty, it completes at once. A side with an empty queue is marked done
        /// but keeps its -1 timer, so completion later comes through the other side's timer.
        /// </summary>
        private void RunNextTurn()
        {
            if (mQueueA.Count == 0 && mQueueB.Count == 0)
            {
                OnBattleComplete();
                return;
            }

            if (mQueueA.Count == 0)
            {
                selfIsCompleteAction = true;
            }

            if (mQueueB.Count == 0)
            {
                enemyIsCompleteAction = true;
            }

            if (mQueueA.Count > 0)
            {
                Playback pb = mQueueA.Dequeue();
                DoPlaybackAction(pb, true);
            }
            if (mQueueB.Count > 0)
            {
                Playback pb = mQueueB.Dequeue();
                DoPlaybackAction(pb, false);
            }
        }

        protected override void Update()
        {
            LoopPlayAction();
        }

        /// <summary>
        /// Actors are found by name under ActorPlane. Skill actions also notify Lua bindings;
        /// animation and damage actions do not.
        /// </summary>
        private void PlayAction(Playback config)
        {
            Transform tSelf = ActorPlane.Find(config.self);

            switch (config.action)
            {
                case ePlaybackAction.eSkill:

                    object[] complex = config.event_complex as object[];
                    MovieActor actor = tSelf.GetComponent<MovieActor>();
                    actor.UseSkill(0, config.eventID, config._is_move, config.move_pos, ActorPlane.Find(config.target).gameObject, complex);
                    OnPlaybackAction(config);
                    break;
                case ePlaybackAction.eAnimation:
                    Creature Animatorcreature = tSelf.GetComponent<Creature>();
                    // param0 equal to 0 selects the bool and param1 is the speed.
                    Animatorcreature.RunAnimator(config.eventID, config.event_param0 == 0, config.event_param1);
                    break;
                case ePlaybackAction.eDamage:
                    Transform t;
                    // Damage text goes to the target when one is named, otherwise to self, on
                    // canvas index 2.
                    if (!string.IsNullOrEmpty(config.target))
                        t = ActorPlane.Find(config.target);
                    else
                        t = ActorPlane.Find(config.self);
                    Creature creature = t.GetComponent<Creature>();
                    HUDHelpers.SimpleFloatTextEntity(config.eventID, creature, ((int)config.event_param0).ToString(), Vector3.zero, 2);
                    break;
            }
        }

        void OnDestroy()
        {
            foreach (var func in m_lua_func_list)
            {
                func.Dispose();
            }
            m_lua_func_list.Clear();
        }

        /// <summary>
        /// Each side runs its own timer. When it expires, the side either starts its next entry,
        /// which resets the timer, or is marked done, after which the timer stays negative. A skill
        /// whose behaviorTime is 1500 holds its side for 1.5 seconds before the next entry.
        /// </summary>
        protected void LoopPlayAction()
        {
            if (isAccount)
                return;

            if (selfNextActionTime >= 0)
            {
                selfNextActionTime -= Time.deltaTime;
                if (selfNextActionTime <= 0)
                {
                    if (mQueueA.Count > 0)
                    {
                        Playback pbA = mQueueA.Dequeue();
                        DoPlaybackAction(pbA, true);
                    }
                    else
                    {
                        selfIsCompleteAction = true;
                        // PlayDeadBack clears the stored death entry, so it plays at most once
                        // even though CheckComplete calls it again.
                        if (win <= 0)
                        {
                            PlayDeadBack(dead_playback);
                        }

                        CheckComplete();
                    }
                }
            }

            if (enemyNextActionTime >= 0)
            {
                enemyNextActionTime -= Time.deltaTime;
                if (enemyNextActionTime <= 0)
                {
                    if (mQueueB.Count > 0)
                    {
                        Playback pbB = mQueueB.Dequeue();
                        DoPlaybackAction(pbB, false);
                    }
                    else
                    {
                        enemyIsCompleteAction = true;
                        if (win > 0)
                        {
                            PlayDeadBack(dead_playback);
                        }

                        CheckComplete();
                    }
                }
            }
        }

        private void CheckComplete()
        {
           if (selfIsCompleteAction && enemyIsCompleteAction)
            {
                PlayDeadBack(dead_playback);
                OnBattleComplete();
            }
        }

        /// <summary>
        /// Duration is looked up by eventID for every action type. A missing skill config gives 2
        /// seconds, and negative times become 0.
        /// </summary>
        protected void DoPlaybackAction(Playback config, bool isSelf)
        {
            float duration = Mathf.Max(0, GetSkillBehaviorTreeRnuTime(config.eventID));

            if (isSelf)
            {
                selfNextActionTime = duration;
            }
            else
            {
                enemyNextActionTime = duration;
            }

            PlayAction(config);
        }

        protected float GetSkillBehaviorTreeRnuTime(int skillID)
        {
            // Returns 2 seconds when no skill config exists for the id.
            ConfigData.skillconfig data = GameState.SkillModel.Instance().GetSkill(skillID, true);
            float time = 2f;

            if (data != null)
            {
                time = data.behaviorTime * TOSEC;
            }
            return time;
        }

        /// <summary>
        /// The actor walks only 30 percent of the way toward pos; from (0,0,0) toward (10,0,0) it
        /// stops at (3,0,0). On arrival the behavior is set up with the full pos as its target
        /// position.
        /// </summary>
        public void MoveActor(string name, Vector3 pos, int animationID, float speed, int behaviorId)
        {
            Transform tSelf = ActorPlane.Find(name);
            ActionSystem.ActionManager mActionManager = tSelf.GetComponent<ActionSystem.ActionManager>();

            Vector3 realPos = tSelf.position + (pos - tSelf.position).normalized * (Vector3.Distance(tSelf.position, pos) * 0.3f);

            tSelf.GetComponent<MovieActor>().Move(realPos, animationID, speed, () =>
            {
                if (UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance().SetupSkill(mActionManager, 0, behaviorId))
                {
                    mActionManager.SetSharedVariable(Globals.SHARED_TARGET_POSITION, pos);
                    mActionManager.SetSharedVariable(Globals.SHARED_IS_MISSILE, false);
                    mActionManager.EnableAction();
                }
            });

        }

        public void PlayTargetAniamtor(string actorName, int animatorID, bool isLevelState, float speed)
        {
            Transform tActor = ActorPlane.Find(actorName);
            Creature creature = tActor.GetComponent<Creature>();

            creature.RunAnimator(animatorID, isLevelState, speed);
        }

        /// <summary>
        /// Reports each side's remaining damage to Lua as one merged playback without playing the
        /// actions, then plays death and finishes the battle.
        /// </summary>
        public void JumpMovie()
        {
            Playback pb = GetAllPlaybackInQueue(mQueueA);
            if (pb != null)
            {
                OnPlaybackAction(pb);
            }

            pb = GetAllPlaybackInQueue(mQueueB);
            if (pb != null)
            {
                OnPlaybackAction(pb);
            }

            PlayDeadBack(dead_playback);
            selfIsCompleteAction = true;
            enemyIsCompleteAction = true;

            CheckComplete();
        }

        /// <summary>
        /// Drains the queue, keeps the last entry whose complex value is an object array, and
        /// writes the float sum of all element-1 values into that entry's array. For remaining
        /// complexes [x,100] and [y,250], it returns the second entry with element 1 set to 350. If
        /// no entry has an object-array complex, it returns null. A non-numeric element 1 makes
        /// float.Parse throw.
        /// </summary>
        private Playback GetAllPlaybackInQueue(Queue<Playback> currQueue)
        {
            if (currQueue.Count > 0)
            {
                Playback pb = null;
                float totalDamage = 0;
                do
                {
                    Playback next = currQueue.Dequeue();
                    object[] complex = next.event_complex as object[];
                    if (complex == null)
                        continue;
                    pb = next;
                    totalDamage += float.Parse(complex[1].ToString());
                } while (currQueue.Count > 0);

                if (pb == null)
                    return null;
                (pb.event_complex as object[])[1] = totalDamage;
                return pb;
            }
            return null;
        }


        /// <summary>
        /// Works on the stored dead_playback field whatever argument is passed. It plays the entry,
        /// removes the actor's ActionManager so no behavior keeps running, then clears the field so
        /// later calls do nothing.
        /// </summary>
        private void PlayDeadBack(Playback info)
        {
            if (dead_playback != null)
            {
                PlayAction(dead_playback);

                Transform tSelf = ActorPlane.Find(dead_playback.self);

                ActionManager actionManager = tSelf.GetComponent<ActionManager>();
                if (actionManager != null)
                {
                    actionManager.DisableAction(true);
                    GameObject.Destroy(actionManager);
                }
                dead_playback = null;
            }
        }
        #endregion
    }
}
