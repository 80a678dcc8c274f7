// Stand-in for ToLua's ToLua, TypeChecker, DelegateTraits, TypeTraits and StackTraits (plug-in not available here): called members only.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using KeraLua;
using UnityEngine;
using KLua = KeraLua.Lua;

namespace LuaInterface
{
    public static class ToLua
    {
        // ---------------------------------------------------------------- push

        public static void Push(IntPtr L, object o)
        {
            KLua l = LuaDLL.S(L);
            if (o == null)
            {
                l.PushNil();
                return;
            }
            if (o is LuaBaseRef)
            {
                LuaBaseRef r = (LuaBaseRef)o;
                if (r.IsAlive)
                {
                    r.PushOn(L);
                }
                else
                {
                    l.PushNil();
                }
                return;
            }
            if (o is string)
            {
                l.PushString((string)o);
                return;
            }
            if (o is UnityCommon.IScriptIntKeyObject)
            {
                ((UnityCommon.IScriptIntKeyObject)o).PushSelf();
                return;
            }
            if (o is UnityCommon.IScriptStringKeyObject)
            {
                ((UnityCommon.IScriptStringKeyObject)o).PushSelf();
                return;
            }
            if (o is bool)
            {
                l.PushBoolean((bool)o);
                return;
            }
            if (o is Enum)
            {
                // An enum goes to Lua as a plain integer here, unlike ToLua, which pushes it as
                // userdata of the enum's type.
                l.PushInteger(Convert.ToInt64(o));
                return;
            }
            if (o is int || o is uint || o is short || o is ushort || o is byte || o is sbyte || o is long || o is char)
            {
                l.PushInteger(Convert.ToInt64(o));
                return;
            }
            if (o is ulong)
            {
                l.PushInteger((long)(ulong)o);
                return;
            }
            if (o is float || o is double || o is decimal)
            {
                l.PushNumber(Convert.ToDouble(o));
                return;
            }
            if (o is Vector3)
            {
                Vector3 v = (Vector3)o;
                // This Vector3, like the Vector2, Vector4, Quaternion and Color below, goes to Lua
                // as a plain table of number fields with no metatable. ToLua instead gives it the
                // metatable of its Lua-side type, so Lua code here cannot call that type's methods
                // or operators on the value.
                PushFields(l, "x", v.x, "y", v.y, "z", v.z);
                return;
            }
            if (o is Vector2)
            {
                Vector2 v = (Vector2)o;
                PushFields(l, "x", v.x, "y", v.y);
                return;
            }
            if (o is Vector4)
            {
                Vector4 v = (Vector4)o;
                PushFields(l, "x", v.x, "y", v.y, "z", v.z, "w", v.w);
                return;
            }
            if (o is Quaternion)
            {
                Quaternion q = (Quaternion)o;
                PushFields(l, "x", q.x, "y", q.y, "z", q.z, "w", q.w);
                return;
            }
            if (o is Color)
            {
                Color c = (Color)o;
                PushFields(l, "r", c.r, "g", c.g, "b", c.b, "a", c.a);
                return;
            }
            if (o is UnityEngine.Object && (UnityEngine.Object)o == null)
            {
                l.PushNil();
                return;
            }
            LuaState.Of(L).PushUserObject(o);
        }

        static void PushFields(KLua l, params object[] pairs)
        {
            l.CreateTable(0, pairs.Length / 2);
            for (int i = 0; i < pairs.Length; i += 2)
            {
                l.PushString((string)pairs[i]);
                l.PushNumber(Convert.ToDouble(pairs[i + 1]));
                l.RawSet(-3);
            }
        }

        public static void Push(IntPtr L, int n)
        {
            LuaDLL.lua_pushinteger(L, n);
        }

        public static void Push(IntPtr L, Vector3 v)
        {
            Push(L, (object)v);
        }

        public static void Push(IntPtr L, Color c)
        {
            Push(L, (object)c);
        }

        public static void Push(IntPtr L, LuaBaseRef r)
        {
            Push(L, (object)r);
        }

        public static void Push(IntPtr L, Delegate d)
        {
            Push(L, (object)d);
        }

        public static void Push(IntPtr L, UnityEngine.Object o)
        {
            Push(L, (object)o);
        }

