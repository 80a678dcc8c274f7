/*
 * Wraps one Lua table and a fixed number of integer-indexed function slots, so C# can call the
 * table's functions as methods with the table passed first as self. Slots start empty and are
 * filled with SetMethod, either with a given function or one looked up by name in the table. The
 * Call overloads return false for an empty slot and ignore any result, while the CallIntRet
 * overloads read back an int. The table and every function stored in a slot are released by
 * Dispose; afterwards both fields are null, so any further call on the wrapper throws.
 */
using System;
using LuaInterface;
using UnityCommon;

namespace Lua
{
    public class LuaMethodTable : IScriptIntKeyObject, IDisposable
    {
        //luaRefTable, type is lua table
        LuaTable _luaRefTable;
        /// <summary>
        /// One slot per method index, sized once in the constructor and never resized; slots stay
        /// null until SetMethod fills them, and an index outside 0..Length-1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        LuaFunction[] _luaFunctions;

        /// <summary>
        /// The wrapper takes over the table and later disposes it; for example, a methodcount of 4
        /// gives valid indices 0 to 3, all empty at first.
        /// </summary>
        public LuaMethodTable(LuaTable table, int methodcount)
        {
            _luaRefTable = table;
            _luaFunctions = new LuaFunction[methodcount];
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
        /// The null check on the table makes a second Dispose a no-op. Because of that early
        /// return, the slot functions are only released when the table was still held.
        /// </summary>
        protected void DODispose()
        {
            if (_luaRefTable == null)
                return;
            _luaRefTable.Dispose();
            _luaRefTable = null;

            if (_luaFunctions == null)
                return;
            // Empty slots stay null, so they are skipped rather than disposed.
            for (int i = 0; i < _luaFunctions.Length; ++i)
            {
                if (_luaFunctions[i] != null)
                {
                    _luaFunctions[i].Dispose();
                }
            }
            _luaFunctions = null;
        }

        public void PushSelf()
        {
            // Places the wrapped table on the Lua stack, for code that needs it as a stack value
            // instead of a call argument.
            _luaRefTable.Push();
        }

        //------------------------------------------------
        // call script functions

        public bool Call(int index)
        {
            // An empty slot returns false without calling anything. The table is passed as the
            // first argument, so a Lua function defined with colon syntax receives it as self.
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable);
            return true;
        }

        /// <summary>
        /// Same pattern as the zero-argument Call, with each extra argument passed in order after
        /// self; the overloads continue up to eight arguments.
        /// </summary>
        public bool Call<T0>(int index, T0 arg0)
        {
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0);
            return true;
        }

        public bool Call<T0, T1>(int index, T0 arg0, T1 arg1)
        {
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1);
            return true;
        }

        public bool Call<T0, T1, T2>(int index, T0 arg0, T1 arg1, T2 arg2)
        {
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2);
            return true;
        }

        public bool Call<T0, T1, T2, T3>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2, arg3);
            return true;
        }

        public bool Call<T0, T1, T2, T3, T4>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2, arg3, arg4);
            return true;
        }

        public bool Call<T0, T1, T2, T3, T4, T5>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
        {
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2, arg3, arg4, arg5);
            return true;
        }

        public bool Call<T0, T1, T2, T3, T4, T5, T6>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6)
        {
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2, arg3, arg4, arg5, arg6);
            return true;
        }

        /// <summary>
        /// Eight arguments after self is the largest overload offered; longer calls must go through
        /// GetMethod and the LuaFunction directly.
        /// </summary>
        public bool Call<T0, T1, T2, T3, T4, T5, T6, T7>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7)
        {
            LuaFunction funcRef = _luaFunctions[index];
            if (funcRef == null)
                return false;
            funcRef.Call(_luaRefTable, arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
            return true;
        }

        //------------------------------------------------
        // Script functions
        public LuaFunction GetMethod(int index)
        {
            // Returns null for a slot that was never filled.
            return _luaFunctions[index];
        }

        public void SetMethod(int index, LuaFunction func)
        {
            // Overwrites the slot as given, null included. The stored function is then released by
            // Dispose; a function that was already in the slot is not disposed here.
            _luaFunctions[index] = func;
        }

        public void SetMethod(int index, string funcname)
        {
            // If the table has no function under funcname, the lookup yields null and the slot
            // keeps whatever it held before.
            LuaFunction funcRef = _luaRefTable.GetLuaFunction(funcname);
            if (funcRef != null)
            {
                _luaFunctions[index] = funcRef;
            }
        }

        public bool Callable(int index)
        {
            // Lets callers test a slot before using the CallIntRet overloads, which do not check
            // for an empty slot themselves.
            return _luaFunctions[index] != null;
        }

        // return int is functions

        public int CallIntRet(int index)
        {
            LuaFunction funcRef = _luaFunctions[index];
            // With no null check, an empty slot fails on the Invoke call instead of returning a
            // flag. Invoke passes the table as self and converts the single Lua result to int.
            return funcRef.Invoke<LuaTable, int>(_luaRefTable);
        }

        public int CallIntRet<T0>(int index, T0 arg0)
        {
            LuaFunction funcRef = _luaFunctions[index];
            return funcRef.Invoke<LuaTable, T0, int>(_luaRefTable, arg0);
        }

        public int CallIntRet<T0, T1>(int index, T0 arg0, T1 arg1)
        {
            LuaFunction funcRef = _luaFunctions[index];
            return funcRef.Invoke<LuaTable, T0, T1, int>(_luaRefTable, arg0, arg1);
        }

        public int CallIntRet<T0, T1, T2>(int index, T0 arg0, T1 arg1, T2 arg2)
        {
            LuaFunction funcRef = _luaFunctions[index];
            return funcRef.Invoke<LuaTable, T0, T1, T2, int>(_luaRefTable, arg0, arg1, arg2);
        }

        public int CallIntRet<T0, T1, T2, T3>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            LuaFunction funcRef = _luaFunctions[index];
            return funcRef.Invoke<LuaTable, T0, T1, T2, T3, int>(_luaRefTable, arg0, arg1, arg2, arg3);
        }

        public int CallIntRet<T0, T1, T2, T3, T4>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            LuaFunction funcRef = _luaFunctions[index];
            return funcRef.Invoke<LuaTable, T0, T1, T2, T3, T4, int>(_luaRefTable, arg0, arg1, arg2, arg3, arg4);
        }

        public int CallIntRet<T0, T1, T2, T3, T4, T5>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
        {
            LuaFunction funcRef = _luaFunctions[index];
            return funcRef.Invoke<LuaTable, T0, T1, T2, T3, T4, T5, int>(_luaRefTable, arg0, arg1, arg2, arg3, arg4, arg5);
        }

        public int CallIntRet<T0, T1, T2, T3, T4, T5, T6>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6)
        {
            LuaFunction funcRef = _luaFunctions[index];
            return funcRef.Invoke<LuaTable, T0, T1, T2, T3, T4, T5, T6, int>(_luaRefTable, arg0, arg1, arg2, arg3, arg4, arg5, arg6);
        }

        /// <summary>
        /// Eight arguments plus self is the largest int-returning form, matching the Call
        /// overloads.
        /// </summary>
        public int CallIntRet<T0, T1, T2, T3, T4, T5, T6, T7>(int index, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7)
        {
            LuaFunction funcRef = _luaFunctions[index];
            return funcRef.Invoke<LuaTable, T0, T1, T2, T3, T4, T5, T6, T7, int>(_luaRefTable, arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
        }

    }
}
