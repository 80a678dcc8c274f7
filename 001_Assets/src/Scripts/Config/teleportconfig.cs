/*
 * Describes one teleport row: source scene and position, destination scene and position, linked
 * areas, event and behavior ids, and trigger ranges. Read fills the properties from file in one
 * fixed sequence, from the int id through jsonData. CreateRawDataIntDictionary builds the
 * int-keyed table. The class defines no DoneRead override, so positions and ranges keep the units
 * stored in the file.
 */
using Debugger;
using System.Collections.Generic;

namespace ConfigData 
{
    public class teleportconfig : RawData<int>
    {
        public int _tempcost;

        // Begin properties
        /// <summary>
        /// Ë¢ÐÂ³µ·þµÄµÄid£¨´«ËÍÃÅ½Å²¾¹ØÁªµÄ³µ·þµÄ³¡¾°ID£©
        /// </summary>
        public int fromSceneid;  

        /// <summary>
        /// x×ø±ê£¨Ë¢ÐÂ×ø±ê£©
        /// </summary>
        public int posx;  

        /// <summary>
        /// y×ø±ê
        /// </summary>
        public int posy;  

        /// <summary>
        /// ³µ·þÃû³Æ£¨¸´ÖÆ´«ËÍÃÅ½Å±¾µÄÃû×ÖµÄ½á¹¹¡£±ÈÈç£¬Ô­À´Õâ¸ö½Å±¾ÅäµÄÃû×ÖÊÇ[ÆäËû³µ·þ->Íõ³Ç]£¬ÏÖÔÚÇÐ»»³ÉÓ¢ÎÄ£¬¾Í»»³Éother scene->TOKYO±íÊ¾£©
        /// </summary>
        public string name;  

        /// <summary>
        /// ÆäËû³µ·þÄ£ÐÍ£¨Ò°¹ÖµÄÄ£ÐÍ±íµÄID£©
        /// </summary>
        public int modelid;  

        /// <summary>
        /// Ä¿±ê³µ·þID£¨ÈÔÍùÄÄ¸ö³µ·þ´«£©
        /// </summary>
        public int toSceneid;  

        /// <summary>
        /// Ä¿±ê³µ·þx×ø±ê£¨´«µ½Ä¿±ê³µ·þµÄ×ø±ê£©
        /// </summary>
        public int toPosx;  

        /// <summary>
        /// Ä¿±ê³µ·þy×ø±ê
        /// </summary>
        public int toPosy;  

        /// <summary>
        /// ½»»¥³É¹¦ºó£¬Íæ¼Ò³öÏÖµÄÇøÓò£¨È¡Ä¿±ê³µ·þÕâ¸öÊôÐÔÉÏµÄ×´Ì¬£©
        /// </summary>
        public List<int> areaid;  

        /// <summary>
        /// »á³öÏÖÔÚ´«ËÍ¿òÉÏÃæ£¨Ä¿±ê³µ·þ×´Ì¬±í×¥µÄÊýÄ¿³õÊ¼»¯µÄÊ±ºò³öÏÖÔÚstateMapµÄlist£©
        /// </summary>
        public List<int> connectidNodes;  

        /// <summary>
        /// ´¥·¢Ê±³öÏÖµÄµÚ¶þ¶ÎÀ¹½ØµÄ½Å±¾id£¨Í¨¹ýÊ÷²å¼þ³õÊ¼»¯µÄÊ±ºò³öÏÖµÄÇøÓòÖÎÀí¾Í»á´¥·¢Õâ¸ö½Å±¾ÖÐµÄÊý¾Ý£¬ÔÙ»ñÈ¡×´Ì¬£¬¼àÌý×´Ì¬£©
        /// </summary>
        public int eventid;  

        /// <summary>
        /// ´«ËÍ¿òsceneÊôÐÔ³õÊ¼»¯µÄÊ±ºòµÄÐÐÎªÊ÷£¨×´Ì¬Ê÷ÖÐ³ÖÐøÎ»²þ½»¾Í¿ÉÒÔ²¥·Åµ½Õâ¸öÐÐÎªÊ÷£©
        /// </summary>
        public int behaviorid;  

        /// <summary>
        /// ½»»¥³É¹¦ºó²¥·ÅµÄÐÐÎªÊ÷£¨½»»¥½Å±¾½Óµ½sceneÊôÐÔÖÐµÄ½Ó¿Ú£©£¨²»¹Üstate0,state1,ÖªµÀÕâ¸öid£¬¾ÍÄÜ²¥·Å¶¯×÷£¬µ2ÈÎÎñÈ¼»ð£©
        /// </summary>
        public int changebehaviorid;  

        /// <summary>
        /// ÎðµãÀàÐÍ
        /// </summary>
        public int posType;  

        /// <summary>
        /// ¼à²âNPCµÄ×ø±ê·¶Î§
        /// </summary>
        public int range;

        /// <summary>
        /// clientRange is read as a float, while range just above is an int; the two are loaded
        /// separately and neither is converted into the other here.
        /// </summary>
        public float clientRange;

        /// <summary>
        /// Ö´ÐÐ¶¯×÷IDºÅ
        /// </summary>
        public int actionid;

        public int nextPortId;

        // End of properties
        public string jsonData;

        public teleportconfig()
        {
        }
        /// <summary>
        /// A null or empty fileurl uses config/rawdata/teleportconfig, and any other string is
        /// passed through as the path.
        /// </summary>
        public static RawDataIntDictionary<teleportconfig> CreateRawDataIntDictionary(string fileurl = null)
        { 
            if (string.IsNullOrEmpty(fileurl)) {
                return new RawDataIntDictionary<teleportconfig>("config/rawdata/teleportconfig", MAXKEY, SPLITTER, CRC);
            }
            else {
                return new RawDataIntDictionary<teleportconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }

        public static int MAXKEY { get { return 20; } }
		public static int SPLITTER { get { return 1; } }
		public static string CRC { get { return "6ca49c2f5aa3ba8314c6e2fd83c1278f";} }

        /// <summary>
        /// Each reader call consumes the next value, so this order is the row layout. A new column
        /// needs its read call added at the matching position, or every later field shifts onto the
        /// wrong data.
        /// </summary>
        public override bool Read(RawFile file) 
        { 
            base.id = RawFileReader.intRead(file);
            fromSceneid = RawFileReader.intRead(file);
            // Source coordinates come as two ints, posx then posy; the destination pair toPosx and
            // toPosy follows toSceneid in the same way.
            posx = RawFileReader.intRead(file);
            posy = RawFileReader.intRead(file);
            name = RawFileReader.stringRead(file);
            modelid = RawFileReader.intRead(file);
            toSceneid = RawFileReader.intRead(file);
            toPosx = RawFileReader.intRead(file);
            toPosy = RawFileReader.intRead(file);
            // areaid and connectidNodes are the only list fields in this row, each read with
            // List_intRead.
            areaid = RawFileReader.List_intRead(file);
            connectidNodes = RawFileReader.List_intRead(file);
            eventid = RawFileReader.intRead(file);
            behaviorid = RawFileReader.intRead(file);
            changebehaviorid = RawFileReader.intRead(file);
            posType = RawFileReader.intRead(file);
            range = RawFileReader.intRead(file);
            // The only floatRead in this row.
            clientRange = RawFileReader.floatRead(file);
            actionid = RawFileReader.intRead(file);
            nextPortId = RawFileReader.intRead(file);
            // jsonData is the last value read for the row.
            jsonData = RawFileReader.stringRead(file);

            // Read never reports failure; it always returns true.
            return true;
        }
    }
}
