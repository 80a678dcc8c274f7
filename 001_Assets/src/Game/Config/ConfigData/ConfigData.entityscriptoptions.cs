namespace ConfigData
{
    using System.Collections.Generic;
    using NetWorkUnit;

    // What a kind of entity does when it spawns (in C#, or in its Lua script when createEntityInLua):
    // spawnSteps switch the spawn stages (components, properties, visibility/shadow, AI and camp, -,
    // finish), events the Lua callbacks, and the *_lua_should_care lists the attributes, buffs and
    // effects passed to Lua (an empty list means none).
    public class entityscriptoptions : RawData<int>
    {
        public const int SpawnStepCount = 6;

        public bool createEntityInLua;
        public List<bool> events;
        public List<bool> spawnSteps;
        public int behaviorCount;
        public bool collider2D;
        public bool collider3D;
        public int shadowType;
        public List<int> totable_options;
        public HashSet<int> attr_change_event_lookup;
        public HashSet<int> buff_lua_should_care_lookup;
        public HashSet<int> buff_effect_lua_should_care_lookup;
        public HashSet<int> buff_groupId_lua_should_care_lookup;
        public HashSet<int> eff_lua_should_care_lookup;

        public static RawDataIntDictionary<entityscriptoptions> CreateRawDataIntDictionary(string fileurl = null)
        {
            return new RawDataIntDictionary<entityscriptoptions>(string.IsNullOrEmpty(fileurl) ? "config/rawdata/entityscriptoptions" : fileurl, MAXKEY, SPLITTER, CRC);
        }

        public static int MAXKEY
        {
            get { return 14; }
        }

        public static int SPLITTER
        {
            get { return 1; }
        }

        public static string CRC
        {
            get { return string.Empty; }
        }

        public override bool Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            createEntityInLua = RawFileReader.boolRead(file);
            events = ToFlags(RawFileReader.List_intRead(file), 0);
            spawnSteps = ToFlags(RawFileReader.List_intRead(file), SpawnStepCount);
            behaviorCount = RawFileReader.intRead(file);
            collider2D = RawFileReader.boolRead(file);
            collider3D = RawFileReader.boolRead(file);
            shadowType = RawFileReader.intRead(file);
            totable_options = RawFileReader.List_intRead(file);
            attr_change_event_lookup = ToLookup(RawFileReader.List_intRead(file));
            buff_lua_should_care_lookup = ToLookup(RawFileReader.List_intRead(file));
            buff_effect_lua_should_care_lookup = ToLookup(RawFileReader.List_intRead(file));
            buff_groupId_lua_should_care_lookup = ToLookup(RawFileReader.List_intRead(file));
            eff_lua_should_care_lookup = ToLookup(RawFileReader.List_intRead(file));
            return true;
        }

        // Whether the Lua script cares about this buff: by its id, by one of its effects' types, or
        // by the group of its config.
        public bool CheckToLua(otherPlayerbufferStruct buf)
        {
            if (buf == null)
            {
                return false;
            }
            if (buff_lua_should_care_lookup != null && buff_lua_should_care_lookup.Contains(buf.id))
            {
                return true;
            }
            if (buff_effect_lua_should_care_lookup != null && buf.effects != null)
            {
                for (int i = 0; i < buf.effects.Count; ++i)
                {
                    if (buf.effects[i] != null && buff_effect_lua_should_care_lookup.Contains(buf.effects[i].type))
                    {
                        return true;
                    }
                }
            }
            if (buff_groupId_lua_should_care_lookup != null)
            {
                buffconfig config = GameState.BufferModel.Instance().GetBuffer(buf.id);
                if (config != null && buff_groupId_lua_should_care_lookup.Contains(config.groupId))
                {
                    return true;
                }
            }
            return false;
        }

        private static List<bool> ToFlags(List<int> values, int minCount)
        {
            var flags = new List<bool>();
            if (values != null)
            {
                for (int i = 0; i < values.Count; ++i)
                {
                    flags.Add(values[i] != 0);
                }
            }
            while (flags.Count < minCount)
            {
                flags.Add(false);
            }
            return flags;
        }

        private static HashSet<int> ToLookup(List<int> values)
        {
            return values == null || values.Count == 0 ? null : new HashSet<int>(values);
        }
    }
}
