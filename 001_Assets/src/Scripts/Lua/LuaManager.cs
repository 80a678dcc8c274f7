using UnityEngine;

namespace Lua
{
    // Owner of the Lua virtual machine.
    public class LuaManager : MonoBehaviour
    {
        // Errors raised in Lua are logged with the Lua stack trace.
        public static bool dumpStack = true;
    }
}
