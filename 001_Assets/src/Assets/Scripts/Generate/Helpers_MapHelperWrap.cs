/*
 * Publishes MapHelper's static map functions to Lua as the MapHelper library. They cover
 * walkability and path tests, area id lookups, scene load and unload, toggles for height map, real
 * world, map camera and event triggers, and teleport setup and search. Each wrapper checks the
 * argument count, converts Lua values to C# types, calls the matching MapHelper method and pushes
 * at most one result. CanMove is the only entry with several signatures: it picks one by argument
 * count and, for two arguments, by their Lua types. Exceptions from MapHelper come back to Lua as
 * errors.
 */
using System ;
using UnityEngine ;
using LuaInterface ;

public class Helpers_MapHelperWrap
{
    public Helpers_MapHelperWrap()
    {
    }

    public static void Register(LuaState L)
    {
        // BeginStaticLibs makes MapHelper a plain table of functions, so Lua calls them as
        // MapHelper.Name(...) without an instance.
        L.BeginStaticLibs("MapHelper");
        L.RegFunction("CanMove", CanMove);
        L.RegFunction("ClearSceneGridData", ClearSceneGridData);
        L.RegFunction("GetAreaId", GetAreaId);
        L.RegFunction("GetAreaIDWithIndex", GetAreaIDWithIndex);
        L.RegFunction("HasPath2D", HasPath2D);
        L.RegFunction("LoadScenceAndAddtion", LoadScenceAndAddtion);
        L.RegFunction("UnLoadScene", UnLoadScene);
        L.RegFunction("UsingHeightMap", UsingHeightMap);
        L.RegFunction("SetRealWorldActive", SetRealWorldActive);
        L.RegFunction("EnableMapCamera", EnableMapCamera);
        L.RegFunction("ActiveEventTrigger", ActiveEventTrigger);
        L.RegFunction("DisactiveEventTrigger", DisactiveEventTrigger);
        L.RegFunction("InitTeleports", InitTeleports);
        L.RegFunction("FindTeleport", FindTeleport);
        L.RegFunction("ShowSelectiveObstacle", ShowSelectiveObstacle);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CanMove(IntPtr L)
    {
        try
        {
            // The order of the branches matters. Two arguments are tried as two numbers, then as
            // string plus vector, then as vector plus number, and the first match wins.
            int count = LuaDLL.lua_gettop(L);

            if (count == 1)
            {
                // A lone position is tested with a fixed 0.25 second value. For example,
                // CanMove(pos) runs the same call as CanMove(pos, 0.25).
                UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 1);
                System.Boolean o = Helpers.MapHelper.CanMove(arg0, 0.25f);
                LuaDLL.lua_pushboolean(L, o);
                return 1;
            }
            else if (count == 2 && TypeChecker.CheckTypes<System.Single, System.Single>(L, 1))
            {
                // Two numbers get the same fixed 0.25 third value. For example, CanMove(3, 4)
                // calls the same three-float overload as CanMove(3, 4, 0.25), with 3 and 4
                // narrowed from double to float.
                System.Single arg0 = (System.Single)LuaDLL.lua_tonumber(L, 1);
                System.Single arg1 = (System.Single)LuaDLL.lua_tonumber(L, 2);
                System.Boolean o = Helpers.MapHelper.CanMove(arg0, arg1, 0.25f);
                LuaDLL.lua_pushboolean(L, o);
                return 1;
            }
            else if (count == 2 && TypeChecker.CheckTypes<System.String, UnityEngine.Vector3>(L, 1))
            {
                // A string first argument selects the overload that takes a string and a position,
                // and it has no fixed extra value.
                System.String arg0 = ToLua.ToString(L, 1);
                UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 2);
                System.Boolean o = Helpers.MapHelper.CanMove(arg0, arg1);
                LuaDLL.lua_pushboolean(L, o);
                return 1;
            }
            else if (count == 2 && TypeChecker.CheckTypes<UnityEngine.Vector3, System.Single>(L, 1))
            {
                // A position plus a number reaches the same overload as the single-argument case,
                // but Lua supplies the value that would otherwise be 0.25.
                UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 1);
                System.Single arg1 = (System.Single)LuaDLL.lua_tonumber(L, 2);
                System.Boolean o = Helpers.MapHelper.CanMove(arg0, arg1);
                LuaDLL.lua_pushboolean(L, o);
                return 1;
            }
            else if (count == 3)
            {
                // With three arguments no type check runs first, so luaL_checknumber raises a Lua
                // error for a non-number instead of falling through to the invalid-arguments
                // message.
                System.Single arg0 = (System.Single)LuaDLL.luaL_checknumber(L, 1);
                System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 2);
                System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
                System.Boolean o = Helpers.MapHelper.CanMove(arg0, arg1, arg2);
                LuaDLL.lua_pushboolean(L, o);
                return 1;
            }
            else return LuaDLL.luaL_throw(L, "invalid arguments to method: Helpers.MapHelper.CanMove");
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearSceneGridData(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            Helpers.MapHelper.ClearSceneGridData();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetAreaId(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // Takes one position and returns the area id as a Lua integer.
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 1);
            System.Int32 o = Helpers.MapHelper.GetAreaId(arg0);
            LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetAreaIDWithIndex(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // The Int32 cast truncates toward zero, so a Lua value of 2.9 arrives as 2 and -2.9 as
            // -2. The other integer arguments in this library follow the same rule.
            System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 1);
            System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
            System.Int32 o = Helpers.MapHelper.GetAreaIDWithIndex(arg0, arg1);
            LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int HasPath2D(IntPtr L)
    {
        try
        {
            // Four numbers are narrowed to float and passed in the order given. The answer is
            // pushed as a Lua boolean.
            ToLua.CheckArgsCount(L, 4);
            System.Single arg0 = (System.Single)LuaDLL.luaL_checknumber(L, 1);
            System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 2);
            System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
            System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
            System.Boolean o = Helpers.MapHelper.HasPath2D(arg0, arg1, arg2, arg3);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LoadScenceAndAddtion(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            // Two strings and a boolean are forwarded unchanged. Nothing is returned to Lua.
            System.String arg0 = ToLua.CheckString(L, 1);
            System.String arg1 = ToLua.CheckString(L, 2);
            System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 3);
            Helpers.MapHelper.LoadScenceAndAddtion(arg0, arg1, arg2);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UnLoadScene(IntPtr L)
    {
        try
        {
            // Takes one scene name and returns nothing.
            ToLua.CheckArgsCount(L, 1);
            System.String arg0 = ToLua.CheckString(L, 1);
            Helpers.MapHelper.UnLoadScene(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UsingHeightMap(IntPtr L)
    {
        try
        {
            // This wrapper and the next two each take exactly one boolean, forward it to MapHelper
            // and push nothing.
            ToLua.CheckArgsCount(L, 1);
            System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 1);
            Helpers.MapHelper.UsingHeightMap(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetRealWorldActive(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 1);
            Helpers.MapHelper.SetRealWorldActive(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int EnableMapCamera(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 1);
            Helpers.MapHelper.EnableMapCamera(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ActiveEventTrigger(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // The id is truncated to an integer, as in GetAreaIDWithIndex, before being passed on.
            System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 1);
            Helpers.MapHelper.ActiveEventTrigger(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DisactiveEventTrigger(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 1);
            Helpers.MapHelper.DisactiveEventTrigger(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int InitTeleports(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // Takes one integer and returns nothing to Lua.
            System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 1);
            Helpers.MapHelper.InitTeleports(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int FindTeleport(IntPtr L)
    {
        try
        {
            // Four integers are each truncated from Lua numbers and passed in order.
            ToLua.CheckArgsCount(L, 4);
            System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 1);
            System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
            System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
            System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
            // The whole int array is pushed with ToLua.Push as one Lua value, not as separate
            // return values.
            System.Int32[] o = Helpers.MapHelper.FindTeleport(arg0, arg1, arg2, arg3);
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ShowSelectiveObstacle(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // Two integers, truncated like the others, are forwarded, and nothing is returned.
            System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 1);
            System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
            Helpers.MapHelper.ShowSelectiveObstacle(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