        public static void PushSealed<T>(IntPtr L, T o)
        {
            Push(L, (object)o);
        }

        public static void PushObject(IntPtr L, object o)
        {
            Push(L, o);
        }

        // ---------------------------------------------------------------- read

        // Lua 5.4 tells integers from floats: an integer reaches C# as an int (a long beyond its range), a float as a double.
        public static object ToVarObject(IntPtr L, int idx)
        {
            KLua l = LuaDLL.S(L);
            switch (l.Type(idx))
            {
                case LuaType.Nil:
                case LuaType.None:
                    return null;
                case LuaType.Boolean:
                    return l.ToBoolean(idx);
                case LuaType.Number:
                    if (l.IsInteger(idx))
                    {
                        long n = l.ToInteger(idx);
                        if (n >= int.MinValue && n <= int.MaxValue)
                        {
                            return (int)n;
                        }
                        return n;
                    }
                    return l.ToNumber(idx);
                case LuaType.String:
                    return l.ToString(idx, false);
                // A table always comes back as a LuaTable here, even one that Push built from a
                // Vector3 or Color. ToLua instead turns a table that carries one of its value
                // types' metatables back into that struct.
                case LuaType.Table:
                    l.PushCopy(idx);
                    return new LuaTable(l.Ref(LuaRegistry.Index), LuaState.Of(L));
                case LuaType.Function:
                    l.PushCopy(idx);
                    return new LuaFunction(l.Ref(LuaRegistry.Index), LuaState.Of(L));
                case LuaType.UserData:
                    return LuaState.Of(L).ToUserObject(idx);
                default:
                    return null;
            }
        }

        public static object ToObject(IntPtr L, int idx)
        {
            return ToVarObject(L, idx);
        }

        // The count values from stackPos on, as a params array.
        public static object[] ToParamsObject(IntPtr L, int stackPos, int count)
        {
            if (count <= 0)
            {
                return new object[0];
            }
            object[] list = new object[count];
            for (int i = 0; i < count; i++)
            {
                list[i] = ToVarObject(L, stackPos + i);
            }
            return list;
        }

        public static string ToString(IntPtr L, int idx)
        {
            return LuaDLL.lua_tostring(L, idx);
        }

        public static Vector3 ToVector3(IntPtr L, int idx)
        {
            return new Vector3(Field(L, idx, "x", 1), Field(L, idx, "y", 2), Field(L, idx, "z", 3));
        }

        public static Color ToColor(IntPtr L, int idx)
        {
            KLua l = LuaDLL.S(L);
            float a = 1f;
            int abs = l.AbsIndex(idx);
            if (l.Type(abs) == LuaType.Table)
            {
                l.GetField(abs, "a");
                if (l.IsNumber(-1))
                {
                    a = (float)l.ToNumber(-1);
                }
                l.Pop(1);
            }
            return new Color(Field(L, idx, "r", 1), Field(L, idx, "g", 2), Field(L, idx, "b", 3), a);
        }

        static float Field(IntPtr L, int idx, string key, int arrayIndex)
        {
            KLua l = LuaDLL.S(L);
            int abs = l.AbsIndex(idx);
            if (l.Type(abs) != LuaType.Table)
            {
                throw LuaDLL.ArgError(l, abs, "table");
            }
            l.GetField(abs, key);
            if (!l.IsNumber(-1))
            {
                l.Pop(1);
                l.RawGetInteger(abs, arrayIndex);
            }
            float f = (float)l.ToNumber(-1);
            l.Pop(1);
            return f;
        }

