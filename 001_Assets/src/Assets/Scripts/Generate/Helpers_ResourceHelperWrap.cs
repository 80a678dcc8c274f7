/*
 * Gives Lua a ResourceHelper library that forwards to Helpers.ResourceHelper. Its functions set a
 * download base address, fetch a file-list manifest, download a group and close a loading screen.
 * Callback arguments are Lua functions converted to Action delegates, and only DownloadGroup
 * returns a value.
 */
using System;
using LuaInterface;

public class Helpers_ResourceHelperWrap
{
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("ResourceHelper");
        L.RegFunction("SetCDNBaseURL", SetCDNBaseURL);
        L.RegFunction("DownloadFileListManifest", DownloadFileListManifest);
        L.RegFunction("DownloadGroup", DownloadGroup);
        L.RegFunction("UpdateScript_CloseUILoading", UpdateScript_CloseUILoading);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetCDNBaseURL(IntPtr L)
    {
        try
        {
            // Exactly one string is accepted and passed through unchanged.
            ToLua.CheckArgsCount(L, 1);
            string arg0 = ToLua.CheckString(L, 1);
            Helpers.ResourceHelper.SetCDNBaseURL(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DownloadFileListManifest(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            string arg0 = ToLua.CheckString(L, 1);
            // The Lua function at position 2 becomes an Action<string, int> handed to
            // DownloadFileListManifest.
            System.Action<string, int> arg1 = (System.Action<string, int>)ToLua.CheckDelegate<System.Action<string, int>>(L, 2);
            Helpers.ResourceHelper.DownloadFileListManifest(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DownloadGroup(IntPtr L)
    {
        try
        {
            // All five arguments are required, in this order: int, bool, int, then two callbacks.
            ToLua.CheckArgsCount(L, 5);
            // The int cast truncates the numbers at positions 1 and 3.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
            int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
            // Two Lua functions become delegates with three parameters each, of types (float,
            // string, float) and (string, int, int).
            System.Action<float, string, float> arg3 = (System.Action<float, string, float>)ToLua.CheckDelegate<System.Action<float, string, float>>(L, 4);
            System.Action<string, int, int> arg4 = (System.Action<string, int, int>)ToLua.CheckDelegate<System.Action<string, int, int>>(L, 5);
            float o = Helpers.ResourceHelper.DownloadGroup(arg0, arg1, arg2, arg3, arg4);
            // The float result is pushed back as a Lua number.
            LuaDLL.lua_pushnumber(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UpdateScript_CloseUILoading(IntPtr L)
    {
        try
        {
            // Takes no arguments; any value passed from Lua fails the count check.
            ToLua.CheckArgsCount(L, 0);
            Helpers.ResourceHelper.UpdateScript_CloseUILoading();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
