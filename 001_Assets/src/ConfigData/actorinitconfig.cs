namespace ConfigData
{
    // A player job's starting values (keyed by job): move speed and attack speed.
    public class actorinitconfig : RawData<int>
    {
        public float fMoveSpeed;
        public float fDefaultAttackSpeed;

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
        public static int MAXKEY { get { return 2; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "26f65a784d4b9ad2cef64662b229c311"; } }
        public override bool Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            fMoveSpeed = RawFileReader.floatRead(file);
            fDefaultAttackSpeed = RawFileReader.floatRead(file);
            return true;
        }
    }
}
