using System.Collections.Generic;

namespace ConfigData
{
    public static class RawDataConfig
    {
        public static string s_RootPath = string.Empty;

        // The file name of a table is its url plus this; a table split in parts has "_<part>" before it.
        public const string s_FileExtension = ".bytes";

        // Every table made so far, by url, so that they can be read again after an update.
        public static Dictionary<string, IRawDataCollection> s_RawDataDictAll = new Dictionary<string, IRawDataCollection>();
    }
}
