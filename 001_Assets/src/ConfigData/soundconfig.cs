/*
 * Row type for sound entries: bundle and asset names, a playWhenDownloaded flag and a jsonData
 * string under each int id. CreateRawDataIntDictionary loads the table and Read parses one row.
 */
namespace ConfigData
{
    public class soundconfig : RawData<int>
    {
        public string bundleName;
        public string assetName;
        public bool playWhenDownloaded;
        public string jsonData;

        /// <summary>
        /// A null or empty fileurl loads config/rawdata/soundconfig.
        /// </summary>
        public static RawDataIntDictionary<soundconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<soundconfig>("config/rawdata/soundconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<soundconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 5; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "bad73536774aefbd7e08b09724597d92"; } }
        public override bool Read(RawFile file)
        {
            // Two strings, a bool and a string follow id in this order, five values in all,
            // matching MAXKEY.
            id = RawFileReader.intRead(file);
            bundleName = RawFileReader.stringRead(file);
            assetName = RawFileReader.stringRead(file);
            playWhenDownloaded = RawFileReader.boolRead(file);
            jsonData = RawFileReader.stringRead(file);
            return true;
        }
    }
}
