// Stand-in for ToLua's LuaDictTable (plug-in not available here): called members only.
using System.Collections;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaDictTable
    {
        /// <summary>
        /// Copied when built; ToLua's version reads the live Lua table.
        /// </summary>
        readonly List<DictionaryEntry> entries;

        internal LuaDictTable(List<DictionaryEntry> entries)
        {
            this.entries = entries;
        }

        public Hashtable ToHashtable()
        {
            var hash = new Hashtable();
            foreach (var entry in entries)
            {
                hash[entry.Key] = entry.Value;
            }
            return hash;
        }
    }
}
