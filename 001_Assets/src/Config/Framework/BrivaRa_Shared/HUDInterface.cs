// HUDInterface.cs
using UnityEngine;
using GameLogic;

namespace Framework
{
    public static class HUDInterface
    {
        /// <summary>
        /// Filled on the first GetOption call and then reused, so changes made through
        /// ChangeHUDOption stay in memory on the same row objects for later reads.
        /// </summary>
        private static ConfigData.RawDataIntDictionary<ConfigData.entity_hud_option> _mEntity_hud_option;
        [LuaInterface.NoToLuaAttribute]
        public static ConfigData.RawDataIntDictionary<ConfigData.entity_hud_option> GetOption()
        {
            // The first call creates the dictionary and reads every row at once; each later call
            // returns that same instance without reading again.
            if (_mEntity_hud_option == null)
            {
                _mEntity_hud_option = ConfigData.entity_hud_option.CreateRawDataIntDictionary();
                _mEntity_hud_option.ReadAll();

            }
            return _mEntity_hud_option;
        }

        [LuaInterface.NoToLuaAttribute]
        public static eHUD_DisplayFlag HUD_Name_DisplayFlag
        {
            get { return HUDInterface.mHUD_Name_DisplayFlag; }
            set { HUDInterface.mHUD_Name_DisplayFlag = value; }
        }
        /// <summary>
        /// Default for names: shown only when the entity is selected.
        /// </summary>
        private static eHUD_DisplayFlag mHUD_Name_DisplayFlag = eHUD_DisplayFlag.eOnSelect;

        [LuaInterface.NoToLuaAttribute]
        public static eHUD_DisplayFlag HUD_HP_DisplayFlag
        {
            get { return HUDInterface.mHUD_HP_DisplayFlag; }
            set { HUDInterface.mHUD_HP_DisplayFlag = value; }
        }
        /// <summary>
        /// Default for HP bars: shown on selection or when the entity takes harm.
        /// </summary>
        private static eHUD_DisplayFlag mHUD_HP_DisplayFlag = eHUD_DisplayFlag.eOnSelect_OnHarm;

     
        public static void ChangeHUDOption(int entityType, int hp_flag, int name_flag, bool overriding)
        {
            var option = GetOption();
            var d = option.Get(entityType, true);
            d.hp_flag = hp_flag;
            d.name_flag = name_flag;
            d.overriding = overriding;

            // Runs after all three fields are written, so the refresh for this entity type sees
            // the complete new option.
            EntityManager.Instance.RefreshHUDDisplay((int)entityType);

        }
    }

}
