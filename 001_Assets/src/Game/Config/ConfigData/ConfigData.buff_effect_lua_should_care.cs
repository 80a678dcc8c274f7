namespace ConfigData
{
    // The buff effect types whose changes are passed on to the Lua scripts (a row per effect type).
    public class buff_effect_lua_should_care : RawData<int>
    {
        public static RawDataIntDictionary<buff_effect_lua_should_care> CreateRawDataIntDictionary(string fileurl = null)
        {
            return new RawDataIntDictionary<buff_effect_lua_should_care>(string.IsNullOrEmpty(fileurl) ? "config/rawdata/buff_effect_lua_should_care" : fileurl, MAXKEY, SPLITTER, CRC);
        }

        public static int MAXKEY
        {
            get { return 1; }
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
            return true;
        }
    }
}
