/*
 * Decides, on each pass, which creatures near the player avatar stay visible and which are culled.
 * The rulebook filters input creatures by registered type into a candidate list sorted farthest
 * first, then runs block rules and cull rules over it. Each cull rule removes the creatures it
 * culls from the candidates and reports newly culled ones through ToCull. ApplyRules then culls
 * those, keeps the player's current target visible, and un-culls a bounded number of still-culled
 * candidates, either at once or through a timed queue drained by InitVisibleUpdate. Rules register
 * their entity types in OnRuleAddTo, so AddRule must run before those types are considered.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ConfigData;

namespace GameLogic
{
    public class EntityCullRule
    {
        public bool enabled = true;
        /// <summary>
        /// Compared with Distance2DSqr, so 256 keeps creatures within 16 units of the avatar.
        /// </summary>
        public float mRadiusSqr = 256;
        public int m_entityMax = 16;
        /// <summary>
        /// Counts creatures kept during the current Check; subclasses reset it at the start of each
        /// pass so the m_entityMax cap applies per pass.
        /// </summary>
        public int m_entityCount = 0;
        public int m_sortOrder = 0;
        public EntityAttrConditionEval m_condition;

        /// <summary>
        /// Ascending by m_sortOrder, so a lower order sorts first.
        /// </summary>
        public static int SortFunc(EntityCullRule a, EntityCullRule b)
        {
            return a.m_sortOrder - b.m_sortOrder;
        }

        /// <summary>
        /// In CheckRules, returning true stops any later cull rules from running.
        /// </summary>
        public virtual bool Check(EntityCullRuleBook rulebook) { return false; }

        public virtual void OnRuleAddTo(EntityCullRuleBook rulebook)
        {

        }
        /// <summary>
        /// Shared by every rule instance; each Check clears it after handing it to the rulebook, so
        /// it is empty between calls.
        /// </summary>
        protected static List<Creature> s_sharedToCulled = new List<Creature>(32);
        /// <summary>
        /// Returns true when the creature must be culled. Once the cap is reached, every further
        /// creature is culled regardless of distance. With the defaults, a creature at distance²
        /// 100 is kept and counted, one at 300 is culled. Creatures that are already culled are not
        /// added again, so only new transitions are reported.
        /// </summary>
        protected bool DistanceCull(Creature ent, List<Creature> toCulled)
        {
            if (m_entityCount >= m_entityMax)
            {
                if (!ent.IsCulled)
                    toCulled.Add(ent);
                return true;//need cull
            }
            var distance = ent.Distance2DSqr(GameState.PlayerAvatarControl.PlayerAvatar);
            if (distance < mRadiusSqr)
            {
                m_entityCount += 1;
                return false;//don't need cull
            }
            if (!ent.IsCulled)
                toCulled.Add(ent);
            return true;//need cull
        }
    }

    public class EntityMonsterCullRule : EntityCullRule
    {
        // 用来设置那些是可以被剔除的NPC
        public static HashSet<int> s_cullAbleMonsterType = new HashSet<int>();
        private int SortFunc(Creature a, Creature b)
        {
            return (int)(a.Distance2DSqr(GameState.PlayerAvatarControl.PlayerAvatar) - b.Distance2DSqr(GameState.PlayerAvatarControl.PlayerAvatar)) * 10;
        }
        /// <summary>
        /// Without MONSTER in the type filter, CheckRules would never put monsters into the
        /// candidate list.
        /// </summary>
        public override void OnRuleAddTo(EntityCullRuleBook rulebook)
        {
            if (!rulebook.mTypeFilter.Contains((int)eEntityType.MONSTER))
            {
                rulebook.mTypeFilter.Add((int)eEntityType.MONSTER);
            }
        }
        /// <summary>
        /// m_condition must be assigned before a monster reaches this rule, because Eval is called
        /// on it directly.
        /// </summary>
        public bool MonsterTypeFilter(Creature ent, EntityCullRuleBook rulebook)
        {
            if (ent.EntityType != eEntityType.MONSTER) return false;
            return m_condition.Eval(ent);
        }
        public override bool Check(EntityCullRuleBook rulebook)
        {
            m_entityCount = 0; //modified for monster
            var candidate = rulebook.mCandidate;
            if (!enabled)
                return false;
            var toCulled = s_sharedToCulled;
            // Walking backward keeps RemoveAt from skipping items. Because candidates are sorted
            // farthest first, this also visits the nearest creatures first, so the cap keeps the
            // closest ones.
            for (int i = candidate.Count - 1; i >= 0; --i)
            {
                var ent = candidate[i];
                if (MonsterTypeFilter(ent, rulebook) && DistanceCull(ent, toCulled))
                    candidate.RemoveAt(i);
            }
            // Hands off only creatures not yet culled; the shared list is cleared for the next
            // rule.
            rulebook.ToCull(toCulled);
            toCulled.Clear();
            // Returning false lets later rules in the book still run.
            return false;
        }
    }

    public class EntityOtherPlayerCullRule : EntityCullRule
    {
        private int SortFunc(Creature a, Creature b)
        {
            // The cast truncates the difference before scaling: distances² 3.4 and 3.1 give
            // (int)0.3 = 0, so they compare equal.
            return (int)(a.Distance2DSqr(GameState.PlayerAvatarControl.PlayerAvatar) - b.Distance2DSqr(GameState.PlayerAvatarControl.PlayerAvatar)) * 10;
        }
        public override void OnRuleAddTo(EntityCullRuleBook rulebook)
        {
            if (!rulebook.mTypeFilter.Contains((int)eEntityType.PLAYER))
            {
                rulebook.mTypeFilter.Add((int)eEntityType.PLAYER);
            }
            if (!rulebook.mTypeFilter.Contains((int)eEntityType.NPC))
            {
                rulebook.mTypeFilter.Add((int)eEntityType.NPC);
            }
        }
        public override bool Check(EntityCullRuleBook rulebook)
        {
            // Players and NPCs share this one counter, so players use up the cap before NPCs are
            // counted.
            m_entityCount = 0;//Player needn't limit number
            var candidate = rulebook.mCandidate;
            if (!enabled)
                return false;

            var toCulled = s_sharedToCulled;
            for (int i = candidate.Count - 1; i >= 0; --i)
            {
                var ent = candidate[i];
                if (ent.EntityType == eEntityType.PLAYER && DistanceCull(ent, toCulled))
                    candidate.RemoveAt(i);
            }
            for (int i = candidate.Count - 1; i >= 0; --i)
            {
                var ent = candidate[i];
                if (ent.EntityType == eEntityType.NPC && DistanceCull(ent, toCulled))
                    candidate.RemoveAt(i);
            }
            rulebook.ToCull(toCulled);
            toCulled.Clear();
            return false;
        }
    }

    public class EntityCullRuleBook
    {
        /// <summary>
        /// Limits how many culled candidates one ApplyRules call un-culls or queues; see the
        /// post-increment check below.
        /// </summary>
        public static int s_maxUnCullPreUpdate = 16;


        public bool blockAllEntities = false;
        public List<EntityBlockRule> mBlockRule = new List<EntityBlockRule>();
        public List<EntityCullRule> mCullRule = new List<EntityCullRule>();
        /// <summary>
        /// Holds entity type ids compared with mEntityAttr.type; filled only through the rules'
        /// OnRuleAddTo.
        /// </summary>
        public HashSet<int> mTypeFilter = new HashSet<int>();

        /// <summary>
        /// Reused wrapper so the single-creature ApplyRules can go through the dictionary-based
        /// CheckRules.
        /// </summary>
        public Dictionary<long, Creature> mTemp = new Dictionary<long, Creature>();
        /// <summary>
        /// After CheckRules, holds the filtered creatures that no rule culled.
        /// </summary>
        public List<Creature> mCandidate = new List<Creature>();
        protected List<Creature> mToCull = new List<Creature>();
        /// <summary>
        /// Per-type condition checked before any rule; if it holds, the creature is culled
        /// immediately.
        /// </summary>
        public Dictionary<eEntityType, EntityAttrConditionEval> m_OnEntityCreateCull = new Dictionary<eEntityType, EntityAttrConditionEval>();


         //是否队列等待创建实例(可视范围内的),否则直接创建
        protected bool isQueueInitVisible = false;
        //创建时间间隔
        public float initVisibleInterval = 0.3f;
        //间隔计时器
        protected float minitVisibleInterval;
         //队列创建的过滤条件（某些类型的立即创建，直接从该List里面找/并满足过滤的进队列,考虑扩展下该方式）
        protected List<eEntityType> queueVisibleFilterTypes = new List<eEntityType>();
         //创建队列
        protected Queue<long> initVisibleQueue = new Queue<long>();
        public void AddRule(EntityBlockRule rule)
        {
            rule.OnRuleAddTo(this);
            mBlockRule.Add(rule);
        }
        public void AddRule(EntityCullRule rule)
        {
            rule.OnRuleAddTo(this);
            mCullRule.Add(rule);
        }

        //only check one ,until not be culled
        public void ApplyRules(Creature input)
        {
            if (blockAllEntities)
            {
                input.IsCulled = true;
                return;
            }
            EntityAttrConditionEval condition;
            if (m_OnEntityCreateCull.TryGetValue(input.EntityType, out condition))
            {
                if (condition.Eval(input))
                {
                    input.IsCulled = true;
                    return;
                }
            }
            mTemp.Clear();
            mTemp.Add(input.Handle, input);
            // False when there is no player or the creature's type is not filtered; IsCulled is
            // then left unchanged.
            if (!CheckRules(mTemp))
                return;
            // mToCull only receives creatures not already culled, so an already culled creature
            // keeps its state.
            if (mToCull.Contains(input))
            {
                input.IsCulled = true;
            }
        }
    
        public void ApplyRules(Dictionary<long, Creature> input,bool cullout = true)
        {
            int maxUnCullPreUpdate = s_maxUnCullPreUpdate;
            if (!CheckRules(input))
                return;
            // Read only after CheckRules succeeded, which guarantees a player exists.
            var target = GameState.PlayerAvatarControl.PlayerAvatar.CurrentTarget;

            // With cullout false, nothing is culled, but un-culling below still runs.
            if (cullout)
            {
                //剔除
                for (int i = 0; i < mToCull.Count; ++i)
                {
                    var itemCreature = mToCull[i];
                    if (target != itemCreature)
                    {
                        mToCull[i].SetCull(true,true);
                    }
                }
            }


            int maxAddEntity = 0;

            // Iterating from the end visits the nearest surviving candidates first.
            for (int i = mCandidate.Count - 1; i >= 0; --i)
            {
                var itemCreature = mCandidate[i];
                //只取被剔除的进行创建
                if (itemCreature.IsCulled)
                {
                    if (FilterWantQueueVisible(itemCreature))
                    {
                        AddCreatureToInitVisibleQueue(itemCreature);
                    }
                    else
                    {
                        itemCreature.SetCull(false,true);
                    }

                    // Post-increment: with the limit at 16, the check first fails on the 18th
                    // culled candidate, so up to 18 are handled per call.
                    if (maxAddEntity++ > maxUnCullPreUpdate)
                        break;
                }
            }
            // The target is made visible even if a rule or earlier state culled it.
            if (target && target.IsCulled)
            {
                target.SetCull(false, true);
            }
        }

        //from big to small
        private int SortFunc(Creature a, Creature b)
        {
            // Scaling by 100 before the cast keeps two decimals. With a at 2.5 and b at 4.0, 400 −
            // 250 = 150 > 0, so b sorts before a.
            return (int)(b.Distance2DSqr(GameState.PlayerAvatarControl.PlayerAvatar) * 100f) - (int)(a.Distance2DSqr(GameState.PlayerAvatarControl.PlayerAvatar) * 100f);
        }
        protected bool CheckRules(Dictionary<long, Creature> input)
        {
            mCandidate.Clear();
            mToCull.Clear();
            // Both lists are already cleared, so callers see empty results.
            if (!GameState.PlayerAvatarControl.HasPlayer)
                return false;//No Player,Why do you need this :-)

            //过滤掉不在TypeFilter里的
            foreach (var kv in input)
            {
                var ent = kv.Value;
                if (mTypeFilter.Contains(ent.mEntityAttr.type))
                {
                    mCandidate.Add(kv.Value);
                }
            }
            mCandidate.Sort(SortFunc);
            if (mCandidate.Count == 0)
                return false;
            // A block rule returning true stops only the block rules; if candidates run out, cull
            // rules are skipped.
            for (int i = 0; i < mBlockRule.Count; ++i)
            {
                var rule = mBlockRule[i];
                if (rule.Check(this))
                    break;
                if (mCandidate.Count == 0)
                    return true; //不能再往后检查了
            }
            for (int i = 0; i < mCullRule.Count; ++i)
            {
                var rule = mCullRule[i];
                if (rule.Check(this))
                    break;
                if (mCandidate.Count == 0)
                    break;
            }
            return true;
        }

        public void ToCull(Creature ent)
        { 
              // Skipping culled creatures keeps mToCull limited to visible-to-culled transitions.
              if (ent.IsCulled) return;

            mToCull.Add(ent);
        }

        public void ToCull(List<Creature> ents)
        {
            for (int i = 0; i < ents.Count; ++i)
                ToCull(ents[i]);

        }
        /// <summary>
        /// Bypasses all rules and the type filter; null entries are skipped.
        /// </summary>
        public void ToCullAllEntity(Dictionary<long, Creature> input, bool isCull,bool withShadow)
        {
            foreach (var kv in input)
            {
                if (kv.Value != null)
                {
                    kv.Value.SetCull(isCull, true, true);
                    if (withShadow)
                    {
                        kv.Value.SetShadowVisible(!isCull);
                    }
                }
            }
        }

        //修改剔除队列的状态，不应这个函数进行写入队列，应该依赖这个状态属性在别的地方（Set）属性进行判断处理
        public void SetIsQueueCullVisible(bool isQueue)
        {
            isQueueInitVisible = isQueue;
        }

        public void SetCullVisibleInterval(float interval)
        {
            initVisibleInterval = interval;
        }

        /// <summary>
        /// Appends without clearing, so repeated calls accumulate types.
        /// </summary>
        public void SetQueueVisibleFilterTypes(int[] types)
        {
            for (int i = 0; i < types.Length; i++)
            {
                queueVisibleFilterTypes.Add((eEntityType)types[i]);
            }
        }

        public void ClearInitVisibleQueue()
        {
            initVisibleQueue.Clear();
        }

        /// <summary>
        /// The timer advances only while handles are queued. Each time it reaches the interval, at
        /// most one creature is un-culled. With 0.3 seconds, that is roughly one creature every 0.3
        /// seconds.
        /// </summary>
        public void InitVisibleUpdate()
        {
            //如果队列大于0，则计时自增，等待下一个进化
            if (initVisibleQueue.Count > 0)
            {
                minitVisibleInterval += Time.deltaTime;
                if (minitVisibleInterval >= initVisibleInterval)
                {
                    // Resetting before draining discards any time beyond the interval.
                    minitVisibleInterval = 0;
                    // Handles whose entity can no longer be found are dropped, and the loop moves
                    // on to the next.
                    while (initVisibleQueue.Count > 0)
                    {
                        //出队列
                        var entHand = initVisibleQueue.Dequeue();
                        Creature ent = null;
                        if (EntityManager.Instance.FindEntity(entHand, out ent))
                        {
                            ent.SetCull(false, true);
                            break;
                        }
                    }
                }
            }
        }


        //加入进初始化队列
        protected void AddCreatureToInitVisibleQueue(Creature creature)
        {
            // Contains scans the queue, so each handle is queued at most once.
            if (creature != null && !initVisibleQueue.Contains(creature.Handle))
                initVisibleQueue.Enqueue(creature.Handle);
        }

        //判断是否过滤型队列，在队列数据中获取
        protected bool FilterWantQueueVisible(Creature creature)
        {
            // Queuing applies only when enabled and only to the listed types; everything else is
            // un-culled directly.
            if (!isQueueInitVisible) return false;
            if (queueVisibleFilterTypes.Contains(creature.EntityType))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Empties all per-pass lists, including the candidates that ApplyRules uses after
        /// CheckRules.
        /// </summary>
        public void CleanupTemp()
        {
            mTemp.Clear();
            mCandidate.Clear();
            mToCull.Clear();
        }
    }
}
