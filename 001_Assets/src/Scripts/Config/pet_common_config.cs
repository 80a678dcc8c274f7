/*
 * Holds one row of shared pet behavior settings. Read fills the raw values from file. DoneRead
 * then derives MinTeleportRange, MaxTeleportRange, SharedTargetAware and RetargetPlayerRadius by
 * scaling ints by 0.01 and squaring all of them except SharedTargetAware. Read does not set those
 * four, so they only hold meaningful values after DoneRead runs on a row whose follow_skill_radius
 * has at least two entries.
 */
using Debugger;
using System.Collections.Generic;

namespace ConfigData 
{
    /// <summary>
    /// ¹°∑º∑‰ÃÙ∏®÷˙
    /// </summary>
    public class pet_common_config : RawData<int>
    {
        // Begin properties
        public float MinTeleportRange;
        /// <summary>
        /// Like MinTeleportRange, this holds a squared value after DoneRead, so it must be compared
        /// with a squared distance, not a plain one.
        /// </summary>
        public float MaxTeleportRange;
        /// <summary>
        /// Not squared: after DoneRead this stays a linear value, shared_target_aware times 0.01.
        /// </summary>
        public float SharedTargetAware;
        public float RetargetPlayerRadius;


        /// <summary>
        /// ∏˙ÀÊ◊¥Ã¨˙∑µªÿ∏˙ÀÊÕÊº“µƒæ‡¿Î∑∂Œß
        /// </summary>
        public List<int> follow_skill_radius;

        /// <summary>
        /// Raw int source for RetargetPlayerRadius, which holds this value times 0.01 and then
        /// squared.
        /// </summary>
        public int retarget_player_radius;

        /// <summary>
        /// ∏¿µπ°˜∏¿µπ ±ª˙  √œ∂»:√Î
        /// </summary>
        public int help_resoponse;

        public List<int> help_weight;

        public List<List<int>> attack_habit_group;

        /// <summary>
        /// ¥Ù—‘æ≠∏Ê÷–∏Ù∏Ù√∂æŸ£¨ ÷⁄æŸæÕ”–«‚÷÷√∂æŸ¡À––,”¶∏√∑÷◊È∏ÓÃ–’‚—˘
        /// </summary>
        public int gossip_interval;

        /// <summary>
        /// ÕÊº“≈ÆµºæÕÕ¨ ± ß÷Ë—ıËƒ   √Î
        /// </summary>
        public int shared_target_aware;

        public float heal_hp_rate;

        public int heal_hp_interval;

        public int heal_hp_self_dst_base;

        public float heal_hp_player_ratio;

        /// <summary>
        /// …¡±‹◊Ó–°º‰∏Ù
        /// </summary>
        public float dodge_min_time;

        public float idle_to_losttarget;

        public override void DoneRead()
        {
            // follow_skill_radius needs at least two entries, or indexing throws; index 0 feeds
            // the minimum and index 1 the maximum. Each value is first scaled by 0.01, so 300
            // becomes 3.0.
            MinTeleportRange = follow_skill_radius[0] * 0.01f;
            MaxTeleportRange = follow_skill_radius[1] * 0.01f;
            // Squaring happens after scaling, so a raw 300 ends as 9.0 and a raw 800 as 64.0.
            MinTeleportRange = MinTeleportRange*MinTeleportRange;
            MaxTeleportRange = MaxTeleportRange*MaxTeleportRange;
            // shared_target_aware is only scaled: a raw 150 gives 1.5.
            SharedTargetAware = shared_target_aware * 0.01f;
            // retarget_player_radius follows the same pattern as the teleport ranges, scale and
            // then square: a raw 500 gives 5.0 and then 25.0.
            RetargetPlayerRadius = retarget_player_radius*0.01f;
            RetargetPlayerRadius = RetargetPlayerRadius*RetargetPlayerRadius;
        }

        // End of properties

        public static RawDataIntDictionary<pet_common_config> CreateRawDataIntDictionary(string fileurl = null)
        { 
            if (string.IsNullOrEmpty(fileurl)) {
                return new RawDataIntDictionary<pet_common_config>("config/rawdata/pet_common_config", MAXKEY, SPLITTER, CRC);
            }
            else {
                return new RawDataIntDictionary<pet_common_config>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }

        public static int MAXKEY { get { return 14; } }
		public static int SPLITTER { get { return 1; } }
		public static string CRC { get { return "b64bc4a2fe46d4023d0a427362e4c01d";} }

        /// <summary>
        /// Each reader call takes the next value from file, so this order is the row layout and
        /// must match the data column for column.
        /// </summary>
        public override bool Read(RawFile file) 
        { 
            base.id = RawFileReader.intRead(file);
            follow_skill_radius = RawFileReader.List_intRead(file);
            retarget_player_radius = RawFileReader.intRead(file);
            help_resoponse = RawFileReader.intRead(file);
            help_weight = RawFileReader.List_intRead(file);
            attack_habit_group = RawFileReader.List_List_intRead(file);
            gossip_interval = RawFileReader.intRead(file);
            shared_target_aware = RawFileReader.intRead(file);
            // heal_hp_rate, heal_hp_player_ratio, dodge_min_time and idle_to_losttarget use
            // floatRead; every other value here is an int or an int list.
            heal_hp_rate = RawFileReader.floatRead(file);
            heal_hp_interval = RawFileReader.intRead(file);
            heal_hp_self_dst_base = RawFileReader.intRead(file);
            heal_hp_player_ratio = RawFileReader.floatRead(file);
            dodge_min_time = RawFileReader.floatRead(file);
            idle_to_losttarget = RawFileReader.floatRead(file);

            return true;
        }
    }
}
