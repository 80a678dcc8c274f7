/*
 * Owns one rule book and named cull and block rules, and runs them on a timer over all entities
 * from EntityManager. Each check interval applies the rules and then calls CleanupTemp. The second
 * argument of ApplyRules becomes true only when the longer cull-out interval has also passed.
 * Named rules are created and added to the rule book on first use. Later calls with the same name
 * update that rule in place. Disabling the component stops both the periodic pass and the
 * rule-book part of ApplyCull.
 */
using System.Collections.Generic;
using UnityCommon;
using ConfigData;

namespace GameLogic
{
    public class EntityCullManager : SharedSingletonBehaviour<GameLogic.EntityCullManager>
    {
        public EntityCullRuleBook mRuleBook = new EntityCullRuleBook();
        public Dictionary<string, EntityCullRule> m_cullRules = new Dictionary<string, EntityCullRule>();
        public Dictionary<string, EntityBlockRule> m_blockRules = new Dictionary<string, EntityBlockRule>();

        /// <summary>
        /// Both values are in seconds. The timers reset to zero rather than subtracting, so the
        /// overshoot is lost: with 0.6 s frames, a check fires at 1.2 s and counting starts again
        /// from 0.
        /// </summary>
        public float mCullCheckInterval = 1.0f;
        public float mCullOutInterval = 3.0f;
        protected static bool mIgnoreSkillNetPacket = false;
        public static bool IgnoreSkillNetPacket
        {
            get
            {
                return mIgnoreSkillNetPacket;
            }
            set
            {
                mIgnoreSkillNetPacket = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }


        public struct CullInfo
        {
            public Creature mEnt;
            public bool mIsLoadFinish;
        }
        public Dictionary<long, CullInfo> mCullList = new Dictionary<long, CullInfo>();

        public int mMaxShowNum = 100;

        public int mCurShowNum = 0;
        public int mCurPetNum = 0;
        public int mCurOtherPlayerNum = 0;
        public float mCullCheckTimePass = 0.0f;
        public float mCullOutTimePass = 0.0f;

        /// <summary>
        /// mCullOutTimePass resets only inside a check. With 0.6 s frames, checks fire at 1.2, 2.4
        /// and 3.6 s, and only the check at 3.6 s passes true, because 3.6 is greater than 3.
        /// InitVisibleUpdate runs on every frame outside the interval test.
        /// </summary>
        void Update()
        {
            mCullCheckTimePass += UnityEngine.Time.deltaTime;
            mCullOutTimePass += UnityEngine.Time.deltaTime;

            if (mCullCheckTimePass > mCullCheckInterval)
            {
                mCullCheckTimePass = 0;

                if (mCullOutTimePass > mCullOutInterval)
                {
                    mCullOutTimePass = 0;

                    mRuleBook.ApplyRules(EntityManager.Instance.Entities, true);
                }
                else
                {
                    mRuleBook.ApplyRules(EntityManager.Instance.Entities, false);
                }
                mRuleBook.CleanupTemp();
            }

            mRuleBook.InitVisibleUpdate();
        }

        /// <summary>
        /// The other-player rules run even when this component is disabled. Only the rule-book pass
        /// depends on enabled.
        /// </summary>
        public void ApplyCull(Creature creature)
        {
            // 计算其它人员的剔除
            OtherCullRules.Instance().CheckRules(creature);

            if (!this.enabled)
            {
                return;
            }


            mRuleBook.ApplyRules(creature);
            mRuleBook.CleanupTemp();
        }

        /// <summary>
        /// The radius is stored squared, so 20 becomes 400. Each name must stay with one rule kind,
        /// because an existing rule is cast with as and a different kind would give null.
        /// </summary>
        public void SetMonsterCullRule(string name, bool enabled, int radius, int maxCount, string cnd)
        {
            EntityCullRule rule = null;

            if (!m_cullRules.TryGetValue(name, out rule))
            {
                EntityMonsterCullRule monsterCullRule = new EntityMonsterCullRule();

                monsterCullRule.mRadiusSqr = radius * radius;
                monsterCullRule.m_entityMax = maxCount;

                mRuleBook.AddRule(monsterCullRule);
                rule = monsterCullRule;

                m_cullRules.Add(name, rule);
            }
            else
            {
                EntityMonsterCullRule monsterCullRule = rule as EntityMonsterCullRule;

                monsterCullRule.mRadiusSqr = radius * radius;
                monsterCullRule.m_entityMax = maxCount;
            }

            // The condition is rebuilt on every call, which replaces the old one. The type is set
            // to Monster after SetCondition, whatever the condition name.
            rule.m_condition = new EntityAttrConditionEval();
            rule.m_condition.SetCondition(cnd);
            rule.m_condition.SetEntityType(eEntityType.Monster);
            rule.enabled = enabled;
        }

        public void SetOtherPlayerCullRule(string name, bool enabled, int radius, int maxCount)
        {
            EntityCullRule rule = null;

            if (!m_cullRules.TryGetValue(name, out rule))
            {
                EntityOtherPlayerCullRule otherPlayerCullRule = new EntityOtherPlayerCullRule();

                otherPlayerCullRule.mRadiusSqr = radius * radius;
                otherPlayerCullRule.m_entityMax = maxCount;

                mRuleBook.AddRule(otherPlayerCullRule);
                rule = otherPlayerCullRule;

                m_cullRules.Add(name, rule);
            }
            else
            {
                EntityOtherPlayerCullRule otherPlayerCullRule = rule as EntityOtherPlayerCullRule;

                otherPlayerCullRule.mRadiusSqr = radius * radius;
                otherPlayerCullRule.m_entityMax = maxCount;
            }

            rule.enabled = enabled;
        }

        /// <summary>
        /// An unknown name is ignored.
        /// </summary>
        public void EnableCullRule(string name, bool enable)
        {
            EntityCullRule rule = null;
            if (m_cullRules.TryGetValue(name, out rule))
            {
                rule.enabled = enable;
            }
        }

        public void SetOtherPlayerBlockRule(string name, bool enabled)
        {
        }

        public void EnableBlockRule(string name, bool enable)
        {
            EntityBlockRule rule = null;
            if (m_blockRules.TryGetValue(name, out rule))
            {
                rule.enabled = enable;
            }
        }

        /// <summary>
        /// A new name adds a rule to the book. An existing name gets the new condition, and
        /// OnRuleAddTo runs again so the new entity type enters the book's type filter. The earlier
        /// type is not removed from that filter. The returned evaluator is the one the rule now
        /// uses.
        /// </summary>
        public EntityAttrConditionEval SetBlockRule(string name, int entityType, string condition)
        {
            EntityAttrConditionEval eval = new EntityAttrConditionEval();
            eval.m_entityType = (eEntityType)entityType;
            eval.SetCondition(condition);

            EntityBlockRule rule = null;

            if (!m_blockRules.TryGetValue(name, out rule))
            {
                rule = new EntityBlockRule();
                rule.m_condition = eval;

                mRuleBook.AddRule(rule);
                m_blockRules.Add(name, rule);
            }
            else
            {
                rule.m_condition = eval;
                rule.OnRuleAddTo(mRuleBook);
            }


            return eval;
        }

        /// <summary>
        /// Temporarily replaces the static per-update uncull limit for this single pass, then
        /// restores the previous value.
        /// </summary>
        public void ApplyRules(int uncullCount)
        {
            int tmp = EntityCullRuleBook.s_maxUnCullPreUpdate;
            EntityCullRuleBook.s_maxUnCullPreUpdate = uncullCount;

            mRuleBook.ApplyRules(EntityManager.Instance.Entities, false);

            mRuleBook.CleanupTemp();

            EntityCullRuleBook.s_maxUnCullPreUpdate = tmp;
        }


        /// <summary>
        /// When culling of all entities is lifted, the normal rules are applied at once. isCull is
        /// false on that branch, so this is not a cull-out pass.
        /// </summary>
        public void SetIsCullAllEntity(bool isCull, bool withShadow)
        {
            mRuleBook.ToCullAllEntity(EntityManager.Instance.Entities, isCull, withShadow);
            mRuleBook.blockAllEntities = isCull;

            if (!isCull)
            {
                mRuleBook.ApplyRules(EntityManager.Instance.Entities, isCull);
                mRuleBook.CleanupTemp();
            }
        }

        public void EnabledCull(bool e)
        {
            this.enabled = e;
        }

        /// <summary>
        /// Keeps one condition per entity type. A later call for the same type replaces the earlier
        /// one.
        /// </summary>
        public void SetEntityCreateCondition(int entityType, string condition)
        {
            EntityAttrConditionEval eval = new EntityAttrConditionEval();
            eval.m_entityType = (eEntityType)entityType;
            eval.SetCondition(condition);
            mRuleBook.m_OnEntityCreateCull[eval.m_entityType] = eval;
        }

        public void SetIsQueueCullVisible(bool isQueue)
        {
            mRuleBook.SetIsQueueCullVisible(isQueue);
        }

        public void SetCullVisibleInterval(float interval)
        {
            mRuleBook.SetCullVisibleInterval(interval);
        }

        public void SetQueueVisibleFilterTypes(int[] types)
        {
            mRuleBook.SetQueueVisibleFilterTypes(types);
        }
    }
}
