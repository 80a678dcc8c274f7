/*
 * Row type for the quality table: each row is an int id followed by three strings, which Read
 * takes in that order. CreateRawDataIntDictionary loads the rows into a RawDataIntDictionary.
 */
namespace ConfigData
{
    public class qualityconfig : RawData<int>
    {
        public string assetbundleName;
        public string imageName;
        public string nameColor;

        /// <summary>
        /// A null or empty fileurl means the default config/rawdata/qualityconfig path.
        /// </summary>
        public static RawDataIntDictionary<qualityconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<qualityconfig>("config/rawdata/qualityconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<qualityconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 4; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "351707803684be3a1e31beca3a621f47"; } }
        public override bool Read(RawFile file)
        {
            // Reads id and the three strings in column order; MAXKEY of 4 counts these four
            // values.
            id = RawFileReader.intRead(file);
            assetbundleName = RawFileReader.stringRead(file);
            imageName = RawFileReader.stringRead(file);
            nameColor = RawFileReader.stringRead(file);
            return true;
        }
    }
}
