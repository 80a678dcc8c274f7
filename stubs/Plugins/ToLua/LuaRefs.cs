// Stand-in for ToLua's LuaBaseRef, LuaFunction, LuaTable, LuaDelegate and LuaException (plug-in not available here): called members only.
using System;
using System.Collections.Generic;
using System.Reflection;
using KeraLua;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public static Exception luaStack = null;

        /// <summary>
        /// skip is unused and no stack is built here. ToLua's LuaException builds its own
        /// StackTrace from the current frames, dropping skip of them.
        /// </summary>
        public LuaException(string msg, Exception e = null, int skip = 1)
            : base(msg, e)
        {
        }
    }

    // A value kept alive in the Lua registry while C# holds it.
    public abstract class LuaBaseRef : IDisposable
    {
        public string name = null;
        protected int reference = -1;
        protected LuaState luaState;
        protected int count = 0;

        protected LuaBaseRef(int reference, LuaState state)
        {
            this.reference = reference;
            luaState = state;
            count = 1;
        }

        public bool IsAlive
        {
            get { return reference > 0 && luaState != null && !luaState.IsDisposed; }
        }

        public LuaState GetLuaState()
        {
            return luaState;
        }

        /// <summary>
        /// With no finalizer here, a reference that is never disposed holds its registry slot as
        /// long as the state lives. ToLua's LuaBaseRef also releases it from a finalizer.
        /// </summary>
        public virtual void Dispose()
        {
            --count;
            if (count > 0)
            {
                return;
            }
            if (IsAlive)
            {
                luaState.Unref(reference);
            }
            reference = -1;
            luaState = null;
        }

        // Pushes the referenced value on its state's stack.
        public void Push()
        {
            luaState.lua.RawGetInteger(LuaRegistry.Index, reference);
        }

        internal void PushOn(IntPtr L)
        {
            LuaDLL.S(L).RawGetInteger(LuaRegistry.Index, reference);
        }

        public override bool Equals(object o)
        {
            return this == (o as LuaBaseRef);
        }

        public override int GetHashCode()
        {
            return reference;
        }

        public static bool operator ==(LuaBaseRef a, LuaBaseRef b)
        {
            bool aNull = (object)a == null || !a.IsAlive;
            bool bNull = (object)b == null || !b.IsAlive;
            if (aNull || bNull)
            {
                return aNull == bNull;
            }
            return a.reference == b.reference && a.luaState == b.luaState;
        }

        public static bool operator !=(LuaBaseRef a, LuaBaseRef b)
        {
            return !(a == b);
        }
    }

    public class LuaFunction : LuaBaseRef, UnityCommon.IScriptFunction
    {
        struct Frame
        {
            public int oldTop;
            public int funcIndex;
            public int retPos;
        }

        readonly Stack<Frame> frames = new Stack<Frame>();

        public LuaFunction(int reference, LuaState state)
            : base(reference, state)
        {
        }

        IntPtr L
        {
            get { return luaState.L; }
        }

        public void BeginPCall()
        {
            if (!IsAlive)
            {
                throw new LuaException("the Lua function " + name + " has been disposed");
            }
            var l = luaState.lua;
            Frame f = new Frame();
            f.oldTop = l.GetTop();
            // Only the function is pushed, whereas ToLua's BeginPCall first pushes its traceback
            // handler below the function.
            Push();
            f.funcIndex = l.GetTop();
            frames.Push(f);
        }

        public void PCall()
        {
            Frame f = frames.Pop();
            var l = luaState.lua;
            int nargs = l.GetTop() - f.funcIndex;
            try
            {
                luaState.PCallAt(f.funcIndex, nargs, LuaDLL.LUA_MULTRET);
            }
            catch
            {
                l.SetTop(f.oldTop);
                throw;
            }
            f.retPos = f.funcIndex;
            frames.Push(f);
        }

        public void EndPCall()
        {
            if (frames.Count == 0)
            {
                return;
            }
            Frame f = frames.Pop();
            if (luaState != null && !luaState.IsDisposed)
            {
                luaState.lua.SetTop(f.oldTop);
            }
        }

        // The caller pushed one argument on the state itself.
        public void PushOne()
        {
        }

        public void Push(object o)
        {
            ToLua.Push(L, o);
        }

        public void Push(bool b)
        {
            luaState.Push(b);
        }

        public void Push(int n)
        {
            luaState.Push(n);
        }

        public void Push(uint n)
        {
            luaState.Push(n);
        }

        public void Push(long n)
        {
            luaState.Push(n);
        }

        public void Push(ulong n)
        {
            luaState.Push(n);
        }

        public void Push(double d)
        {
            luaState.Push(d);
        }

        public void Push(string s)
        {
            luaState.Push(s);
        }

        public void Push(LuaBaseRef r)
        {
            ToLua.Push(L, r);
        }

        public void PushObject(object o)
        {
            ToLua.PushObject(L, o);
        }

        public void Push(UnityCommon.IScriptIntKeyObject o)
        {
            if (o == null)
            {
                luaState.LuaPushNil();
                return;
            }
            o.PushSelf();
        }

        public void Push(UnityCommon.IScriptStringKeyObject o)
        {
            if (o == null)
            {
                luaState.LuaPushNil();
                return;
            }
            o.PushSelf();
        }

        public void PushGeneric<T>(T o)
        {
            ToLua.Push(L, (object)o);
        }

        public void PushArgs(object[] args)
        {
            if (args == null)
            {
                return;
            }
            for (int i = 0; i < args.Length; i++)
            {
                ToLua.Push(L, args[i]);
            }
        }

        int NextRet()
        {
            Frame f = frames.Pop();
            int pos = f.retPos++;
            frames.Push(f);
            return pos;
        }

        internal int CheckValueIndex()
        {
            return NextRet();
        }

        public T CheckValue<T>()
        {
            return ToLua.CheckValue<T>(L, NextRet());
        }

        public void Call()
        {
            BeginPCall();
            PCall();
            EndPCall();
        }

        public void Call<T1>(T1 a1)
        {
            BeginPCall();
            PushGeneric(a1);
            PCall();
            EndPCall();
        }

        public void Call<T1, T2>(T1 a1, T2 a2)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PCall();
            EndPCall();
        }

        public void Call<T1, T2, T3>(T1 a1, T2 a2, T3 a3)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PCall();
            EndPCall();
        }

        public void Call<T1, T2, T3, T4>(T1 a1, T2 a2, T3 a3, T4 a4)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PCall();
            EndPCall();
        }

        public void Call<T1, T2, T3, T4, T5>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PCall();
            EndPCall();
        }

        public void Call<T1, T2, T3, T4, T5, T6>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PushGeneric(a6);
            PCall();
            EndPCall();
        }

        public void Call<T1, T2, T3, T4, T5, T6, T7>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PushGeneric(a6);
            PushGeneric(a7);
            PCall();
            EndPCall();
        }

        public void Call<T1, T2, T3, T4, T5, T6, T7, T8>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7, T8 a8)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PushGeneric(a6);
            PushGeneric(a7);
            PushGeneric(a8);
            PCall();
            EndPCall();
        }

        public void Call<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7, T8 a8, T9 a9)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PushGeneric(a6);
            PushGeneric(a7);
            PushGeneric(a8);
            PushGeneric(a9);
            PCall();
            EndPCall();
        }

        R Finish<R>()
        {
            PCall();
            R ret = CheckValue<R>();
            EndPCall();
            return ret;
        }

        public R Invoke<T1, R>(T1 a1)
        {
            BeginPCall();
            PushGeneric(a1);
            return Finish<R>();
        }

        public R Invoke<T1, T2, R>(T1 a1, T2 a2)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            return Finish<R>();
        }

        public R Invoke<T1, T2, T3, R>(T1 a1, T2 a2, T3 a3)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            return Finish<R>();
        }

        public R Invoke<T1, T2, T3, T4, R>(T1 a1, T2 a2, T3 a3, T4 a4)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            return Finish<R>();
        }

        public R Invoke<T1, T2, T3, T4, T5, R>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            return Finish<R>();
        }

        public R Invoke<T1, T2, T3, T4, T5, T6, R>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PushGeneric(a6);
            return Finish<R>();
        }

        public R Invoke<T1, T2, T3, T4, T5, T6, T7, R>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PushGeneric(a6);
            PushGeneric(a7);
            return Finish<R>();
        }

        public R Invoke<T1, T2, T3, T4, T5, T6, T7, T8, R>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7, T8 a8)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PushGeneric(a6);
            PushGeneric(a7);
            PushGeneric(a8);
            return Finish<R>();
        }

        public R Invoke<T1, T2, T3, T4, T5, T6, T7, T8, T9, R>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7, T8 a8, T9 a9)
        {
            BeginPCall();
            PushGeneric(a1);
            PushGeneric(a2);
            PushGeneric(a3);
            PushGeneric(a4);
            PushGeneric(a5);
            PushGeneric(a6);
            PushGeneric(a7);
            PushGeneric(a8);
            PushGeneric(a9);
            return Finish<R>();
        }
    }

    public class LuaTable : LuaBaseRef
    {
        public LuaTable(int reference, LuaState state)
            : base(reference, state)
        {
        }

        IntPtr L
        {
            get { return luaState.L; }
        }

        object Get(Action pushKey)
        {
            var l = luaState.lua;
            int top = l.GetTop();
            Push();
            pushKey();
            l.GetTable(-2);
            object o = ToLua.ToVarObject(L, -1);
            l.SetTop(top);
            return o;
        }

        void Set(Action pushKey, object value)
        {
            var l = luaState.lua;
            int top = l.GetTop();
            Push();
            pushKey();
            ToLua.Push(L, value);
            l.SetTable(-3);
            l.SetTop(top);
        }

        public object this[string key]
        {
            get { return Get(() => luaState.lua.PushString(key)); }
            set { Set(() => luaState.lua.PushString(key), value); }
        }

        public object this[int key]
        {
            get { return Get(() => luaState.lua.PushInteger(key)); }
            set { Set(() => luaState.lua.PushInteger(key), value); }
        }

        public int Length
        {
            get
            {
                var l = luaState.lua;
                Push();
                int n = (int)l.Length(-1);
                l.Pop(1);
                return n;
            }
        }

        public LuaFunction GetLuaFunction(string key)
        {
            var l = luaState.lua;
            int top = l.GetTop();
            Push();
            l.PushString(key);
            l.GetTable(-2);
            LuaFunction func = null;
            if (l.Type(-1) == LuaType.Function)
            {
                func = new LuaFunction(l.Ref(LuaRegistry.Index), luaState);
                func.name = (name == null ? string.Empty : name + ".") + key;
            }
            l.SetTop(top);
            return func;
        }

        public LuaDictTable ToDictTable()
        {
            var l = luaState.lua;
            int top = l.GetTop();
            var entries = new List<System.Collections.DictionaryEntry>();
            Push();
            l.PushNil();
            while (l.Next(-2))
            {
                object value = ToLua.ToVarObject(L, -1);
                object key = ToLua.ToVarObject(L, -2);
                entries.Add(new System.Collections.DictionaryEntry(key, value));
                l.Pop(1);
            }
            l.SetTop(top);
            return new LuaDictTable(entries);
        }

        public object[] ToArray()
        {
            int n = Length;
            object[] items = new object[n];
            for (int i = 0; i < n; i++)
            {
                items[i] = this[i + 1];
            }
            return items;
        }

        public void Call<T1, T2>(string key, T1 a1, T2 a2)
        {
            LuaFunction func = GetLuaFunction(key);
            if (func != null)
            {
                func.Call(a1, a2);
                func.Dispose();
            }
        }
    }

    // A Lua function (and its optional self table) behind a C# delegate.
    public class LuaDelegate
    {
        public LuaFunction func = null;
        public LuaTable self = null;
        public MethodInfo method = null;

        public LuaDelegate(LuaFunction func)
        {
            this.func = func;
        }

        public LuaDelegate(LuaFunction func, LuaTable self)
        {
            this.func = func;
            this.self = self;
        }

        public virtual void Dispose()
        {
            method = null;
            if (func != null)
            {
                func.Dispose();
                func = null;
            }
            if (self != null)
            {
                self.Dispose();
                self = null;
            }
        }

        public override bool Equals(object o)
        {
            LuaDelegate other = o as LuaDelegate;
            if (other == null)
            {
                return false;
            }
            return func == other.func && self == other.self;
        }

        public override int GetHashCode()
        {
            return func == null ? 0 : func.GetHashCode();
        }

        // Calls the Lua function with the delegate's arguments (self first when there is one) and converts its first result.
        public object Invoke(Type returnType, object[] args)
        {
            func.BeginPCall();
            if (self != null)
            {
                func.Push(self);
            }
            func.PushArgs(args);
            func.PCall();
            object ret = null;
            if (returnType != typeof(void))
            {
                ret = ToLua.ChangeType(ToLua.ToVarObject(func.GetLuaState().L, FirstResult()), returnType);
            }
            func.EndPCall();
            return ret;
        }

        int FirstResult()
        {
            return func.CheckValueIndex();
        }
    }
}
