/*
 * Row type mapping an int id to an int group. CreateRawDataIntDictionary loads it and Read parses
 * it as two ints, with MAXKEY set to 2 to match.
 */
namespace ConfigData
{
    public class scenegroupconfig : RawData<int>
    {
        public int group;

        /// <summary>
        /// Without a fileurl, or with an empty one, the path config/rawdata/scenegroupconfig is
        /// used.
        /// </summary>
        public static RawDataIntDictionary<scenegroupconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<scenegroupconfig>("config/rawdata/scenegroupconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<scenegroupconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 2; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "b89d105a5dd1d874233ada8bf1e71cd5"; } }
        public override bool Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            group = RawFileReader.intRead(file);
            return true;
        }
    }
}