        // ---------------------------------------------------------------- checks

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
            }
        }

        public static string CheckString(IntPtr L, int idx)
        {
            KLua l = LuaDLL.S(L);
            LuaType t = l.Type(idx);
            if (t == LuaType.Nil || t == LuaType.None)
            {
                return null;
            }
            if (t == LuaType.String || t == LuaType.Number)
            {
                return l.ToString(idx, false);
            }
            object o = LuaState.Of(L).ToUserObject(idx);
            if (o is string)
            {
                return (string)o;
            }
            throw LuaDLL.ArgError(l, idx, "string");
        }

        public static string[] CheckStringArray(IntPtr L, int idx)
        {
            KLua l = LuaDLL.S(L);
            if (l.IsNil(idx))
            {
                return null;
            }
            if (l.Type(idx) != LuaType.Table)
            {
                object o = LuaState.Of(L).ToUserObject(idx);
                if (o is string[])
                {
                    return (string[])o;
                }
                throw LuaDLL.ArgError(l, idx, "string[]");
            }
            int abs = l.AbsIndex(idx);
            int n = (int)l.RawLen(abs);
            string[] items = new string[n];
            for (int i = 0; i < n; i++)
            {
                l.RawGetInteger(abs, i + 1);
                items[i] = l.IsNil(-1) ? null : l.ToString(-1, false);
                l.Pop(1);
            }
            return items;
        }

        public static T[] CheckNumberArray<T>(IntPtr L, int idx) where T : struct
        {
            return (T[])CheckObject(L, idx, typeof(T[]));
        }

        public static LuaTable CheckLuaTable(IntPtr L, int idx)
        {
            KLua l = LuaDLL.S(L);
            LuaType t = l.Type(idx);
            if (t == LuaType.Nil || t == LuaType.None)
            {
                return null;
            }
            if (t != LuaType.Table)
            {
                throw LuaDLL.ArgError(l, idx, "table");
            }
            return (LuaTable)ToVarObject(L, idx);
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int idx)
        {
            KLua l = LuaDLL.S(L);
            LuaType t = l.Type(idx);
            if (t == LuaType.Nil || t == LuaType.None)
            {
                return null;
            }
            if (t != LuaType.Function)
            {
                throw LuaDLL.ArgError(l, idx, "function");
            }
            return (LuaFunction)ToVarObject(L, idx);
        }

        public static object CheckObject(IntPtr L, int idx, Type t)
        {
            KLua l = LuaDLL.S(L);
            LuaType lt = l.Type(idx);
            if (lt == LuaType.Nil || lt == LuaType.None)
            {
                return null;
            }
            if (typeof(Delegate).IsAssignableFrom(t) && lt == LuaType.Function)
            {
                return CreateDelegate(t, CheckLuaFunction(L, idx), null);
            }
            object o = ToVarObject(L, idx);
            try
            {
                return ChangeType(o, t);
            }
            catch (InvalidCastException)
            {
                throw new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", idx, t.FullName, o == null ? "nil" : o.GetType().FullName));
            }
        }

        public static T CheckObject<T>(IntPtr L, int idx)
        {
            return (T)CheckObject(L, idx, typeof(T));
        }

        public static T CheckValue<T>(IntPtr L, int idx)
        {
            object o = CheckObject(L, idx, typeof(T));
            if (o == null)
            {
                return default(T);
            }
            return (T)o;
        }

        public static T CheckDelegate<T>(IntPtr L, int idx) where T : class
        {
            KLua l = LuaDLL.S(L);
            LuaType lt = l.Type(idx);
            if (lt == LuaType.Nil || lt == LuaType.None)
            {
                return null;
            }
            if (lt == LuaType.Function)
            {
                return DelegateTraits<T>.Create(CheckLuaFunction(L, idx));
            }
            object o = ToVarObject(L, idx);
            if (o is T)
            {
                return (T)o;
            }
            throw LuaDLL.ArgError(l, idx, typeof(T).FullName);
        }

        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o == null ? "null" : o.ToString());
            return 1;
        }

        // Converts a value read from Lua to the C# type asked for.
        public static object ChangeType(object o, Type t)
        {
            if (t == typeof(object) || t == null)
            {
                return o;
            }
            if (o == null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t.IsInstanceOfType(o))
            {
                return o;
            }
            Type u = Nullable.GetUnderlyingType(t);
            if (u != null)
            {
                return ChangeType(o, u);
            }
            if (t.IsEnum)
            {
                if (o is string)
                {
                    return Enum.Parse(t, (string)o);
                }
                return Enum.ToObject(t, Convert.ToInt64(o));
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (o is double && t != typeof(double) && t != typeof(float) && t != typeof(decimal))
                {
                    double d = (double)o;
                    return Convert.ChangeType(d < 0 ? (long)d : (object)(ulong)d, t);
                }
                if (o is IConvertible)
                {
                    return Convert.ChangeType(o, t);
                }
            }
            if (t == typeof(string))
            {
                return o.ToString();
            }
            LuaTable table = o as LuaTable;
            if (table != null)
            {
                if (t == typeof(Vector3))
                {
                    return new Vector3(Num(table, "x", 1), Num(table, "y", 2), Num(table, "z", 3));
                }
                if (t == typeof(Vector2))
                {
                    return new Vector2(Num(table, "x", 1), Num(table, "y", 2));
                }
                if (t == typeof(Color))
                {
                    object a = table["a"];
                    return new Color(Num(table, "r", 1), Num(table, "g", 2), Num(table, "b", 3), a == null ? 1f : Convert.ToSingle(a));
                }
                Type dict = t;
                while (dict != null && !(dict.IsGenericType && dict.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
                    dict = dict.BaseType;
                if (dict != null)
                {
                    // a table as a dictionary type (Lua.DataProp): its pairs, as the dictionary's key and value types
                    System.Collections.IDictionary d = (System.Collections.IDictionary)Activator.CreateInstance(t);
                    Type[] kv = dict.GetGenericArguments();
                    foreach (System.Collections.DictionaryEntry e in table.ToDictTable().ToHashtable())
                        d[ChangeType(e.Key, kv[0])] = ChangeType(e.Value, kv[1]);
                    return d;
                }
                if (t.IsArray)
                {
                    object[] items = table.ToArray();
                    Array array = Array.CreateInstance(t.GetElementType(), items.Length);
                    for (int i = 0; i < items.Length; i++)
                    {
                        array.SetValue(ChangeType(items[i], t.GetElementType()), i);
                    }
                    return array;
                }
            }
            LuaFunction func = o as LuaFunction;
            if (func != null && typeof(Delegate).IsAssignableFrom(t))
            {
                return CreateDelegate(t, func, null);
            }
            throw new InvalidCastException();
        }

        static float Num(LuaTable t, string key, int index)
        {
            object o = t[key] ?? t[index];
            return o == null ? 0f : Convert.ToSingle(o);
        }

        // ---------------------------------------------------------------- delegates

        // Any delegate type: arguments go to the Lua function, its first result comes back.
        public static Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self)
        {
            if (func == null)
            {
                return null;
            }
            MethodInfo invoke = t.GetMethod("Invoke");
            ParameterInfo[] ps = invoke.GetParameters();
            ParameterExpression[] args = new ParameterExpression[ps.Length];
            Expression[] boxed = new Expression[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                args[i] = Expression.Parameter(ps[i].ParameterType, ps[i].Name);
                boxed[i] = Expression.Convert(args[i], typeof(object));
            }
            LuaDelegate target = new LuaDelegate(func, self);
            Expression call = Expression.Call(Expression.Constant(target), typeof(LuaDelegate).GetMethod("Invoke"),
                Expression.Constant(invoke.ReturnType, typeof(Type)), Expression.NewArrayInit(typeof(object), boxed));
            Expression body = invoke.ReturnType == typeof(void)
                ? (Expression)Expression.Block(typeof(void), call)
                : Expression.Convert(call, invoke.ReturnType);
            Delegate d = Expression.Lambda(t, body, args).Compile();
            target.method = d.Method;
            return d;
        }

        // ---------------------------------------------------------------- objects without a wrap

        internal static int ReflectMember(IntPtr L, object o, string key)
        {
            Type t = o.GetType();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            PropertyInfo p = t.GetProperty(key, flags);
            if (p != null && p.GetIndexParameters().Length == 0)
            {
                Push(L, p.GetValue(o, null));
                return 1;
            }
            FieldInfo f = t.GetField(key, flags);
            if (f != null)
            {
                Push(L, f.GetValue(o));
                return 1;
            }
            MethodInfo[] methods = Array.FindAll(t.GetMethods(flags), m => m.Name == key && !m.IsGenericMethodDefinition);
            if (methods.Length > 0)
            {
                LuaState.Of(L).PushCSFunction(ptr => InvokeReflected(ptr, methods));
                return 1;
            }
            LuaDLL.lua_pushnil(L);
            return 1;
        }

        static int InvokeReflected(IntPtr L, MethodInfo[] methods)
        {
            int top = LuaDLL.lua_gettop(L);
            object self = ToObject(L, 1);
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                int first = m.IsStatic ? 1 : 2;
                if (ps.Length != top - first + 1)
                {
                    continue;
                }
                object[] args = new object[ps.Length];
                try
                {
                    for (int i = 0; i < ps.Length; i++)
                    {
                        args[i] = CheckObject(L, first + i, ps[i].ParameterType);
                    }
                }
                catch (LuaException)
                {
                    continue;
                }
                object ret = m.Invoke(m.IsStatic ? null : self, args);
                if (m.ReturnType == typeof(void))
                {
                    return 0;
                }
                Push(L, ret);
                return 1;
            }
            throw new LuaException(string.Format("no overload for method '{0}' takes '{1}' arguments", methods[0].Name, top - 1));
        }
    }

    public static class TypeChecker
    {
        public static bool CheckDelegateType(Type t, IntPtr L, int pos)
        {
            LuaTypes lt = LuaDLL.lua_type(L, pos);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TFUNCTION)
            {
                return true;
            }
            return t.IsInstanceOfType(ToLua.ToObject(L, pos));
        }

        public static bool CheckType(Type t, IntPtr L, int pos)
        {
            LuaTypes lt = LuaDLL.lua_type(L, pos);
            if (lt == LuaTypes.LUA_TNONE)
            {
                return false;
            }
            if (lt == LuaTypes.LUA_TNIL)
            {
                return !t.IsValueType;
            }
            if (t == typeof(object))
            {
                return true;
            }
            if (t == typeof(string))
            {
                return lt == LuaTypes.LUA_TSTRING;
            }
            if (t == typeof(bool))
            {
                return lt == LuaTypes.LUA_TBOOLEAN;
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                return lt == LuaTypes.LUA_TNUMBER;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return CheckDelegateType(t, L, pos);
            }
            if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color) || t == typeof(LuaTable) || t.IsArray)
            {
                return lt == LuaTypes.LUA_TTABLE || t.IsInstanceOfType(ToLua.ToObject(L, pos));
            }
            if (t == typeof(LuaFunction))
            {
                return lt == LuaTypes.LUA_TFUNCTION;
            }
            return lt == LuaTypes.LUA_TUSERDATA && t.IsInstanceOfType(ToLua.ToObject(L, pos));
        }

        public static bool CheckTypes<T1, T2>(IntPtr L, int pos)
        {
            return CheckType(typeof(T1), L, pos) && CheckType(typeof(T2), L, pos + 1);
        }

    }

    // How a Lua function becomes a delegate of type T (set by the game's DelegateFactory).
    public static class DelegateTraits<T>
    {
        static Func<LuaFunction, LuaTable, bool, T> _Create = null;

        public static void Init(Func<LuaFunction, LuaTable, bool, T> func)
        {
            _Create = func;
        }

        public static T Create(LuaFunction func)
        {
            if (_Create != null)
            {
                return _Create(func, null, false);
            }
            // With no Init for T, this stub builds the delegate itself through CreateDelegate,
            // unlike ToLua, where the delegate type must first be registered with the
            // DelegateFactory.
            return (T)(object)ToLua.CreateDelegate(typeof(T), func, null);
        }

        public static T Create(LuaFunction func, LuaTable self)
        {
            if (_Create != null)
            {
                return _Create(func, self, true);
            }
            return (T)(object)ToLua.CreateDelegate(typeof(T), func, self);
        }
    }

    public static class TypeTraits<T>
    {
        static Func<IntPtr, int, bool> _Check = null;

        public static void Init(Func<IntPtr, int, bool> check)
        {
            _Check = check;
        }

        public static bool Check(IntPtr L, int pos)
        {
            if (_Check != null)
            {
                return _Check(L, pos);
            }
            return TypeChecker.CheckType(typeof(T), L, pos);
        }
    }

    public static class StackTraits<T>
    {
        public static Action<IntPtr, T> Push = (L, o) => ToLua.Push(L, (object)o);
        public static Func<IntPtr, int, T> Check = (L, pos) => ToLua.CheckValue<T>(L, pos);
        public static Func<IntPtr, int, T> To = (L, pos) => ToLua.CheckValue<T>(L, pos);
    }
}
