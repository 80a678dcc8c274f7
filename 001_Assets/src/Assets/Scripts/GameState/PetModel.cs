/*
 * Holds the pet configuration tables and answers lookups by ID for base data, AI settings,
 * property bases, talents and shared settings. The constructor builds every dictionary: three from
 * raw-data paths with each config type's key limit, splitter and CRC, and two through the types'
 * own factory methods. The shared pet settings row is read once there under key 0, and the static
 * heal-ratio accessor reads that row through the singleton instance. Other methods read from the
 * dictionaries and add small derivations such as icon names and a fallback AI row.
 */
using System.Collections.Generic;

namespace GameState
{
    public class PetModel : UnityCommon.Singleton<PetModel>
    {
        private ConfigData.RawDataIntDictionary<ConfigData.petbaseconfig> mPetbaseconfig;
        private ConfigData.RawDataIntDictionary<ConfigData.petaiconfig> mPetaiconfig;
        private ConfigData.RawDataIntDictionary<ConfigData.pet_property_base_conf> mPetPopertyBaseConf;
        private ConfigData.RawDataIntDictionary<ConfigData.pettalentconfig> mPetTalentConfig;
        private ConfigData.RawDataIntDictionary<ConfigData.pet_common_config> mPetCommonConfigDict;
        public enum PetType
        {
            pet = 0,
            sanxiu = 1,
            shenshou = 3,
        };
            private bool pettalckread;
        private bool isPetQualityread;
        public ConfigData.pet_common_config mPetCommonConfig;    //伙伴公共表
        
        public PetModel()
        {
            mPetbaseconfig = new ConfigData.RawDataIntDictionary<ConfigData.petbaseconfig>("config/rawdata/petbaseconfig",
                ConfigData.petbaseconfig.MAXKEY, ConfigData.petbaseconfig.SPLITTER, ConfigData.petbaseconfig.CRC);
            mPetaiconfig = new ConfigData.RawDataIntDictionary<ConfigData.petaiconfig>("config/rawdata/petaiconfig",
                ConfigData.petaiconfig.MAXKEY, ConfigData.petaiconfig.SPLITTER, ConfigData.petaiconfig.CRC);
            mPetPopertyBaseConf = new ConfigData.RawDataIntDictionary<ConfigData.pet_property_base_conf>("config/rawdata/pet_property_base_conf",
                ConfigData.pet_property_base_conf.MAXKEY, ConfigData.pet_property_base_conf.SPLITTER, ConfigData.pet_property_base_conf.CRC);
            mPetTalentConfig = ConfigData.pettalentconfig.CreateRawDataIntDictionary(null);
            mPetCommonConfigDict = ConfigData.pet_common_config.CreateRawDataIntDictionary(null);
            // Read once here under key 0 and kept in a public field, so later readers see this row
            // unless something assigns the field.
            mPetCommonConfig = mPetCommonConfigDict.Get(0, true);
        }
        private string[] PetAbilityNames = { "采集", "炼丹", "炼器", "炼符", "驯养" };
        /// <summary>
        /// Only IDs 1 to 5 map to a name, at index abilityID - 1; for example 3 gives index 2, the
        /// third entry. Zero, negatives and 6 or more return null.
        /// </summary>
        public string GetPetAbilityName(int abilityID)
        {
            return abilityID < 6 && abilityID > 0 ? PetAbilityNames[abilityID - 1] : null;
        }

        public ConfigData.RawDataIntDictionary<ConfigData.petbaseconfig> PetBaseConfig
        {
            set { mPetbaseconfig = value; }
            get { return mPetbaseconfig; }
        }

        public ConfigData.RawDataIntDictionary<ConfigData.petaiconfig> PetAIConfig
        {
            set { mPetaiconfig = value; }
            get { return mPetaiconfig; }
        }
        
        public ConfigData.petbaseconfig GetPetbaseInfo(int PetID)
        {
            return mPetbaseconfig.Get(PetID, true);
        }

        public ConfigData.pet_property_base_conf GetPetPopertyBaseConf(int id)
        {
            return mPetPopertyBaseConf.Get(id, true);
        }

        public ConfigData.pettalentconfig GetTalent(int id)
        {
            return mPetTalentConfig.Get(id, true);
        }
        
        HashSet<int> mPetInTheBattleField = new HashSet<int>();

        public static float GetAIHealRatio()
        {
            // Goes through the singleton's Instance(), so the constructor's key-0 row supplies
            // this value.
            return UnityCommon.Singleton<PetModel>.Instance().mPetCommonConfig.heal_hp_rate;
        }

        public string GetPetIconNameById(int petId)
        {
            var iconId = GetPetbaseInfo(petId).headIcon;
            // Builds the sprite name from the base row's head icon, so headIcon 12 gives
            // "icon_head_12".
            return string.Format("icon_head_{0}", iconId);
        }

        public ConfigData.petaiconfig GetAIConfig(int id, int defaultid)
        {
            // ReadAll runs on every call, before the lookups.
            mPetaiconfig.ReadAll();
            
            var config = mPetaiconfig.Get(id, false);
            if (config == null)
            {
                // Used only when the lookup for id returns null; the fallback lookup passes true
                // where the first passed false.
                config = mPetaiconfig.Get(defaultid, true);
            }
            return config;
        }


        public void InitConfig()
        {
            // Each of the four lookups uses key 0 and the results are discarded. The
            // shared-settings dictionary is not touched here because the constructor already read
            // it.
            mPetbaseconfig.Get(0, false);
            mPetaiconfig.Get(0, false);
            mPetPopertyBaseConf.Get(0, false);
            mPetTalentConfig.Get(0, false);
        }
    }

}
