/*
 * Describes one row of the monster table and how it is loaded. Read fills a monsterconfig from a
 * RawFile in one fixed sequence, starting with the integer key stored in base.id and ending with
 * jsonData. The static CreateRawDataIntDictionary builds an int-keyed RawDataIntDictionary for
 * this type, passing it a resource path together with the MAXKEY, SPLITTER and CRC values declared
 * here. The class defines no DoneRead override, so every field keeps exactly the value that Read
 * stored.
 */
using Debugger;
using System.Collections.Generic;

namespace ConfigData 
{
    /// <summary>
    /// monster ¹ÖÎïÅäÖÃ
    /// </summary>
    public class monsterconfig : RawData<int>
    {
        // Begin properties
        /// <summary>
        /// Ãû×Ö(ÖÐÎÄ)
        /// </summary>
        public string name;  

        /// <summary>
        /// ·¢ÐÍºÅ
        /// </summary>
        public System.Collections.Generic.List<int> hairid;  

        /// <summary>
        /// ÁµßÝ
        /// </summary>
        public System.Collections.Generic.List<int> facelid;  

        /// <summary>
        /// Æ¤·ôºÅ
        /// </summary>
        public System.Collections.Generic.List<int> skinid;  

        /// <summary>
        /// ÎäÆ÷
        /// </summary>
        public System.Collections.Generic.List<int> weaponid;  

        /// <summary>
        /// ÆäÓàÄ£ÐÍ
        /// </summary>
        public System.Collections.Generic.List<int> modelid;  

        /// <summary>
        /// UIÃ«ÍÁ±È
        /// </summary>
        public int modeUiScale;  

        /// <summary>
        /// ×ª¶¯ËÙ¶È
        /// </summary>
        public int turnSpeed;  

        /// <summary>
        /// ²½¶Ó×îÂýËÙ¶ÈÈ¨ÖØ
        /// </summary>
        public int bodySpeedWeight;  

        /// <summary>
        /// ¹ÖÎïÀàÐÍ
        /// </summary>
        public int monsterType;  

        /// <summary>
        /// µÈ¼¶
        /// </summary>
        public int level;  

        /// <summary>
        /// ×¶Óª
        /// </summary>
        public int camp;  

        /// <summary>
        /// ÊµÌåÀàÐÍ
        /// </summary>
        public int entityType;  

        /// <summary>
        /// ²É¼¯Ê±¼ä
        /// </summary>
        public int gatherTime;  

        /// <summary>
        /// ±»²É¼¯ÐÐÎª
        /// </summary>
        public int gatheredBehavior;  

        /// <summary>
        /// ²É¼¯ÐÐÎª
        /// </summary>
        public int gathererBehavior;  

        /// <summary>
        /// ´´½¨Ä£¿éid
        /// </summary>
        public int createEffect;  

        /// <summary>
        /// ÊÍ·ÅÉ¾³ýÕâ¸öÄ£ÐÍ
        /// </summary>
        public int delayRemove; 

        /// <summary>
        /// maxhp, moveSpeed and volume have no summary; Read takes them as plain ints, in
        /// declaration order, right after delayRemove.
        /// </summary>
        public int maxhp;

        public int moveSpeed;

        public int volume;
        /// <summary>
        /// ¼ÝÊ»Õß×ùÎ»Êý
        /// </summary>
        public int talkId;
        /// <summary>
        /// ÎïÆ·²É¼¯¾àÀë
        /// </summary>
        public int collectDis; 
        /// <summary>
        /// ÊÍ·ÅÐÐÎª
        /// </summary>
        public int bornBehavior;  

        /// <summary>
        /// ËÀÍöÐÐÎª
        /// </summary>
        public int deadBehavior;  

        /// <summary>
        /// ´´½¨ºÍÉ¾³ý¶¯Ð§Ê±¼ä(ÈËÎï˜²¸èµÈÎðµã·¢ËÍ×ø±ê)
        /// </summary>
        public int playTime;  

        /// <summary>
        /// ÒõÓ°ÀàÐÍ  0.½ûÓÐ1.Õý³£2.´ó 3.Ó°×ÓÄÔ´ø±»³¨²»·´¹âÓ°×Ó
        /// </summary>
        public int shadowType;

        /// <summary>
        /// Êó±ê¾²Ö¹7ÃëÊÇ·ñÏûÊ§£¬0£ºÏÔÊ¾£¬1£ºÏûÊ§
        /// </summary>
        public int disappear;

        /// <summary>
        /// ÁÙÊ±ÏÔÊ¾Ê±¼ä
        /// </summary>
        public int disappear_time;

        /// <summary>
        /// ÈÎÎñ±»ÊóÍùÁìÈ¡
        /// </summary>
        public int sanxiuid;
        /// <summary>
        /// stopPlayerAIOnBorn, isBaiShi and dropDelay are read in this order after sanxiuid, and
        /// isBaiShi is the only field in the row that uses boolRead.
        /// </summary>
        public int stopPlayerAIOnBorn;
        public bool isBaiShi;
        public int dropDelay;

