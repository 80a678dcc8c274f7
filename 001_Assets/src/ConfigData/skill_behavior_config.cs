/*
 * Row type for skill behaviors: a behavior string plus two lists of key/value parameter objects,
 * one list with int values and one with float values. Read fills id, behavior and both lists using
 * RawFileReader readers specific to these parameter classes. CreateRawDataIntDictionary loads the
 * table.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    /// <summary>
    /// Key/value pair stored in fParam; the int-valued counterpart below is stored in nParam.
    /// </summary>
    public class skill_behavior_config_floatParam
    {
        public string key;
        public float value;
    }

    public class skill_behavior_config_intParam
    {
        public string key;
        public int value;
    }

    public class skill_behavior_config : RawData<int>
    {
        public string behavior;
        public List<skill_behavior_config_intParam> nParam;
        public List<skill_behavior_config_floatParam> fParam;

        public static RawDataIntDictionary<skill_behavior_config> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<skill_behavior_config>("config/rawdata/skill_behavior_config", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<skill_behavior_config>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 4; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "6c872471e01d516a0e2dd566545f7ffd"; } }
        public override bool Read(RawFile file)
        {
            // nParam is read before fParam, so the int pairs come first in each row. MAXKEY 4
            // counts the four values.
            id = RawFileReader.intRead(file);
            behavior = RawFileReader.stringRead(file);
            nParam = RawFileReader.List_skill_behavior_config_intParamRead(file);
            fParam = RawFileReader.List_skill_behavior_config_floatParamRead(file);
            return true;
        }
    }
}
