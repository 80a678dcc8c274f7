/*
 * Keeps the local player's HUD widgets in step with that player's attributes. Start fills the HP
 * and MP bars and the HP, fight value and level labels from the current attribute values, then
 * subscribes three handlers to the attribute's change events. Each handler casts the numeric key
 * to an attribute enum and updates only the widgets for the keys it recognises, ignoring all other
 * keys. Bar values are scaled from a current/max ratio to the bar's own Max.
 */
using UnityEngine;
using GameLogic;
using NetWorkUnit;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOPlayerAttributeListener : VELNOZOEntityAttributeListenerBase
    {
        public VELNOZOProgressbarBase m_HPBar;
        public VELNOZOProgressbarBase m_MPBar;
        public VELNOZOProgressbarBase m_EXPBar;
        public Text m_HPBarValue;
        public Text m_FightValue;
        public Text m_VipValue;
        public Text m_LevelValue;
        public GameObject m_VipFlag;

        public VELNOZOPlayerAttributeListener()
        {
        }

        public override void SetTarget(long handle)
        {
        }

        /// <summary>
        /// Runs once, and reads the avatar through GameState, so it relies on the player avatar and
        /// its attribute existing by then.
        /// </summary>
        void Start()
        {
            PlayerAvatar avatar = GameState.PlayerAvatarControl.PlayerAvatar;
            actor_attr actor = avatar.attribute;
            actor.OnUlongChangeEvent.AddListener(OnUlongChange);
            actor.OnUIntChangeEvent.AddListener(OnUIntChange);
            actor.OnIntChangeEvent.AddListener(OnIntChange);
            int HPPro = (int)(avatar.HPRatio * m_HPBar.Max);
            // Both operands are cast to float so the ratio is not truncated to zero by integer
            // division; for example mp 30 and maxMP 120 give 0.25, which sets 25 on a bar whose
            // Max is 100.
            int MPPro = (int)(((float)actor.mp / (float)actor.maxMP) * m_MPBar.Max);
            m_HPBar.Value = HPPro;
            m_HPBarValue.text = actor.hp.ToString();
            m_MPBar.Value = MPPro;
            m_FightValue.text = actor.fightValue.ToString();
            m_LevelValue.text = actor.level.ToString();
        }

        void OnUlongChange(int key, ulong newvalue, ulong oldvalue)
        {
            PlayerAvatar avatar = GameState.PlayerAvatarControl.PlayerAvatar;
            NetWorkUnit.actor_def ActorDef = (NetWorkUnit.actor_def)key;
            switch (ActorDef)
            {
                case NetWorkUnit.actor_def.P_HP:
                    // The ratio is taken in double before narrowing to float; for example newvalue
                    // 250 and MAXHP 1000 give 0.25, and a bar Max of 200 animates to 50.
                    float HPPro = (float)((double)newvalue / (double)avatar.MAXHP);
                    m_HPBar.Animate((int)(HPPro * m_HPBar.Max), -1);
                    m_HPBarValue.text = newvalue.ToString();
                    break;
                default:
                    break;
            }
        }
        void OnUIntChange(int key, uint newvalue, uint oldvalue)
        {
            PlayerAvatar avatar = GameState.PlayerAvatarControl.PlayerAvatar;
            NetWorkUnit.actor_def ActorDef = (NetWorkUnit.actor_def)key;
            switch (ActorDef)
            {
                case NetWorkUnit.actor_def.P_MAXMP:
                    {
                        // The ratio is read entirely from the attribute object, not from newvalue,
                        // so a max change rescales the bar using the MP value the object holds at
                        // that moment.
                        float mpratio = (float)((double)avatar.attribute.mp / (double)avatar.attribute.maxMP);
                        m_MPBar.Animate((int)(mpratio * m_MPBar.Max), -1);
                    }
                    break;
                case NetWorkUnit.actor_def.P_MP:
                    {
                        float mpratio = (float)((double)newvalue / (double)avatar.attribute.maxMP);
                        m_MPBar.Animate((int)(mpratio * m_MPBar.Max), -1);
                    }
                    break;
                case NetWorkUnit.actor_def.P_FIGHT_VALUE:
                    m_FightValue.text = newvalue.ToString();
                    break;
                default:
                    break;
            }
        }

        void OnIntChange(int key, int newvalue, int oldvalue)
        {
            PlayerAvatar avatar = GameState.PlayerAvatarControl.PlayerAvatar;
            // Keys in this handler are read as creature_def rather than actor_def.
            NetWorkUnit.creature_def CreatureDef = (NetWorkUnit.creature_def)(key);
            switch (CreatureDef)
            {
                case NetWorkUnit.creature_def.P_LEVEL:
                    m_LevelValue.text = newvalue.ToString();
                    break;

                default:
                    break;
            }
        }


    }
}