        public int showlevel;

        /// <summary>
        /// falseDrop is the last list field in the row; Read takes it between showlevel and
        /// name_color.
        /// </summary>
        public List<int> falseDrop;

        /// <summary>
        /// name_color, uiSmallIcon and shader are kept as the raw strings read from file, and
        /// nothing in this class parses them.
        /// </summary>
        public string name_color;

        public int footEffect;

        public int relateTaskShow;

        public int finishShow;

        public string uiSmallIcon;

        public string shader;

        // End of properties
        public string jsonData;

        public monsterconfig()
        {
        }
        /// <summary>
        /// Builds the lookup table for this type. A null or empty fileurl falls back to the
        /// built-in path config/rawdata/monsterconfig, and any other value is used as given. Both
        /// branches pass the same MAXKEY, SPLITTER and CRC, so only the path differs between them.
        /// </summary>
        public static RawDataIntDictionary<monsterconfig> CreateRawDataIntDictionary(string fileurl = null)
        { 
            if (string.IsNullOrEmpty(fileurl)) {
                return new RawDataIntDictionary<monsterconfig>("config/rawdata/monsterconfig", MAXKEY, SPLITTER, CRC);
            }
            else {
                return new RawDataIntDictionary<monsterconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }

        /// <summary>
        /// These three static values go unchanged to the dictionary constructor in both branches of
        /// CreateRawDataIntDictionary, so editing one changes what every table built here receives.
        /// </summary>
        public static int MAXKEY { get { return 43; } }
		public static int SPLITTER { get { return 1; } }
		public static string CRC { get { return "b905d63a5740f11e0013de646e46715c";} }

        /// <summary>
        /// Fills this row from file. Each RawFileReader call takes the next value, so the order of
        /// the calls is the row layout. Moving, adding or dropping one call shifts every later
        /// field onto the wrong data.
        /// </summary>
        public override bool Read(RawFile file) 
        { 
            // The row key goes into the inherited id, whose type is fixed as int by RawData<int>.
            base.id = RawFileReader.intRead(file);
            name = RawFileReader.stringRead(file);
            // hairid through modelid are five int lists read back to back with List_intRead; a
            // column read as a list here has to stay a list in the data.
            hairid = RawFileReader.List_intRead(file);
            facelid = RawFileReader.List_intRead(file);
            skinid = RawFileReader.List_intRead(file);
            weaponid = RawFileReader.List_intRead(file);
            modelid = RawFileReader.List_intRead(file);
            modeUiScale = RawFileReader.intRead(file);
            turnSpeed = RawFileReader.intRead(file);
            bodySpeedWeight = RawFileReader.intRead(file);
            monsterType = RawFileReader.intRead(file);
            level = RawFileReader.intRead(file);
            camp = RawFileReader.intRead(file);
            entityType = RawFileReader.intRead(file);
            gatherTime = RawFileReader.intRead(file);
            gatheredBehavior = RawFileReader.intRead(file);
            gathererBehavior = RawFileReader.intRead(file);
            createEffect = RawFileReader.intRead(file);
            delayRemove = RawFileReader.intRead(file);
            maxhp = RawFileReader.intRead(file);
            moveSpeed = RawFileReader.intRead(file);
            volume = RawFileReader.intRead(file);
            talkId = RawFileReader.intRead(file);
            collectDis = RawFileReader.intRead(file);
            bornBehavior = RawFileReader.intRead(file);
            deadBehavior = RawFileReader.intRead(file);
            playTime = RawFileReader.intRead(file);
            shadowType = RawFileReader.intRead(file);
            disappear = RawFileReader.intRead(file);
            disappear_time = RawFileReader.intRead(file);
            sanxiuid = RawFileReader.intRead(file);
            stopPlayerAIOnBorn = RawFileReader.intRead(file);
            // The only bool in the row, so it is the only call that uses boolRead instead of
            // intRead.
            isBaiShi = RawFileReader.boolRead(file);
            dropDelay = RawFileReader.intRead(file);
            showlevel = RawFileReader.intRead(file);
            falseDrop = RawFileReader.List_intRead(file);
            name_color = RawFileReader.stringRead(file);
            footEffect = RawFileReader.intRead(file);
            relateTaskShow = RawFileReader.intRead(file);
            finishShow = RawFileReader.intRead(file);
            uiSmallIcon = RawFileReader.stringRead(file);
            shader = RawFileReader.stringRead(file);
            // jsonData is read last, after shader, so a new column appended to the data would have
            // to be read after this call.
            jsonData = RawFileReader.stringRead(file);

            // Read never reports failure; its only exit returns true.
            return true;
        }
    }
}
