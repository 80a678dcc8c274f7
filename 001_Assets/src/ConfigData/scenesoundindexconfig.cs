/*
 * Row type for the scene sound index table: under each int id, model_sound_map as a list of int
 * lists, a default_sound_id and a jsonData string. CreateRawDataIntDictionary loads all rows and
 * Read parses one.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    public class scenesoundindexconfig : RawData<int>
    {
        public List<List<int>> model_sound_map;
        public int default_sound_id;
        public string jsonData;

        /// <summary>
        /// Falls back to config/rawdata/scenesoundindexconfig on a null or empty fileurl.
        /// </summary>
        public static RawDataIntDictionary<scenesoundindexconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<scenesoundindexconfig>("config/rawdata/scenesoundindexconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<scenesoundindexconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 4; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "2e5d41b6f87fd65b64f1050aeb6af982"; } }
        public override bool Read(RawFile file)
        {
            // Reads four values in fixed order, as MAXKEY 4 states, and returns true regardless of
            // content.
            id = RawFileReader.intRead(file);
            model_sound_map = RawFileReader.List_List_intRead(file);
            default_sound_id = RawFileReader.intRead(file);
            jsonData = RawFileReader.stringRead(file);
            return true;
        }
    }
}
