namespace ConfigData
{
    // Where the binary config tables are read from: MainEntry points it at the writable folder.
    public static class RawDataConfig
    {
        public static string s_RootPath = string.Empty;
    }
}
