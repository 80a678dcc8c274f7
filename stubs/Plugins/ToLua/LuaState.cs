// Stand-in for ToLua's LuaState (plug-in not available here): called members only, a real Lua 5.4 (KeraLua) underneath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using KeraLua;
using KLua = KeraLua.Lua;
using NativeFn = KeraLua.LuaFunction;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        public IntPtr L;
        public string name = "LuaState";
        public static bool LogGC = false;

        internal KLua lua;
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        readonly List<string> searchPaths = new List<string>();
        readonly List<NativeFn> keepAlive = new List<NativeFn>();
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> objectIds = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        int nextObjectId = 1;

        int errorTagRef;
        int wrapRef;
        int makeClassRef;
        int uboxRef;
        int tracebackRef;
        int objectClassRef;
        readonly Stack<int> regStack = new Stack<int>();
        NativeFn gcFunction;
        NativeFn loaderFunction;
        NativeFn reflectIndexFunction;

        const string Boot = @"
local ERR = {}
local select, error, rawget, rawset, setmetatable, tostring = select, error, rawget, rawset, setmetatable, tostring
local function check(...)
    if select('#', ...) > 0 and (...) == ERR then
        local _, msg = ...
        error(msg, 0)
    end
    return ...
end
local function wrap(f)
    return function(...) return check(f(...)) end
end
local function lookup(cls, key)
    local c = cls
    while c ~= nil do
        local v = rawget(c, key)
        if v ~= nil then return v, nil end
        local g = rawget(c, '.get')
        if g ~= nil and g[key] ~= nil then return nil, g[key] end
        c = rawget(c, '.base')
    end
    return nil, nil
end
local function findset(cls, key)
    local c = cls
    while c ~= nil do
        local s = rawget(c, '.set')
        if s ~= nil and s[key] ~= nil then return s[key] end
        c = rawget(c, '.base')
    end
    return nil
end
local function makeclass(cls, isclass)
    cls['.get'] = cls['.get'] or {}
    cls['.set'] = cls['.set'] or {}
    if not isclass then
        setmetatable(cls, {
            __index = function(t, k)
                local v, g = lookup(cls, k)
                if g ~= nil then return g(t) end
                return v
            end,
            __newindex = function(t, k, v)
                local s = findset(cls, k)
                if s ~= nil then s(t, v) else rawset(t, k, v) end
            end,
        })
        return cls
    end
    cls.__index = function(obj, k)
        local v, g = lookup(cls, k)
        if g ~= nil then return g(obj) end
        if v == nil then
            local r = rawget(cls, '.reflect')
            if r == nil then
                local c = rawget(cls, '.base')
                while c ~= nil and r == nil do r = rawget(c, '.reflect'); c = rawget(c, '.base') end
            end
            if r ~= nil then return r(obj, k) end
        end
        return v
    end
    cls.__newindex = function(obj, k, v)
        local s = findset(cls, k)
        if s == nil then error('field or property ' .. tostring(k) .. ' does not exist', 2) end
        s(obj, v)
    end
    setmetatable(cls, {
        __index = function(t, k)
            local v, g = lookup(cls, k)
            if g ~= nil then return g(t) end
            return v
        end,
        __newindex = function(t, k, v)
            local s = findset(cls, k)
            if s ~= nil then s(t, v) else rawset(t, k, v) end
        end,
        __call = function(t, ...)
            local n = lookup(cls, 'New')
            if n == nil then error('no constructor for ' .. tostring(rawget(cls, '.name')), 2) end
            return n(...)
        end,
    })
    return cls
