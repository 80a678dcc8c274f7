/*
 * C# copies of Lua C API numbers, namely garbage collector options, thread status codes and value
 * type tags, plus ToLua flag bits and delegate shapes for C functions and debug hooks. The numbers
 * must stay equal to the C side's.
 */
using System;
using Framework;

namespace LuaInterface
{
    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }

    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    //! Lua的值类型对应定义
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public static class ToLuaFlags
    {
        /// <summary>
        /// Separate bits: both set is 3.
        /// </summary>
        public  const int INDEX_ERROR = 1;
        public  const int USE_INT64 = 2;
    }

    /// <summary>
    /// Like lua_CFunction: takes the state pointer and returns how many results it pushed.
    /// </summary>
    public delegate int LuaCSFunction(IntPtr luaState);
    public delegate void LuaHook(IntPtr L, ref Lua_Debug ar);
}
