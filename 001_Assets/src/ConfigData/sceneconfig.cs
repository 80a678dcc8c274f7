/*
 * Row type for the scene table, the widest in this set: 41 values per row, covering ints, strings,
 * bools, int lists and one list of int lists. CreateRawDataIntDictionary builds the
 * RawDataIntDictionary over the raw data file, and Read fills a row field by field in a fixed
 * order. MAXKEY is 41, equal to the number of values Read consumes, id included.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    public class sceneconfig : RawData<int>
    {
        public int minlevel;
        public string scencename;
        public int mapfilename;
        public int scenedataname;
        public bool noSelectLine;
        public List<int> npc;
        public List<int> refreshList;
        public int defaultDirection;
        public List<int> relive;
        public List<int> area;
        public List<List<int>> dynMove;
        public List<int> teleport;
        public List<int> forbiddenitem;
        public List<int> forbiddenskill;
        public int lootRange;
        public int lootCD;
        public int uilayout;
        public int music;
        public int musicBackup;
        public int musicInterval;
        public int camera_param_id;
        public int ui_type;
        public bool effect_switch;
        public List<int> map_rate;
        public List<int> map_offset;
        public int map_Rot_offset;
        public int map_Rot;
        public string map_image_name;
        public int map_icon_id;
        public string map_level_area;
        public bool isShowMap;
        public bool pathfindingSpeedup;
        public bool isPlane;
        public int relaxSceneId;
        public List<int> preloadModelAssets;
        public List<int> preloadEffects;
        public List<int> cullRule;
        public int resourceIndex;
        public bool field;
        public string jsonData;

        /// <summary>
        /// A null or empty fileurl loads config/rawdata/sceneconfig, and any other value is taken
        /// as the path. MAXKEY, SPLITTER and CRC are the same in both branches.
        /// </summary>
        public static RawDataIntDictionary<sceneconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<sceneconfig>("config/rawdata/sceneconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<sceneconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 41; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "1addb74fab37eb8dab6a1b402e2a9dea"; } }
        public override bool Read(RawFile file)
        {
            // Each call consumes the next value from file, so the sequence here is the row layout.
            // Adding, removing or reordering a field means changing the same position in the data;
            // otherwise every later field receives a value meant for another.
            id = RawFileReader.intRead(file);
            minlevel = RawFileReader.intRead(file);
            scencename = RawFileReader.stringRead(file);
            mapfilename = RawFileReader.intRead(file);
            scenedataname = RawFileReader.intRead(file);
            noSelectLine = RawFileReader.boolRead(file);
            npc = RawFileReader.List_intRead(file);
            refreshList = RawFileReader.List_intRead(file);
            defaultDirection = RawFileReader.intRead(file);
            relive = RawFileReader.List_intRead(file);
            area = RawFileReader.List_intRead(file);
            // dynMove is the only nested list in this row and is read with List_List_intRead.
            dynMove = RawFileReader.List_List_intRead(file);
            teleport = RawFileReader.List_intRead(file);
            forbiddenitem = RawFileReader.List_intRead(file);
            forbiddenskill = RawFileReader.List_intRead(file);
            lootRange = RawFileReader.intRead(file);
            lootCD = RawFileReader.intRead(file);
            uilayout = RawFileReader.intRead(file);
            music = RawFileReader.intRead(file);
            musicBackup = RawFileReader.intRead(file);
            musicInterval = RawFileReader.intRead(file);
            camera_param_id = RawFileReader.intRead(file);
            ui_type = RawFileReader.intRead(file);
            effect_switch = RawFileReader.boolRead(file);
            map_rate = RawFileReader.List_intRead(file);
            map_offset = RawFileReader.List_intRead(file);
            // map_Rot_offset and map_Rot are separate int columns read back to back. Swapping them
            // would still read cleanly by type but would exchange their values.
            map_Rot_offset = RawFileReader.intRead(file);
            map_Rot = RawFileReader.intRead(file);
            map_image_name = RawFileReader.stringRead(file);
            map_icon_id = RawFileReader.intRead(file);
            map_level_area = RawFileReader.stringRead(file);
            // Three bools in a row. Swapping any two of these lines would not change the read
            // types but would give each flag another's value.
            isShowMap = RawFileReader.boolRead(file);
            pathfindingSpeedup = RawFileReader.boolRead(file);
            isPlane = RawFileReader.boolRead(file);
            relaxSceneId = RawFileReader.intRead(file);
            preloadModelAssets = RawFileReader.List_intRead(file);
            preloadEffects = RawFileReader.List_intRead(file);
            cullRule = RawFileReader.List_intRead(file);
            resourceIndex = RawFileReader.intRead(file);
            field = RawFileReader.boolRead(file);
            jsonData = RawFileReader.stringRead(file);
            // Returns true whatever was read.
            return true;
        }
    }
}
