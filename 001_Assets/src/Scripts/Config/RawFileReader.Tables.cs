/*
 * Reads the config tables' nested record types from a RawFile. Each reader hands the shared
 * ListRead helper of RawFileReader a lambda that builds one record, and ListRead calls it once per
 * counted item. A field read out of turn shifts every later value in the stream.
 */
using System.Collections.Generic;

namespace ConfigData
{
    public static partial class RawFileReader
    {
        // The tables' own column types: their fields in order.
        public static List<strIntData> List_strIntDataRead(RawFile file)
        {
            // Each record is a string followed by an int. A count of zero gives null, not an empty
            // list.
            return ListRead(file, f => new strIntData { sval = f.ReadString(), ival = f.ReadInt() });
        }

        public static List<shaderconfig_color> List_shaderconfig_colorRead(RawFile file)
        {
            // The value is itself a counted float list, so each color record holds a name, then a
            // count, then that many floats.
            return ListRead(file, f => new shaderconfig_color { name = f.ReadString(), value = List_floatRead(f) });
        }

        public static List<shaderconfig_floats> List_shaderconfig_floatsRead(RawFile file)
        {
            return ListRead(file, f => new shaderconfig_floats { name = f.ReadString(), value = f.ReadFloat() });
        }

        public static List<skill_behavior_config_intParam> List_skill_behavior_config_intParamRead(RawFile file)
        {
            return ListRead(file, f => new skill_behavior_config_intParam { key = f.ReadString(), value = f.ReadInt() });
        }

        public static List<skill_behavior_config_floatParam> List_skill_behavior_config_floatParamRead(RawFile file)
        {
            return ListRead(file, f => new skill_behavior_config_floatParam { key = f.ReadString(), value = f.ReadFloat() });
        }

        public static List<triggerconfig_cond> List_triggerconfig_condRead(RawFile file)
        {
            return ListRead(file, f => new triggerconfig_cond { type = f.ReadInt(), param = List_intRead(f) });
        }

        public static List<triggerconfig_result> List_triggerconfig_resultRead(RawFile file)
        {
            return ListRead(file, f => new triggerconfig_result { type = f.ReadInt(), param = List_intRead(f) });
        }
    }
}
