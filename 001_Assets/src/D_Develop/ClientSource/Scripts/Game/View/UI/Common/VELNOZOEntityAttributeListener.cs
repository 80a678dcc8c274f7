/*
 * Keeps a set of optional UI widgets showing one creature's HP, MP, fight value and level.
 * SetTarget drops the attribute-change listeners of the previous creature, stores the new handle
 * and calls DOStart. DOStart looks the creature up, subscribes three typed change handlers on its
 * attribute set and fills every assigned widget with the current values. After that, the handlers
 * update widgets as single attributes change, reading the partner value (HP with max HP, MP with
 * max MP) fresh from the same attribute set. Awake must run before the first SetTarget, because
 * the flags it sets decide which widgets are touched.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOEntityAttributeListener : VELNOZOEntityAttributeListenerBase
    {
        public VELNOZOProgressbarBase m_HPBar;
        public VELNOZOProgressbarBase m_MPBar;
        public Text m_HPBarValue;
        public Text m_FightValue;
        public Text m_VipValue;
        public Text m_LevelValue;

        /// <summary>
        /// Set once in Awake from whether each widget was assigned. A widget assigned afterwards is
        /// never updated, and one left null is skipped everywhere.
        /// </summary>
        private bool m_HPBar_flag;
        private bool m_MPBar_flag;
        private bool m_HPBarValue_flag;
        private bool m_FightValue_flag;
        private bool m_LevelValue_flag;

        /// <summary>
        /// Handle of the creature shown; it is stored even when the lookup in DOStart finds no
        /// entity.
        /// </summary>
        public long m_EntityHandle;
        /// <summary>
        /// Weak pointer to the creature whose events are subscribed. IsVaild is checked before
        /// unsubscribing, since the creature may no longer exist.
        /// </summary>
        protected CreaturePtr m_TargetPtr;

        public VELNOZOEntityAttributeListener()
        {
        }

        void Awake()
        {
            m_HPBar_flag = m_HPBar != null;
            m_MPBar_flag = m_MPBar != null;
            m_HPBarValue_flag = m_HPBarValue != null;
            m_FightValue_flag = m_FightValue != null;
            m_LevelValue_flag = m_LevelValue != null;
        }

        /// <summary>
        /// Unsubscribing first stops the old creature's changes from reaching these widgets. Old
        /// subscriptions are removed only while the old creature is still valid.
        /// </summary>
        public override void SetTarget(long handle)
        {
            if (m_TargetPtr != null && m_TargetPtr.IsVaild)
            {
                GameLogic.Creature creature = m_TargetPtr.Object;
                creature.mEntityAttr.OnUlongChangeEvent.RemoveListener(OnUlongChange);
                creature.mEntityAttr.OnUIntChangeEvent.RemoveListener(OnUIntChange);
                creature.mEntityAttr.OnIntChangeEvent.RemoveListener(OnIntChange);
                m_TargetPtr = null;
            }

            m_EntityHandle = handle;
            DOStart();
        }

        void DOStart()
        {
            GameLogic.Creature creature = null;
            // If the handle matches no entity, nothing is subscribed and the widgets keep their
            // previous contents.
            if (GameLogic.EntityManager.Instance.FindEntity(m_EntityHandle, out creature))
            {
                m_TargetPtr = creature.ThisWeakPtr;
            }
            else
            {
                return;
            }

            NetWorkUnit.entity_attr entityAttr = creature.mEntityAttr;
            entityAttr.OnUlongChangeEvent.AddListener(OnUlongChange);
            entityAttr.OnUIntChangeEvent.AddListener(OnUIntChange);
            entityAttr.OnIntChangeEvent.AddListener(OnIntChange);

            // Bars are set from a ratio scaled to the bar's Max. For example, HP 300 of max 1200
            // on a bar with Max 100 gives 0.25 × 100 = 25. Value is assigned directly here, while
            // the change handlers animate.
            ulong HP = entityAttr.GetULong((int)NetWorkUnit.actor_def.P_HP);
            if (m_HPBar_flag)
            {
                ulong maxHP = entityAttr.GetULong((int)NetWorkUnit.actor_def.P_MAXHP);
                double hpratio = (double)HP / (double)maxHP;
                m_HPBar.Value = (int)(hpratio * m_HPBar.Max);
            }
            if (m_HPBarValue_flag)
            {
                m_HPBarValue.text = HP.ToString();
            }
            // MP and fight value are filled only for bosses and players; for other creatures those
            // widgets are left unchanged.
            if (creature.EntityType == ConfigData.eEntityType.Boss || creature.EntityType == ConfigData.eEntityType.Player)
            {
                if (m_MPBar_flag)
                {
                    ulong MP = entityAttr.GetULong((int)NetWorkUnit.actor_def.P_MP);
                    ulong maxMP = entityAttr.GetULong((int)NetWorkUnit.actor_def.P_MAXMP);
                    double mpratio = (double)MP / (double)maxMP;
                    m_MPBar.Value = (int)(mpratio * m_MPBar.Max);
                }
                if (m_FightValue_flag)
                {
                    m_FightValue.text = entityAttr.GetULong((int)(NetWorkUnit.actor_def.P_FIGHT_VALUE)).ToString();
                }
            }
            if (m_LevelValue_flag)
            {
                m_LevelValue.text = entityAttr.GetInt((int)(NetWorkUnit.creature_def.P_LEVEL)).ToString();
            }

        }

        /// <summary>
        /// Handles ulong attributes. It uses m_TargetPtr without a check, relying on DOStart having
        /// set it before subscribing. A change to either HP or max HP recomputes the same ratio,
        /// with the other value read fresh.
        /// </summary>
        void OnUlongChange(int key, ulong newvalue, ulong oldvalue)
        {
            GameLogic.Creature creature = m_TargetPtr.Object;
            NetWorkUnit.entity_attr entityAttr = creature.mEntityAttr;
            switch ((NetWorkUnit.actor_def)key)
            {
                case NetWorkUnit.actor_def.P_MAXHP:
                    if (m_HPBar_flag)
                    {
                        float ratio = (float)((double)entityAttr.GetULong((int)NetWorkUnit.actor_def.P_HP) / (double)newvalue);
                        m_HPBar.Animate((int)(ratio * m_HPBar.Max), -1);
                    }
                    break;
                case NetWorkUnit.actor_def.P_HP:
                    if (m_HPBar_flag)
                    {
                        float ratio = (float)((double)newvalue / (double)entityAttr.GetULong((int)NetWorkUnit.actor_def.P_MAXHP));
                        m_HPBar.Animate((int)(ratio * m_HPBar.Max), -1);
                    }
                    if (m_HPBarValue_flag)
                    {
                        m_HPBarValue.text = newvalue.ToString();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles uint attributes: MP, max MP and fight value. As in DOStart, the fight value text
        /// changes only for bosses and players.
        /// </summary>
        void OnUIntChange(int key, uint newvalue, uint oldvalue)
        {
            GameLogic.Creature creature = m_TargetPtr.Object;
            NetWorkUnit.entity_attr entityAttr = creature.mEntityAttr;
            switch ((NetWorkUnit.actor_def)key)
            {
                case NetWorkUnit.actor_def.P_MAXMP:
                    if (m_MPBar_flag)
                    {
                        float ratio = (float)((double)entityAttr.GetULong((int)NetWorkUnit.actor_def.P_MP) / (double)newvalue);
                        m_MPBar.Animate((int)(ratio * m_MPBar.Max), -1);
                    }
                    break;
                case NetWorkUnit.actor_def.P_MP:
                    if (m_MPBar_flag)
                    {
                        float ratio = (float)((double)newvalue / (double)entityAttr.GetULong((int)NetWorkUnit.actor_def.P_MAXMP));
                        m_MPBar.Animate((int)(ratio * m_MPBar.Max), -1);
                    }
                    break;
                case NetWorkUnit.actor_def.P_FIGHT_VALUE:
                    if (m_FightValue_flag)
                    {
                        if (creature.EntityType == ConfigData.eEntityType.Boss || creature.EntityType == ConfigData.eEntityType.Player)
                        {
                            m_FightValue.text = newvalue.ToString();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles int attributes, whose keys are read as creature_def values; only the level
        /// updates a widget.
        /// </summary>
        void OnIntChange(int key, int newvalue, int oldvalue)
        {
            GameLogic.Creature creature = m_TargetPtr.Object;
            NetWorkUnit.creature_def CreatureDef = (NetWorkUnit.creature_def)(key);
            switch (CreatureDef)
            {
                case NetWorkUnit.creature_def.P_LEVEL:
                    if (m_LevelValue_flag && m_LevelValue != null)
                    {
                        m_LevelValue.text = newvalue.ToString();
                    }
                    break;
                default:
                    break;
            }
        }
    }

}
