// Stand-in for ToLua's LuaDLL (plug-in not available here): called members only, handed on to KeraLua's Lua 5.4.
using System;
using KeraLua;
using KLua = KeraLua.Lua;

namespace LuaInterface
{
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

    public delegate int LuaCSFunction(IntPtr luaState);

    public static class LuaDLL
    {
        public const int LUA_MULTRET = -1;
        /// <summary>
        /// Taken from Lua 5.4, where it is -1001000 under the default stack limit, not the -10000
        /// of the Lua 5.1 API that ToLua's LuaDLL uses.
        /// </summary>
        public static int LUA_REGISTRYINDEX = (int)LuaRegistry.Index;

        internal static KLua S(IntPtr L)
        {
            return KLua.FromIntPtr(L);
        }

        // A C# exception raised inside a function called from Lua: the Lua side of the call raises it as a Lua error.
        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            Exception inner = e;
            while (inner is System.Reflection.TargetInvocationException && inner.InnerException != null)
            {
                inner = inner.InnerException;
            }
            string text = msg ?? inner.Message;
            if (o != null && msg == null)
            {
                text = string.Format("{0} (object: {1})", text, o);
            }
            return LuaState.RaiseError(L, text);
        }

        public static int luaL_throw(IntPtr L, string message)
        {
            return LuaState.RaiseError(L, message);
        }

        public static int lua_gettop(IntPtr L)
        {
            return S(L).GetTop();
        }

        public static void lua_settop(IntPtr L, int top)
        {
            S(L).SetTop(top);
        }

        public static void lua_pop(IntPtr L, int n)
        {
            S(L).Pop(n);
        }

        public static LuaTypes lua_type(IntPtr L, int idx)
        {
            return (LuaTypes)(int)S(L).Type(idx);
        }

        public static void lua_pushnil(IntPtr L)
        {
            S(L).PushNil();
        }

        public static void lua_pushnumber(IntPtr L, double n)
        {
            S(L).PushNumber(n);
        }

        public static void lua_pushinteger(IntPtr L, long n)
        {
            S(L).PushInteger(n);
        }

        public static void lua_pushboolean(IntPtr L, bool b)
        {
            S(L).PushBoolean(b);
        }

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null)
            {
                S(L).PushNil();
            }
            else
            {
                S(L).PushString(s);
            }
        }

        public static double lua_tonumber(IntPtr L, int idx)
        {
            return S(L).ToNumber(idx);
        }

        public static long lua_tointeger(IntPtr L, int idx)
        {
            KLua l = S(L);
            return l.IsInteger(idx) ? l.ToInteger(idx) : (long)l.ToNumber(idx);
        }

        public static bool lua_toboolean(IntPtr L, int idx)
        {
            return S(L).ToBoolean(idx);
        }

        public static string lua_tostring(IntPtr L, int idx)
        {
            KLua l = S(L);
            LuaType t = l.Type(idx);
            if (t != LuaType.String && t != LuaType.Number)
            {
                return null;
            }
            return l.ToString(idx, false);
        }

        public static void lua_createtable(IntPtr L, int narr, int nrec)
        {
            S(L).CreateTable(narr, nrec);
        }

        public static void lua_rawset(IntPtr L, int idx)
        {
            S(L).RawSet(idx);
        }

        public static void lua_rawseti(IntPtr L, int idx, long n)
        {
            S(L).RawSetInteger(idx, n);
        }

        public static void lua_rawgeti(IntPtr L, int idx, long n)
        {
            S(L).RawGetInteger(idx, n);
        }

        public static double luaL_checknumber(IntPtr L, int idx)
        {
            KLua l = S(L);
            if (!l.IsNumber(idx))
            {
                // Throws a C# LuaException here, whereas the C luaL_checknumber raises a Lua
                // error. The message also lacks the function name that luaL_argerror adds; the
                // boolean and int64 checks below share this behaviour.
                throw ArgError(l, idx, "number");
            }
            return l.ToNumber(idx);
        }

        public static bool luaL_checkboolean(IntPtr L, int idx)
        {
            KLua l = S(L);
            if (l.Type(idx) != LuaType.Boolean)
            {
                throw ArgError(l, idx, "boolean");
            }
            return l.ToBoolean(idx);
        }

        internal static LuaException ArgError(KLua l, int idx, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", idx, expected, l.TypeName(idx)));
        }

        public static int tolua_objlen(IntPtr L, int idx)
        {
            return (int)S(L).Length(idx);
        }

        public static bool tolua_isint64(IntPtr L, int idx)
        {
            return S(L).IsInteger(idx);
        }

        public static bool tolua_isuint64(IntPtr L, int idx)
        {
            KLua l = S(L);
            return l.IsInteger(idx) && l.ToInteger(idx) >= 0;
        }

        public static long tolua_toint64(IntPtr L, int idx)
        {
            return lua_tointeger(L, idx);
        }

        public static ulong tolua_touint64(IntPtr L, int idx)
        {
            return (ulong)lua_tointeger(L, idx);
        }

        public static long tolua_checkint64(IntPtr L, int idx)
        {
            KLua l = S(L);
            if (l.IsInteger(idx))
            {
                return l.ToInteger(idx);
            }
            return (long)luaL_checknumber(L, idx);
        }

        public static ulong tolua_checkuint64(IntPtr L, int idx)
        {
            return (ulong)tolua_checkint64(L, idx);
        }

        public static void tolua_pushint64(IntPtr L, long n)
        {
            S(L).PushInteger(n);
        }

        public static void tolua_pushuint64(IntPtr L, ulong n)
        {
            S(L).PushInteger((long)n);
        }
    }
}