end
return ERR, wrap, makeclass, setmetatable({}, { __mode = 'v' })
";

        public LuaState()
        {
            lua = new KLua(true);
            lua.Encoding = System.Text.Encoding.UTF8;
            L = lua.Handle;
            states[L] = this;

            if (lua.LoadString(Boot, "tolua") != LuaStatus.OK || lua.PCall(0, 4, 0) != LuaStatus.OK)
            {
                throw new LuaException(lua.ToString(-1, false));
            }
            uboxRef = lua.Ref(LuaRegistry.Index);
            makeClassRef = lua.Ref(LuaRegistry.Index);
            wrapRef = lua.Ref(LuaRegistry.Index);
            errorTagRef = lua.Ref(LuaRegistry.Index);

            lua.GetGlobal("debug");
            lua.GetField(-1, "traceback");
            tracebackRef = lua.Ref(LuaRegistry.Index);
            lua.Pop(1);

            gcFunction = CollectObject;
            reflectIndexFunction = ReflectIndex;
            loaderFunction = LoadModule;
            InstallLoader();

            // as in ToLua, print goes to the engine's log
            PushNative(Print);
            lua.SetGlobal("print");

            lua.NewTable();
            objectClassRef = lua.Ref(LuaRegistry.Index);
            PrepareClassTable(objectClassRef, typeof(object));
            classRefs[typeof(object)] = objectClassRef;
        }

        public static LuaState Get(IntPtr ptr)
        {
            LuaState state;
            if (states.TryGetValue(ptr, out state))
            {
                return state;
            }
            KLua l = KLua.FromIntPtr(ptr);
            if (l != null && l.MainThread != null && states.TryGetValue(l.MainThread.Handle, out state))
            {
                return state;
            }
            return null;
        }

        internal static LuaState Of(IntPtr L)
        {
            LuaState state = Get(L);
            if (state == null)
            {
                throw new LuaException("no LuaState for this lua_State");
            }
            return state;
        }

        internal static int RaiseError(IntPtr L, string message)
        {
            LuaState state = Of(L);
            KLua l = LuaDLL.S(L);
            l.RawGetInteger(LuaRegistry.Index, state.errorTagRef);
            l.PushString(message ?? "error");
            return 2;
        }

        // ---------------------------------------------------------------- life

        public void Start()
        {
        }

        public void LuaSetTop(int top)
        {
            lua.SetTop(top);
        }

        public int LuaGetTop()
        {
            return lua.GetTop();
        }

        public void LuaPushNil()
        {
            lua.PushNil();
        }

        public void LuaCreateTable(int narr = 0, int nrec = 0)
        {
            lua.CreateTable(narr, nrec);
        }

        public void LuaRawSet(int idx)
        {
            lua.RawSet(idx);
        }

        public void LuaRawSetI(int idx, int n)
        {
            lua.RawSetInteger(idx, n);
        }

        public void Dispose()
        {
            if (lua == null)
            {
                return;
            }
            states.Remove(L);
            lua.Close();
            lua = null;
            L = IntPtr.Zero;
            objects.Clear();
            objectIds.Clear();
            keepAlive.Clear();
        }

        public bool IsDisposed
        {
            get { return lua == null; }
        }

        // ---------------------------------------------------------------- scripts

        public void AddSearchPath(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath))
            {
                return;
            }
            // Null or empty paths are ignored and relative paths are accepted. ToLua's
            // AddSearchPath throws a LuaException for any path that is not rooted.
            string path = fullPath.Replace('\\', '/');
            if (path.EndsWith("/?.lua"))
            {
                path = path.Substring(0, path.Length - 6);
            }
            if (!searchPaths.Contains(path))
            {
                searchPaths.Add(path);
            }
        }

        public string FindFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            string name = fileName.Replace('\\', '/');
            if (name.EndsWith(".lua"))
            {
                name = name.Substring(0, name.Length - 4);
            }
            name = name.Replace('.', '/') + ".lua";
            if (Path.IsPathRooted(name) && File.Exists(name))
            {
                return name;
            }
            foreach (string dir in searchPaths)
            {
                string full = Path.Combine(dir, name);
                if (File.Exists(full))
                {
                    return full;
                }
                string lower = Path.Combine(dir, name.ToLowerInvariant());
                if (File.Exists(lower))
                {
                    return lower;
                }
            }
            return null;
        }

        void InstallLoader()
        {
            lua.GetGlobal("package");
            lua.GetField(-1, "searchers");
            int n = (int)lua.Length(-1);
            for (int i = n; i >= 2; i--)
            {
                lua.RawGetInteger(-1, i);
                lua.RawSetInteger(-2, i + 1);
            }
            PushNative(loaderFunction);
            lua.RawSetInteger(-2, 2);
            lua.Pop(2);
        }

        int LoadModule(IntPtr ptr)
        {
            KLua l = LuaDLL.S(ptr);
            string module = l.ToString(1, false);
            string file = FindFile(module);
            if (file == null)
            {
                l.PushString(string.Format("\n\tno file '{0}' in the search paths of LuaState", module));
                return 1;
            }
            if (l.LoadBuffer(File.ReadAllBytes(file), "@" + file) != LuaStatus.OK)
            {
                return RaiseError(ptr, l.ToString(-1, false));
            }
            l.PushString(file);
            return 2;
        }

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            int top = lua.GetTop();
            try
            {
                LoadAndRun(System.Text.Encoding.UTF8.GetBytes(chunk), chunkName, 0);
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        public T DoString<T>(string chunk, string chunkName = "LuaState.cs")
        {
            int top = lua.GetTop();
            try
            {
                LoadAndRun(System.Text.Encoding.UTF8.GetBytes(chunk), chunkName, 1);
                return ToLua.CheckValue<T>(L, -1);
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        public void DoFile(string fileName)
        {
            string file = FindFile(fileName);
            if (file == null)
            {
                throw new LuaException(string.Format("cannot open {0}: no such file in the search paths", fileName));
            }
            int top = lua.GetTop();
            try
            {
                LoadAndRun(File.ReadAllBytes(file), "@" + file, 0);
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        void LoadAndRun(byte[] chunk, string chunkName, int results)
        {
            if (lua.LoadBuffer(chunk, chunkName) != LuaStatus.OK)
            {
                string msg = lua.ToString(-1, false);
                lua.Pop(1);
                throw new LuaException(msg);
            }
            PCallAt(lua.GetTop(), 0, results);
        }

        // Calls the function at funcIndex with the values above it; leaves `results` values (or all, -1) in its place.
        internal void PCallAt(int funcIndex, int nargs, int results)
        {
            lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
            lua.Insert(funcIndex);
            LuaStatus status = lua.PCall(nargs, results, funcIndex);
            lua.Remove(funcIndex);
            if (status != LuaStatus.OK)
            {
                string msg = lua.ToString(-1, false) ?? "error object is not a string";
                lua.Pop(1);
                throw new LuaException(msg);
            }
        }

        // ---------------------------------------------------------------- globals

        bool PushPath(string fullPath)
        {
            string[] parts = fullPath.Split('.');
            lua.PushGlobalTable();
            for (int i = 0; i < parts.Length; i++)
            {
                if (lua.Type(-1) != LuaType.Table && lua.Type(-1) != LuaType.UserData)
                {
                    lua.Pop(1);
                    lua.PushNil();
                    return false;
                }
                if (lua.Type(-1) == LuaType.Table)
                {
                    lua.GetField(-1, parts[i]);
                }
                else
                {
                    lua.PushNil();
                }
                lua.Remove(-2);
            }
            return lua.Type(-1) != LuaType.Nil;
        }

        public object this[string fullPath]
        {
            get
            {
                int top = lua.GetTop();
                PushPath(fullPath);
                object o = ToLua.ToVarObject(L, -1);
                lua.SetTop(top);
                return o;
            }
            set
            {
                int top = lua.GetTop();
                int dot = fullPath.LastIndexOf('.');
                if (dot < 0)
                {
                    lua.PushGlobalTable();
                }
                else if (!PushPath(fullPath.Substring(0, dot)) || lua.Type(-1) != LuaType.Table)
                {
                    lua.SetTop(top);
                    throw new LuaException(string.Format("{0} has no table to hold it", fullPath));
                }
                lua.PushString(dot < 0 ? fullPath : fullPath.Substring(dot + 1));
                Push(value);
                lua.SetTable(-3);
                lua.SetTop(top);
            }
        }

        public LuaTable GetTable(string fullPath, bool beLogMiss = true)
        {
            int top = lua.GetTop();
            PushPath(fullPath);
            LuaTable table = null;
            if (lua.Type(-1) == LuaType.Table)
            {
                table = new LuaTable(lua.Ref(LuaRegistry.Index), this);
                table.name = fullPath;
            }
            else if (beLogMiss)
            {
                UnityEngine.Debug.LogWarning("Lua table " + fullPath + " not exists");
            }
            lua.SetTop(top);
            return table;
        }

        public LuaFunction GetFunction(string fullPath, bool beLogMiss = true)
        {
            int top = lua.GetTop();
            PushPath(fullPath);
            LuaFunction func = null;
            if (lua.Type(-1) == LuaType.Function)
            {
                func = new LuaFunction(lua.Ref(LuaRegistry.Index), this);
                func.name = fullPath;
            }
            else if (beLogMiss)
            {
                UnityEngine.Debug.LogWarning("Lua function " + fullPath + " not exists");
            }
            lua.SetTop(top);
            return func;
        }

        internal void Unref(int reference)
        {
            if (lua != null && reference > 0)
            {
                lua.Unref(LuaRegistry.Index, reference);
            }
        }

        // ---------------------------------------------------------------- push

        public void Push(object o)
        {
            ToLua.Push(L, o);
        }

        public void Push(bool b)
        {
            lua.PushBoolean(b);
        }

        public void Push(int n)
        {
            lua.PushInteger(n);
        }

        public void Push(uint n)
        {
            lua.PushInteger(n);
        }

        public void Push(long n)
        {
            lua.PushInteger(n);
        }

        public void Push(ulong n)
        {
            lua.PushInteger((long)n);
        }

        public void Push(double d)
        {
            lua.PushNumber(d);
        }

        public void Push(string s)
        {
            LuaDLL.lua_pushstring(L, s);
        }

        static int Print(IntPtr ptr)
        {
            KLua l = KLua.FromIntPtr(ptr);
            int n = l.GetTop();
            var text = new System.Text.StringBuilder();
            for (int i = 1; i <= n; i++)
            {
                if (i > 1)
                {
                    text.Append('\t');
                }
                text.Append(l.ToString(i, true));
            }
            UnityEngine.Debug.Log(text.ToString());
            return 0;
        }

        internal void PushNative(NativeFn fn)
        {
            keepAlive.Add(fn);
            lua.PushCFunction(fn);
        }

        // A C# function as Lua sees it: errors it reports come back out as Lua errors.
        internal void PushCSFunction(LuaCSFunction fn)
        {
            NativeFn native = ptr =>
            {
                try
                {
                    return fn(ptr);
                }
                catch (Exception e)
                {
                    return LuaDLL.toluaL_exception(ptr, e);
                }
            };
            lua.RawGetInteger(LuaRegistry.Index, wrapRef);
            PushNative(native);
            lua.Call(1, 1);
        }

        // ---------------------------------------------------------------- C# objects as userdata

        internal void PushUserObject(object o)
        {
            int id;
            if (objectIds.TryGetValue(o, out id))
            {
                lua.RawGetInteger(LuaRegistry.Index, uboxRef);
                if (lua.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    lua.Remove(-2);
                    return;
                }
                lua.Pop(2);
            }
            else
            {
                id = nextObjectId++;
                objects[id] = o;
                objectIds[o] = id;
            }
            IntPtr block = lua.NewUserData(sizeof(int));
            Marshal.WriteInt32(block, id);
            lua.RawGetInteger(LuaRegistry.Index, ClassRefOf(o.GetType()));
            lua.SetMetaTable(-2);
            lua.RawGetInteger(LuaRegistry.Index, uboxRef);
            lua.PushCopy(-2);
            lua.RawSetInteger(-2, id);
            lua.Pop(1);
        }

        internal object ToUserObject(int idx)
        {
            if (lua.Type(idx) != LuaType.UserData)
            {
                return null;
            }
            IntPtr block = lua.ToUserData(idx);
            if (block == IntPtr.Zero)
            {
                return null;
            }
            object o;
            objects.TryGetValue(Marshal.ReadInt32(block), out o);
            return o;
        }

        int CollectObject(IntPtr ptr)
        {
            KLua l = LuaDLL.S(ptr);
            IntPtr block = l.ToUserData(1);
            if (block != IntPtr.Zero)
            {
                int id = Marshal.ReadInt32(block);
                object o;
                if (objects.TryGetValue(id, out o))
                {
                    objects.Remove(id);
                    objectIds.Remove(o);
                }
            }
            return 0;
        }

        // Members of objects whose type has no wrap: read through reflection.
        int ReflectIndex(IntPtr ptr)
        {
            try
            {
                object o = ToUserObject(1);
                Array array = o as Array;
                if (array != null && lua.IsInteger(2))
                {
                    long i = lua.ToInteger(2);
                    ToLua.Push(ptr, i >= 0 && i < array.Length ? array.GetValue(i) : null);
                    return 1;
                }
                string key = lua.ToString(2, false);
                if (o == null || key == null)
                {
                    lua.PushNil();
                    return 1;
                }
                return ToLua.ReflectMember(ptr, o, key);
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(ptr, e);
            }
        }

        int ClassRefOf(Type t)
        {
            for (Type c = t; c != null; c = c.BaseType)
            {
                int r;
                if (classRefs.TryGetValue(c, out r) && IsRegistered(r))
                {
                    return r;
                }
            }
            return objectClassRef;
        }

        readonly HashSet<int> registered = new HashSet<int>();

        bool IsRegistered(int r)
        {
            return r == objectClassRef || registered.Contains(r);
        }

        int GetOrCreateClassRef(Type t)
        {
            int r;
            if (!classRefs.TryGetValue(t, out r))
            {
                lua.NewTable();
                if (objectClassRef != 0)
                {
                    lua.PushString(".base");
                    lua.RawGetInteger(LuaRegistry.Index, objectClassRef);
                    lua.RawSet(-3);
                }
                r = lua.Ref(LuaRegistry.Index);
                classRefs[t] = r;
            }
            return r;
        }

        void PrepareClassTable(int r, Type t)
        {
            lua.RawGetInteger(LuaRegistry.Index, makeClassRef);
            lua.RawGetInteger(LuaRegistry.Index, r);
            lua.PushBoolean(true);
            lua.Call(2, 1);
            lua.PushString(".name");
            lua.PushString(t.FullName);
            lua.RawSet(-3);
            lua.PushString("__gc");
            PushNative(gcFunction);
            lua.RawSet(-3);
            lua.PushString(".reflect");
            PushNative(reflectIndexFunction);
            lua.RawSet(-3);
            lua.Pop(1);
        }

        // ---------------------------------------------------------------- registration (used by the wraps and the binder)

        public void BeginModule(string moduleName)
        {
            if (moduleName == null)
            {
                lua.PushGlobalTable();
            }
            else
            {
                if (lua.GetField(-1, moduleName) != LuaType.Table)
                {
                    lua.Pop(1);
                    lua.NewTable();
                    lua.PushCopy(-1);
                    lua.SetField(-3, moduleName);
                }
            }
            regStack.Push(lua.GetTop());
        }

        public void EndModule()
        {
            regStack.Pop();
            lua.Pop(1);
        }

        public int BeginClass(Type t, Type baseType, string name = null)
        {
            if (regStack.Count == 0)
            {
                BeginModule(null);
                implicitModule.Push(true);
            }
            else
            {
                implicitModule.Push(false);
            }
            int r = GetOrCreateClassRef(t);
            PrepareClassTable(r, t);
            registered.Add(r);
            lua.RawGetInteger(LuaRegistry.Index, r);
            if (baseType != null && baseType != typeof(object))
            {
                int b = GetOrCreateClassRef(baseType);
                lua.PushString(".base");
                lua.RawGetInteger(LuaRegistry.Index, b);
                lua.RawSet(-3);
            }
            else if (t != typeof(object))
            {
                lua.PushString(".base");
                lua.RawGetInteger(LuaRegistry.Index, objectClassRef);
                lua.RawSet(-3);
            }
            lua.PushCopy(-1);
            lua.SetField(-3, name ?? ClassName(t));
            regStack.Push(lua.GetTop());
            return r;
        }

        readonly Stack<bool> implicitModule = new Stack<bool>();

        static string ClassName(Type t)
        {
            string n = t.Name;
            int tick = n.IndexOf('`');
            return tick < 0 ? n : n.Substring(0, tick);
        }

        public void EndClass()
        {
            regStack.Pop();
            lua.Pop(1);
            if (implicitModule.Count > 0 && implicitModule.Pop())
            {
                EndModule();
            }
        }

        public int BeginStaticLibs(string libName)
        {
            if (regStack.Count == 0)
            {
                BeginModule(null);
                implicitModule.Push(true);
            }
            else
            {
                implicitModule.Push(false);
            }
            if (lua.GetField(-1, libName) != LuaType.Table)
            {
                lua.Pop(1);
                lua.NewTable();
                lua.PushCopy(-1);
                lua.SetField(-3, libName);
            }
            lua.RawGetInteger(LuaRegistry.Index, makeClassRef);
            lua.Insert(-2);
            lua.PushBoolean(false);
            lua.Call(2, 1);
            regStack.Push(lua.GetTop());
            // This stub always returns 0 for a static library. ToLua returns the registry
            // reference of the library table it begins.
            return 0;
        }

        public void EndStaticLibs()
        {
            EndClass();
        }

        public int BeginEnum(Type t)
        {
            return BeginClass(t, null);
        }

        public void EndEnum()
        {
            EndClass();
        }

        public void RegFunction(string funcName, LuaCSFunction func)
        {
            lua.PushString(funcName);
            PushCSFunction(func);
            lua.RawSet(-3);
        }

        public void RegVar(string varName, LuaCSFunction get, LuaCSFunction set)
        {
            if (get != null)
            {
                lua.GetField(-1, ".get");
                lua.PushString(varName);
                PushCSFunction(get);
                lua.RawSet(-3);
                lua.Pop(1);
            }
            if (set != null)
            {
                lua.GetField(-1, ".set");
                lua.PushString(varName);
                PushCSFunction(set);
                lua.RawSet(-3);
                lua.Pop(1);
            }
        }

        public void RegConstant(string name, double d)
        {
            lua.PushString(name);
            lua.PushNumber(d);
            lua.RawSet(-3);
        }
    }
}
