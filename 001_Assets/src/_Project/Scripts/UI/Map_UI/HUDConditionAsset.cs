/*
 * Decides, for one entity type, whether a creature's HUD shows its name and its HP bar. Each is
 * shown when any condition in its enabled set holds for the creature. The sets are built lazily
 * from the serialized lists and can be switched at runtime. ResetHUDCondition drops them, so the
 * next access rebuilds them from the lists and any runtime switches are lost.
 */
using System;
using System.Collections.Generic;
using GameLogic;
using GameState;

namespace VELNOZO
{
    /// <summary>
    /// Unity serializes enum lists by number, so renumbering these values would remap saved assets.
    /// </summary>
    public enum HUDConditionType
    {
        eAlways = 0,
        eMainPlayer = 1,
        eSelected = 2,
        eHurt = 3,
        eFriendly = 4,
        eEnemy = 5,
        eRedName = 6,
    }

    [Serializable]
    public class HUDConditionAsset
    {
        public ConfigData.eEntityType entityType;
        public List<HUDConditionType> nameConditions = new List<HUDConditionType>();
        public List<HUDConditionType> hpbarConditions = new List<HUDConditionType>();

        /// <summary>
        /// Lazy copies of the lists; runtime switches edit these copies, never the lists.
        /// </summary>
        private HashSet<HUDConditionType> mNameEnabled;
        private HashSet<HUDConditionType> mHpbarEnabled;

        private HashSet<HUDConditionType> NameEnabled
        {
            get
            {
                if (mNameEnabled == null)
                {
                    // Built on first use; duplicate entries in the list collapse into one.
                    mNameEnabled = new HashSet<HUDConditionType>(nameConditions);
                }
                return mNameEnabled;
            }
        }

        private HashSet<HUDConditionType> HpbarEnabled
        {
            get
            {
                if (mHpbarEnabled == null)
                {
                    mHpbarEnabled = new HashSet<HUDConditionType>(hpbarConditions);
                }
                return mHpbarEnabled;
            }
        }

        public void Apply(Creature so)
        {
            if (so == null || !so.HasHUD)
            {
                return;
            }
            HUDComponent hud = so.GetHudNode();
            if (hud == null)
            {
                return;
            }
            // An empty set has nothing that holds, so the name is hidden.
            hud.SetNameVisible(AnyHolds(NameEnabled, so));
            if (AnyHolds(HpbarEnabled, so))
            {
                // A MAXHP of 0 gives an empty bar instead of dividing by zero; HP 30 of 120 gives
                // 0.25.
                float f = so.MAXHP == 0 ? 0f : (float)so.HP / so.MAXHP;
                hud.ShowHPBar(f, false);
            }
            else
            {
                hud.HideHP(false);
            }
        }

        public void EnableHUDNameCondition(HUDCondtionSwitch sw)
        {
            Switch(NameEnabled, sw);
        }

        public void EnableHUDHpbarCondition(HUDCondtionSwitch sw)
        {
            Switch(HpbarEnabled, sw);
        }

        public void ResetHUDCondition()
        {
            // Forces both sets to rebuild from the serialized lists on the next access.
            mNameEnabled = null;
            mHpbarEnabled = null;
        }

        private static void Switch(HashSet<HUDConditionType> set, HUDCondtionSwitch sw)
        {
            // HashSet Add and Remove do nothing when the type is already present or absent, so
            // repeating a switch changes nothing.
            if (sw.enable)
            {
                set.Add(sw.type);
            }
            else
            {
                set.Remove(sw.type);
            }
        }

        private static bool AnyHolds(HashSet<HUDConditionType> set, Creature so)
        {
            foreach (HUDConditionType type in set)
            {
                if (Holds(type, so))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Holds(HUDConditionType type, Creature so)
        {
            // Without a player, every player-relative case below is false.
            PlayerAvatar player = PlayerAvatarControl.HasPlayer ? PlayerAvatarControl.PlayerAvatar : null;
            switch (type)
            {
                case HUDConditionType.eAlways:
                    return true;
                case HUDConditionType.eMainPlayer:
                    return player != null && object.ReferenceEquals(player, so);
                case HUDConditionType.eSelected:
                    return player != null && object.ReferenceEquals(player.CurrentTarget, so);
                case HUDConditionType.eHurt:
                    // Needs no player: a creature holds this whenever HP is below MAXHP.
                    return so.HP < so.MAXHP;
                case HUDConditionType.eFriendly:
                    // Excludes the player itself even when IsFriendly would accept it.
                    return player != null && !object.ReferenceEquals(player, so) && player.IsFriendly(so);
                case HUDConditionType.eEnemy:
                    return player != null && player.IsEnemy(so);
                case HUDConditionType.eRedName:
                    Avatar avatar = so as Avatar;
                    HUDCanvasConditionConfig config = HUDCanvasConditionConfig.Instance;
                    // False when the creature is not an Avatar, or when its attribute or the
                    // config is missing.
                    return avatar != null && avatar.attribute != null && config != null
                        && avatar.attribute.pkValue >= config.GoodEvilThresholdToRed;
            }
            // Any value not handled above counts as not holding.
            return false;
        }
    }
}
