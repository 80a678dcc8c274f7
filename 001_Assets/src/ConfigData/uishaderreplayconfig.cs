/*
 * Row type pairing a defaultKey string with a replayKey string under each int id.
 * CreateRawDataIntDictionary loads it and Read parses it.
 */
namespace ConfigData
{
    public class uishaderreplayconfig : RawData<int>
    {
        public string defaultKey;
        public string replayKey;

        /// <summary>
        /// With fileurl null or empty, the path config/rawdata/uishaderreplayconfig is used.
        /// </summary>
        public static RawDataIntDictionary<uishaderreplayconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<uishaderreplayconfig>("config/rawdata/uishaderreplayconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<uishaderreplayconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 3; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "59e638de485d0b72673fa5a70d3139cc"; } }
        public override bool Read(RawFile file)
        {
            // Reads id, then defaultKey, then replayKey; MAXKEY 3 counts these three values.
            id = RawFileReader.intRead(file);
            defaultKey = RawFileReader.stringRead(file);
            replayKey = RawFileReader.stringRead(file);
            return true;
        }
    }
}
