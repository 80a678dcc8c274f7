/*
 * Builds a delegate of a given type around a Lua function. It prefers a creator registered in dict
 * for that type and otherwise falls back to ToLua.CreateDelegate.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public partial class DelegateFactory
{
    public delegate Delegate DelegateCreate(LuaFunction func, LuaTable self, bool flag);

    public static Dictionary<Type, DelegateCreate> dict = new Dictionary<Type, DelegateCreate>();
    static DelegateFactory factory = new DelegateFactory();

    public static Delegate CreateDelegate(Type t, LuaFunction func = null)
    {
        DelegateCreate create;
        if (dict.TryGetValue(t, out create))
        {
            // The flag tells the creator whether a self table applies: it is false here and true
            // in the overload below.
            return create(func, null, false);
        }
        return ToLua.CreateDelegate(t, func, null);
    }

    public static Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self)
    {
        DelegateCreate create;
        if (dict.TryGetValue(t, out create))
        {
            return create(func, self, true);
        }
        return ToLua.CreateDelegate(t, func, self);
    }
}
