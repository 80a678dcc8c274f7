// Stand-in for ToLua's LuaInterface attributes (the ToLua plug-in is not available here): the attributes the files use.
using System;

namespace LuaInterface
{
    /// <summary>Marks a member that ToLua's wrap generator leaves out of the Lua bindings.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class NoToLuaAttribute : Attribute
    {
        public NoToLuaAttribute() { }
        public NoToLuaAttribute(bool bridge) { Bridge = bridge; }
        public bool Bridge { get; set; }
    }

    /// <summary>Marks a static method that native Lua calls back (needed for AOT platforms).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { Type = type; }
        public Type Type { get; private set; }
    }
}
