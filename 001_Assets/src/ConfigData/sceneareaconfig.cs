/*
 * Row type for the scene area table: an int id with two int lists, a float list and a string.
 * CreateRawDataIntDictionary loads the table into a RawDataIntDictionary, and Read parses one row.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    public class sceneareaconfig : RawData<int>
    {
        public List<int> ranges;
        public List<int> attributes;
        public List<float> color;
        public string jsonData;

        /// <summary>
        /// A null or empty fileurl picks config/rawdata/sceneareaconfig.
        /// </summary>
        public static RawDataIntDictionary<sceneareaconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<sceneareaconfig>("config/rawdata/sceneareaconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<sceneareaconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 5; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "87b8ae75ececb68f13d26a8fc063ff0d"; } }
        public override bool Read(RawFile file)
        {
            // MAXKEY 5 counts the five values read here. Keep this order, since each call takes
            // the next value from file.
            id = RawFileReader.intRead(file);
            ranges = RawFileReader.List_intRead(file);
            attributes = RawFileReader.List_intRead(file);
            color = RawFileReader.List_floatRead(file);
            jsonData = RawFileReader.stringRead(file);
            return true;
        }
    }
}
