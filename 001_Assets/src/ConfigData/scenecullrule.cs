/*
 * Row type for scene cull rules: a name, an entity type, a radius and a max count under each int
 * id. CreateRawDataIntDictionary loads the table and Read parses one row.
 */
namespace ConfigData
{
    public class scenecullrule : RawData<int>
    {
        public string name;
        public int entityType;
        public int radius;
        public int maxCount;

        /// <summary>
        /// A null or empty fileurl uses config/rawdata/scenecullrule.
        /// </summary>
        public static RawDataIntDictionary<scenecullrule> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<scenecullrule>("config/rawdata/scenecullrule", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<scenecullrule>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 5; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "afa7d4258d4f725d9434987530bc1fbb"; } }
        public override bool Read(RawFile file)
        {
            // Three int columns follow the name back to back, so only their position tells them
            // apart. MAXKEY 5 counts id plus four fields.
            id = RawFileReader.intRead(file);
            name = RawFileReader.stringRead(file);
            entityType = RawFileReader.intRead(file);
            radius = RawFileReader.intRead(file);
            maxCount = RawFileReader.intRead(file);
            return true;
        }
    }
}
