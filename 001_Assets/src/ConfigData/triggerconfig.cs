/*
 * Row type for triggers: int settings such as areaId, maxNum and cooldown, plus a list of
 * condition entries and a list of result entries. Each entry holds an int type and an int param
 * list. CreateRawDataIntDictionary loads the table and Read fills a row in fixed order.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    /// <summary>
    /// Condition entry. It has the same shape as triggerconfig_result but is a separate type with
    /// its own list reader.
    /// </summary>
    public class triggerconfig_cond
    {
        public int type;
        public List<int> param;
    }

    public class triggerconfig_result
    {
        public int type;
        public List<int> param;
    }

    public class triggerconfig : RawData<int>
    {
        public int type;
        public int areaId;
        public int maxNum;
        public int cooldown;
        public int triggerType;
        public List<triggerconfig_cond> condition;
        public int tarType;
        public int defaultOpen;
        public List<triggerconfig_result> result;

        public static RawDataIntDictionary<triggerconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<triggerconfig>("config/rawdata/triggerconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<triggerconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 10; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "8528c68c09f774c4ccebf7c61720ff14"; } }
        public override bool Read(RawFile file)
        {
            // condition is read between triggerType and tarType, and result comes last, giving ten
            // values in all as MAXKEY states. Returns true whatever was read.
            id = RawFileReader.intRead(file);
            type = RawFileReader.intRead(file);
            areaId = RawFileReader.intRead(file);
            maxNum = RawFileReader.intRead(file);
            cooldown = RawFileReader.intRead(file);
            triggerType = RawFileReader.intRead(file);
            condition = RawFileReader.List_triggerconfig_condRead(file);
            tarType = RawFileReader.intRead(file);
            defaultOpen = RawFileReader.intRead(file);
            result = RawFileReader.List_triggerconfig_resultRead(file);
            return true;
        }
    }
}
