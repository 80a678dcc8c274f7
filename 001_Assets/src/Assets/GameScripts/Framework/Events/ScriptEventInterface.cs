/*
 * Static entry point that passes a Lua table name to the shared ScriptEventInterface instance's
 * SetTable.
 */
using Lua;
using UnityEngine;
using UnityCommon;
using ConfigData;
using Helpers;

namespace Framework
{
    public static class ApplicationInterface
    {
        public static void SetEventHandleTable(string name)
        {
            Singleton<ScriptEventInterface>.Instance().SetTable(name);
        }      
    }
}
