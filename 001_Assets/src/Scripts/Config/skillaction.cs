/*
 * Describes one skill action row: targeting range, hit and knockback values, and projectile and
 * effect ids. Read fills the stored fields from file in a fixed order. DoneRead then derives
 * startPos by scaling the first three effpos ints by TOMETER. AlarmRegionType reads the first
 * alarmRegion entry as an eSkillRangeCenter and falls back to eNone. The nested enums name
 * specific integers: 34 for eToFixedPosition, and 0 and 1 for the two delay types.
 */
using Debugger;
using System.Collections.Generic;
using GameState;
using UnityEngine;

namespace ConfigData 
{
    public class skillaction : RawData<int>
    {
        /// <summary>
        /// ÆðÊ¼×ø±ê£¬
        /// </summary>
        public Vector3 startPos;

        /// <summary>
        /// Scale applied to each effpos entry in DoneRead; a stored 150 becomes 1.5.
        /// </summary>
        const float TOMETER = 0.01f;

        // Begin properties
        /// <summary>
        /// Ð§¹û¶Ôµ÷µÄ·ÇÕý¾­×¢ÊÍ(ÊÍ·ÅÐ§¹û¹ØÏµ±íÐ§¹û·½Ïò)
        /// </summary>
        public bool effact_reverse;
        /// <summary>
        /// £¢¡ý&#9;×Óµ¯ÄÜ²»ÄÜÊä¸øÐèÒª²ß»®¸ø¸Ã×Ö¶Î¸³Öµ¡£´óÓÚ1Ôò×Óµ¯ÊýÁ¿Îª´Ë×Ö¶ÎÖµ¡£Ä¬ÈÏÎª1(ÊÍ·Å×Óµ¯¶ÔÏë¸öÊý)
        /// </summary>
        public int ballistics_count;

        public int ballistics_arrive_count;

        /// <summary>
        /// ÊÍ·ÅÖÐÐÄ
        /// </summary>
        public int rangeCenter;

        /// <summary>
        /// ÖÐÐÄÆ«ÒÆ
        /// </summary>
        public int centerOffset;
  
        /// <summary>
        /// ·¶Î§ÀàÐÍ
        /// </summary>
        public int rangeType;

        /// <summary>
        /// ·¶Î§²ÎÊý  ¿ì½ÝÊÍ·ÅÊ±ÅäÖÃ£¨´ÓÍæ¼Ò×ø±êÊäÈë£¬ÑÓ³¤¿ì½ÝÊÍ·Å¼üµÄÖ¸Ê¾Æ÷È¡Ä¿±êµã£©

        /// </summary>
        public List<int> RangeParam;

        /// <summary>
        /// ÃüÖÐÂÊ
        /// </summary>
        public int hitRate;  

        /// <summary>
        /// ÊÕ¼¯¸Ð¾õ¶Ô·½»ØÓ¦ÔöÒæÎïÆ· ÂÊ
        /// </summary>
        public int holyRate;

        /// <summary>
        /// ÊÕ¼¯ÊÍ·Å¸øÎÒÄÜÁì»ñpartyµÄbuff Ä¿±ê
        /// </summary>
        public int relation;

        /// <summary>
        /// Í¬µ¥¸öÍø¸ñÖ¸Áî´ÓIDËÄ×Ö½Ú»¯3×Ö½Ú + 1×Ö½ÚÉèÖÃÖ¸Áîµã(Æ«ÒÆ¼ÆËãÓÃ)
        /// </summary>
        public List<int> fConds;

        /// <summary>
        /// ¼«²»½¨ÒéÒÔºóÎª×öµ¥¸ö×Ö¶ÎÒÀÀµÆäËü×Ö¶ÎµÄ²éÕÒ£¬ÔÚÁ½Î¬±íÖÐË«Î¬×Ö¶Î½á¹¹²»ÕÒÖ¸Áî£¬ÓÃ·´É¨½á¹¹,ÉèÖÃÔÚÂß¼­ÉÏ
        /// </summary>
        public List<List<int>> sConds;

        /// <summary>
        /// ¹ØÐÄ¶•Ò°ÄÚµÄÎïÆ·
        /// </summary>
        public bool awareArea;

        public int delayType;

        public int flySpeed;

        public int delayFly;

        public List<int> morePoints;

        public int kickFlyTime;

        public int kickOutType;

        public int kickOutDis;

        public int targetMax;

        public List<int> targetMin;

        public int distance;

        /// <summary>
        /// ËÀÍöÐÐÎª
        /// </summary>
        public List<int> deadBehavior;

        /// <summary>
        /// Ôâµ½»÷·¢ÐÐÎª
        /// </summary>
        public int flowBehavior;

        /// <summary>
        /// AlarmRegionType uses only the first entry, cast to eSkillRangeCenter.
        /// </summary>
        public List<int> alarmRegion;

        /// <summary>
        /// Ä¿±êÐÐÎª
        /// </summary>
        public int targetBehavior;

        /// <summary>
        /// ÊÍ·ÅÐ§¹û
        /// </summary>
        public List<int> effact;

