using UnityEngine;

public static class LuaConst
{
    // Folder of the game's Lua scripts, and the main script that LuaManager runs first
    public static string luaDir = Application.streamingAssetsPath + "/Lua";
    public static string mainScript = "Main.lua";

    // ZeroBrane Studio folder; the remote debugger is opened only when it is set
    public static string zbsDir = string.Empty;
    public static bool openLuaDebugger = false;

    // Lua scripts come from asset bundles (else from loose files)
    public static bool loadFromBundle = true;
    // Lua gets its own update loop
    public static bool enableLuaLooper = false;
}
