/*
 * Describes one row of the pet talent table and how it is loaded. CreateRawDataIntDictionary
 * creates a RawDataIntDictionary over the raw file, and Read fills the fields of a single row in a
 * fixed sequence. MAXKEY is 18, matching the values Read takes: id and 17 fields.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    public class pettalentconfig : RawData<int>
    {
        public string nane;
        public int candelflag;
        public List<List<float>> changeAttr;
        public List<float> dead_parm;
        public float relive_fee_pram;
        public List<float> fubenout_param;
        public int talk;
        public int battleRangeDelay;
        public int battleRange;
        public int awareRange;
        public int ch2ptDelay;
        public int ch2ptChance;
        public int dodgeRate;
        public List<int> dodgeDelay;
        public int callHelp;
        public int helpOtherChance;
        public int ch2followRange;

        /// <summary>
        /// A null or empty fileurl selects config/rawdata/pettalentconfig; otherwise the caller's
        /// path is used. MAXKEY, SPLITTER and CRC are the same either way.
        /// </summary>
        public static RawDataIntDictionary<pettalentconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<pettalentconfig>("config/rawdata/pettalentconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<pettalentconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 18; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "9c3e453a7d54523c7ae38cb5511e6a60"; } }
        public override bool Read(RawFile file)
        {
            // Values are consumed in order from file and mix ints, floats, a string and lists, so
            // the reader on each line must match the value at that position. Reordering or
            // retyping a line would misread everything after it. Returns true whatever was read.
            id = RawFileReader.intRead(file);
            nane = RawFileReader.stringRead(file);
            candelflag = RawFileReader.intRead(file);
            changeAttr = RawFileReader.List_List_floatRead(file);
            dead_parm = RawFileReader.List_floatRead(file);
            relive_fee_pram = RawFileReader.floatRead(file);
            fubenout_param = RawFileReader.List_floatRead(file);
            talk = RawFileReader.intRead(file);
            battleRangeDelay = RawFileReader.intRead(file);
            battleRange = RawFileReader.intRead(file);
            awareRange = RawFileReader.intRead(file);
            ch2ptDelay = RawFileReader.intRead(file);
            ch2ptChance = RawFileReader.intRead(file);
            dodgeRate = RawFileReader.intRead(file);
            dodgeDelay = RawFileReader.List_intRead(file);
            callHelp = RawFileReader.intRead(file);
            helpOtherChance = RawFileReader.intRead(file);
            ch2followRange = RawFileReader.intRead(file);
            return true;
        }
    }
}