        /// <summary>
        /// ×Óµ¯
        /// </summary>
        public List<string> ballistics;

        /// <summary>
        /// ×Óµ¯ËÙ¶È
        /// </summary>
        public float ballistics_speed;

        public string set_effect_guid;

        public string get_effect_guid;

        /// <summary>
        /// ÊÍ·ÅÌØÐ§ID
        /// </summary>
        public List<int> effid;

        /// <summary>
        /// When present, this needs at least three entries, x, y and z, which DoneRead scales into
        /// startPos.
        /// </summary>
        public List<int> effpos;

        public List<int> hitact;

        public List<int> hiteff;

        public List<int> effid_arrive;

        public string jsonData;

        public int resultType;

        // End of properties

        public override void DoneRead()
        {
            // A null effpos leaves startPos at its default zero vector, since Vector3 is a struct.
            // A list shorter than three entries would throw on indexing.
            if (effpos != null)
            {
                // Example: effpos [100, 250, -50] gives startPos (1.0, 2.5, -0.5); entries past
                // index 2 are ignored.
                startPos = new Vector3(effpos[0]*TOMETER, effpos[1]*TOMETER, effpos[2]*TOMETER);
            }
        }public static RawDataIntDictionary<skillaction> CreateRawDataIntDictionary(string fileurl = null)
        { 
            // A null or empty fileurl uses config/rawdata/skillaction, and any other string is
            // used as the path.
            if (string.IsNullOrEmpty(fileurl)) {
                return new RawDataIntDictionary<skillaction>("config/rawdata/skillaction", MAXKEY, SPLITTER, CRC);
            }
            else {
                return new RawDataIntDictionary<skillaction>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }

        public static int MAXKEY { get { return 37; } }
		public static int SPLITTER { get { return 1; } }
		public static string CRC { get { return "67b6d672a7ee71990072121386a84432";} }

        /// <summary>
        /// Each reader call takes the next value from file, so this call order is the row layout.
        /// startPos is not read here; DoneRead builds it afterwards from effpos.
        /// </summary>
        public override bool Read(RawFile file) 
        { 
            base.id = RawFileReader.intRead(file);
            rangeCenter = RawFileReader.intRead(file);
            centerOffset = RawFileReader.intRead(file);
            rangeType = RawFileReader.intRead(file);
            RangeParam = RawFileReader.List_intRead(file);
            hitRate = RawFileReader.intRead(file);
            holyRate = RawFileReader.intRead(file);
            relation = RawFileReader.intRead(file);
            fConds = RawFileReader.List_intRead(file);
            // sConds is the only list of lists in this row, read with List_List_intRead.
            sConds = RawFileReader.List_List_intRead(file);
            awareArea = RawFileReader.boolRead(file);
            delayType = RawFileReader.intRead(file);
            flySpeed = RawFileReader.intRead(file);
            delayFly = RawFileReader.intRead(file);
            morePoints = RawFileReader.List_intRead(file);
            kickFlyTime = RawFileReader.intRead(file);
            kickOutType = RawFileReader.intRead(file);
            kickOutDis = RawFileReader.intRead(file);
            targetMax = RawFileReader.intRead(file);
            targetMin = RawFileReader.List_intRead(file);
            distance = RawFileReader.intRead(file);
            deadBehavior = RawFileReader.List_intRead(file);
            flowBehavior = RawFileReader.intRead(file);
            alarmRegion = RawFileReader.List_intRead(file);
            targetBehavior = RawFileReader.intRead(file);
            effact = RawFileReader.List_intRead(file);
            // ballistics is a list of strings, and ballistics_speed, read next, is the only float
            // in the row.
            ballistics = RawFileReader.List_stringRead(file);
            ballistics_speed = RawFileReader.floatRead(file);
            set_effect_guid = RawFileReader.stringRead(file);
            get_effect_guid = RawFileReader.stringRead(file);
            effid = RawFileReader.List_intRead(file);
            effpos = RawFileReader.List_intRead(file);
            hitact = RawFileReader.List_intRead(file);
            hiteff = RawFileReader.List_intRead(file);
            effid_arrive = RawFileReader.List_intRead(file);
            jsonData = RawFileReader.stringRead(file);
            // resultType comes after jsonData, so it is the last value in the row.
            resultType = RawFileReader.intRead(file);

            return true;
        }

        /// <summary>
        /// A null or empty alarmRegion yields eNone. Otherwise the first int is cast directly, so
        /// [2, 300] returns (eSkillRangeCenter)2, and the cast keeps any stored int even if no
        /// named member matches it.
        /// </summary>
        public GameState.eSkillRangeCenter AlarmRegionType()
        {
            if (alarmRegion == null || alarmRegion.Count == 0)
                return eSkillRangeCenter.eNone;
            else
                return (eSkillRangeCenter)alarmRegion[0];
        }

        public enum result_types
        {
            eToFixedPosition = 34,
        }

        public enum eDelayType
        {
            eDelayByClient = 0,   // 延迟时间，由客户端来控制。
            eDelayByServer = 1,// 延迟时间，由服务器来控制
        }
    }
}
