/*
 * Wraps a Lua table and calls its functions by name, passing the table first as self.
 * GetMethodWithName looks in a name-to-function cache before the table and caches only functions
 * that were found. The Call overloads return false when the name is not a function. Dispose
 * releases the table and every cached function.
 */
using System;
using System.Collections.Generic;

using LuaInterface;
using UnityCommon;

namespace Lua
{
    public class LuaStringMethodTable : IScriptStringKeyObject, IDisposable
    {
        //luaRefTable, type is lua table

        LuaTable _luaRefTable;
        /// <summary>
        /// Holds only non-null functions, so a name that is missing from the table is looked up
        /// again on every call.
        /// </summary>
        Dictionary<string, LuaFunction> _luaFunctions = new Dictionary<string, LuaFunction>();

        public LuaStringMethodTable(LuaTable table)
        {
            _luaRefTable = table;
        }

        public LuaTable GetLuaTable()
        {
            return _luaRefTable;
        }

        public void Dispose()
        {
            DODispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The null check on the table makes a second Dispose a no-op, and cached functions are
        /// only released when the table was still held.
        /// </summary>
        protected void DODispose()
        {
            if (_luaRefTable == null)
                return;
            _luaRefTable.Dispose();
            _luaRefTable = null;

            if (_luaFunctions == null)
                return;

            foreach (var kv in _luaFunctions)
            {
                kv.Value.Dispose();
            }
            _luaFunctions = null;
        }

        public void PushSelf()
        {
            _luaRefTable.Push();
        }

        //------------------------------------------------
        // Script functions
        public IScriptFunction GetFunction(string name)
        {
            // Goes straight to the table and skips the cache. The returned function is not cached,
            // so this object's Dispose does not release it.
            return _luaRefTable.GetLuaFunction(name);
        }

        public LuaFunction GetMethodWithName(string name)
        {
            LuaFunction func = null;
            // A cache hit skips the table lookup entirely.
            if (_luaFunctions.TryGetValue(name, out func))
                return func;

            func = _luaRefTable.GetLuaFunction(name);
            if (func == null)
                return null;  // not found
            // TryGetValue has just missed, so Add cannot meet a duplicate key.
            _luaFunctions.Add(name, func);
            return func;
        }

        // call

        public bool Call(string name)
        {
            // A name that is absent from the table makes the call return false without running
            // anything.
            LuaFunction funcRef = GetMethodWithName(name);
            if (funcRef == null)
                return false;
            // The table is passed as the first argument so colon-defined Lua functions get it as
            // self.
            funcRef.Call(_luaRefTable);
            return true;
        }

        public bool Call<T0>(string name, T0 arg0)
        {
            LuaFunction funcRef = GetMethodWithName(name);
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0);
            return true;
        }

        public bool Call<T0, T1>(string name, T0 arg0, T1 arg1)
        {
            LuaFunction funcRef = GetMethodWithName(name);
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1);
            return true;
        }

        public bool Call<T0, T1, T2>(string name, T0 arg0, T1 arg1, T2 arg2)
        {
            LuaFunction funcRef = GetMethodWithName(name);
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2);
            return true;
        }

        public bool Call<T0, T1, T2, T3>(string name, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            LuaFunction funcRef = GetMethodWithName(name);
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2, arg3);
            return true;
        }

        /// <summary>
        /// Five arguments after self is the largest overload this class offers.
        /// </summary>
        public bool Call<T0, T1, T2, T3, T4>(string name, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            LuaFunction funcRef = GetMethodWithName(name);
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2, arg3, arg4);
            return true;
        }
    }
}
