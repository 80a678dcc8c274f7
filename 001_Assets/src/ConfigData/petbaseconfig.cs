/*
 * Defines one row of the pet base table and how it is loaded. CreateRawDataIntDictionary builds a
 * RawDataIntDictionary over the raw data file and passes it the MAXKEY, SPLITTER and CRC values
 * declared here. Read fills one row by taking values from a RawFile one after another. MAXKEY is
 * 19, which equals the number of values Read consumes: the inherited id plus 18 fields.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    public class petbaseconfig : RawData<int>
    {
        public int type;
        public int sex;
        public string name;
        public int PetID;
        public string comment;
        public int modelID;
        public int headIcon;
        public List<int> base_attr;
        public List<List<int>> quality_init_range;
        public List<int> base_attr_limit;
        public List<int> musthavetalent;
        public List<List<int>> randtalent;
        public List<List<List<int>>> ablity_odds;
        public List<int> normalskilllist;
        public List<int> skilllist;
        public int ai;
        public int attackrange;
        public List<int> equitlist;

        /// <summary>
        /// A null or empty fileurl falls back to the built-in path config/rawdata/petbaseconfig,
        /// and any other string is used as given. Both branches pass the same MAXKEY, SPLITTER and
        /// CRC.
        /// </summary>
        public static RawDataIntDictionary<petbaseconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<petbaseconfig>("config/rawdata/petbaseconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<petbaseconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 19; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "55899964ff33caad77c03558f9aebf97"; } }
        public override bool Read(RawFile file)
        {
            // Each call takes the next value from file, so these lines follow the column order of
            // the data. Moving one line would shift every later field onto another column's value.
            // The method returns true without checking what was read.
            id = RawFileReader.intRead(file);
            type = RawFileReader.intRead(file);
            sex = RawFileReader.intRead(file);
            name = RawFileReader.stringRead(file);
            PetID = RawFileReader.intRead(file);
            comment = RawFileReader.stringRead(file);
            modelID = RawFileReader.intRead(file);
            headIcon = RawFileReader.intRead(file);
            base_attr = RawFileReader.List_intRead(file);
            quality_init_range = RawFileReader.List_List_intRead(file);
            base_attr_limit = RawFileReader.List_intRead(file);
            musthavetalent = RawFileReader.List_intRead(file);
            randtalent = RawFileReader.List_List_intRead(file);
            ablity_odds = RawFileReader.List_List_List_intRead(file);
            normalskilllist = RawFileReader.List_intRead(file);
            skilllist = RawFileReader.List_intRead(file);
            ai = RawFileReader.intRead(file);
            attackrange = RawFileReader.intRead(file);
            equitlist = RawFileReader.List_intRead(file);
            return true;
        }
    }
}
