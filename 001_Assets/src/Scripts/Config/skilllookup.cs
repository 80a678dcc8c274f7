/*
 * Holds one lookup row that maps an int id to two int lists, mainEffectIDS and secondEffectIDS.
 * Read fills the id and both lists in that order, and CreateRawDataIntDictionary builds the
 * int-keyed table for this type.
 */
using Debugger;
using System.Collections.Generic;

namespace ConfigData 
{
    public class skilllookup : RawData<int>
    {
        // Begin properties
        /// <summary>
        /// Ö÷Ð§¹ûID  ÃüÖÐÑçÉí½ÇÉ«£¬ÊÍ·Å¾ßÓÐ·¶Î§Âß¼­
        /// </summary>
        public List<int> mainEffectIDS;  

        /// <summary>
        /// Í¼Æ¬µÈµÈ ²»Ë×Ê½¹æÀý£¬¿ÉÉèÖÃ 8192È«²¿team 64Äæ¼âÎåÐÐ
        /// </summary>
        public List<int> secondEffectIDS;

        // End of properties

        public skilllookup()
        {
        }
        /// <summary>
        /// The default path is config/lookup/skilllookup, not a config/rawdata path. Any non-empty
        /// fileurl replaces it as given.
        /// </summary>
        public static RawDataIntDictionary<skilllookup> CreateRawDataIntDictionary(string fileurl = null)
        { 
            if (string.IsNullOrEmpty(fileurl)) {
                return new RawDataIntDictionary<skilllookup>("config/lookup/skilllookup", MAXKEY, SPLITTER, CRC);
            }
            else {
                return new RawDataIntDictionary<skilllookup>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }

        public static int MAXKEY { get { return 2; } }
		public static int SPLITTER { get { return 1; } }
		public static string CRC { get { return string.Empty;} }

        /// <summary>
        /// Each reader call consumes the next value, so the id and the two lists must appear in the
        /// data in this order.
        /// </summary>
        public override bool Read(RawFile file) 
        { 
            base.id = RawFileReader.intRead(file);
            mainEffectIDS = RawFileReader.List_intRead(file);
            secondEffectIDS = RawFileReader.List_intRead(file);

            return true;
        }
    }
}
