/*
 * Describes one actor start-up row with a move speed and a default attack speed, read from a raw
 * data file keyed by int id.
 */
namespace ConfigData
{
    public class actorinitconfig : RawData<int>
    {
        public float fMoveSpeed;
        public float fDefaultAttackSpeed;

        /// <summary>
        /// A null or empty path falls back to config/rawdata/actorinitconfig; MAXKEY, SPLITTER and
        /// CRC go to the dictionary either way.
        /// </summary>
        public static RawDataIntDictionary<actorinitconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<actorinitconfig>("config/rawdata/actorinitconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<actorinitconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 3; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "e51d078d6876a8408c254ce65b028327"; } }
        /// <summary>
        /// Reads the id and then the two floats, three values, matching MAXKEY; the order must
        /// follow the file layout.
        /// </summary>
        public override bool Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            fMoveSpeed = RawFileReader.floatRead(file);
            fDefaultAttackSpeed = RawFileReader.floatRead(file);
            return true;
        }
    }
}
