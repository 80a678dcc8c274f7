namespace ConfigData
{
    // A warning region's art: the bundle that GameEffectMgr.PlayAlarm spawns.
    public class alarmconfig : RawData<int>
    {
        public string assetbundleName;

        public static int MAXKEY
        {
            get { return 2; }
        }

        public static int SPLITTER
        {
            get { return 1; }
        }

        public static string CRC
        {
            get { return string.Empty; }
        }

        public override bool Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            assetbundleName = RawFileReader.stringRead(file);
            return true;
        }
    }
}
