/*
 * Row type for scene jump actions: besides id, a jumpActionId int list, two floats and four ints.
 * CreateRawDataIntDictionary loads the table, and Read fills a row by consuming eight values to
 * match MAXKEY.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    public class scenejumpaction : RawData<int>
    {
        public List<int> jumpActionId;
        public float switchTime;
        public int isRandom;
        public float hSpeed;
        public int startEffect;
        public int endEffect;
        public int playEndAct;

        /// <summary>
        /// An empty or null fileurl means config/rawdata/scenejumpaction.
        /// </summary>
        public static RawDataIntDictionary<scenejumpaction> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<scenejumpaction>("config/rawdata/scenejumpaction", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<scenejumpaction>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 8; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "efe9931aa0708fe2ea01582378ef1d12"; } }
        public override bool Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            jumpActionId = RawFileReader.List_intRead(file);
            // switchTime and hSpeed use floatRead, while isRandom and the effect ids use intRead.
            // The reader on each line must match the value at its position in the row.
            switchTime = RawFileReader.floatRead(file);
            isRandom = RawFileReader.intRead(file);
            hSpeed = RawFileReader.floatRead(file);
            startEffect = RawFileReader.intRead(file);
            endEffect = RawFileReader.intRead(file);
            playEndAct = RawFileReader.intRead(file);
            return true;
        }
    }
}
