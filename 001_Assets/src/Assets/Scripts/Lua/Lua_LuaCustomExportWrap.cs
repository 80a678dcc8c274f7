/*
 * Registers four static C# functions of Lua.LuaCustomExport as a Lua static library named
 * LuaCustomExport, so Lua scripts can call them by name.
 */
using System;
using LuaInterface;

public class Lua_LuaCustomExportWrap
{
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("LuaCustomExport");
        L.RegFunction("CreatePlayer", Lua.LuaCustomExport.CreatePlayer);
        L.RegFunction("CreateOtherPlayer", Lua.LuaCustomExport.CreateOtherPlayer);
        L.RegFunction("CreateNPC", Lua.LuaCustomExport.CreateNPC);
        L.RegFunction("BindWindow", Lua.LuaCustomExport.BindWindow);
        L.EndStaticLibs();
    }
}
