/*
 * Row type for the wingshowconfig table: a ShowTime int list, an isNeedFade flag and a jsonData
 * string under each int id. CreateRawDataIntDictionary loads all rows and Read parses one.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    public class wingshowconfig : RawData<int>
    {
        public List<int> ShowTime;
        public bool isNeedFade;
        public string jsonData;

        /// <summary>
        /// A null or empty fileurl selects config/rawdata/wingshowconfig.
        /// </summary>
        public static RawDataIntDictionary<wingshowconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<wingshowconfig>("config/rawdata/wingshowconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<wingshowconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 4; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "0c5807ba13cee1604ce943d8bf449dab"; } }
        public override bool Read(RawFile file)
        {
            // Reads four values in this order, matching MAXKEY 4, and returns true whatever was
            // read.
            id = RawFileReader.intRead(file);
            ShowTime = RawFileReader.List_intRead(file);
            isNeedFade = RawFileReader.boolRead(file);
            jsonData = RawFileReader.stringRead(file);
            return true;
        }
    }
}
