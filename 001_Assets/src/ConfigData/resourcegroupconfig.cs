/*
 * Row type for the resource group table, holding a pack id, a group id and a bundle name under
 * each int key. CreateRawDataIntDictionary loads the table and Read parses one row.
 */
namespace ConfigData
{
    public class resourcegroupconfig : RawData<int>
    {
        public int packId;
        public int groupId;
        public string bundleName;

        /// <summary>
        /// Falls back to config/rawdata/resourcegroupconfig when fileurl is null or empty.
        /// </summary>
        public static RawDataIntDictionary<resourcegroupconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<resourcegroupconfig>("config/rawdata/resourcegroupconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<resourcegroupconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 4; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "9ea8679c80c109e61106f8570611c84a"; } }
        public override bool Read(RawFile file)
        {
            // Three ints then one string, in file order, giving four values as MAXKEY states.
            id = RawFileReader.intRead(file);
            packId = RawFileReader.intRead(file);
            groupId = RawFileReader.intRead(file);
            bundleName = RawFileReader.stringRead(file);
            return true;
        }
    }
}
