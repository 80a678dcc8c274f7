/*
 * Holds one mount appearance row: a model id plus a list of int pairs that DoneRead turns into the
 * actionMap dictionary. Read fills id, modelId and roleAnimationID in that order. DoneRead then
 * needs roleAnimationID to be non-null, because it iterates the list without a null check.
 */
using Debugger;
using System.Collections.Generic;

namespace ConfigData 
{
    /// <summary>
    /// µ÷ÓÃLua£ºAPI_GetMountData()
    /// </summary>
    public class mountappearanceconf : RawData<int>
    {
        // Begin properties
        /// <summary>
        /// ÆïÆ÷Ä£ÐÍID
        /// </summary>
        public int modelId;  

        /// <summary>
        /// NPCÄ£ÐÍ
        /// </summary>
		public List<List<int>> roleAnimationID;

        /// <summary>
        /// Filled only by DoneRead; Read leaves it untouched, so it stays null until DoneRead has
        /// run.
        /// </summary>
        public Dictionary<int, int> actionMap;

        // End of properties

        public mountappearanceconf()
        {
        }

        /// <summary>
        /// Rebuilds actionMap from scratch on each call. Each inner list must hold exactly two
        /// ints, key then value: [[1,10],[2,20]] gives {1→10, 2→20}. A repeated key keeps the later
        /// pair, because the indexer overwrites the earlier value.
        /// </summary>
        public override void DoneRead()
        {
            actionMap = new Dictionary<int, int>();
            for (int i = 0; i < roleAnimationID.Count; ++i)
            {
                var array = roleAnimationID[i];
                if (array.Count == 2)
                {
                    actionMap[array[0]] = array[1];
                }
                else
                {
                    // An entry of any other length is logged and skipped, so the map can hold
                    // fewer pairs than roleAnimationID has entries.
                    UnityEngine.Debug.LogError("mountconfig mount roleAnimationID Error");
                }
            }
        }
        
        public static RawDataIntDictionary<mountappearanceconf> CreateRawDataIntDictionary(string fileurl = null)
        { 
            if (string.IsNullOrEmpty(fileurl)) {
                return new RawDataIntDictionary<mountappearanceconf>("config/rawdata/mountappearanceconf", MAXKEY, SPLITTER, CRC);
            }
            else {
                return new RawDataIntDictionary<mountappearanceconf>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }

        public static int MAXKEY { get { return 3; } }
		public static int SPLITTER { get { return 1; } }
		public static string CRC { get { return "98f48eb0c2886033c35044a437851d1e";} }

        /// <summary>
        /// Reads id, modelId and then roleAnimationID as a list of int lists, which is the list
        /// DoneRead depends on.
        /// </summary>
        public override bool Read(RawFile file) 
        { 
            base.id = RawFileReader.intRead(file);
            modelId = RawFileReader.intRead(file);
            roleAnimationID = RawFileReader.List_List_intRead(file);

            return true;
        }
    }
}
