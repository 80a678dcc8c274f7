/*
 * Registers every Lua wrap class in this assembly with a LuaState by reflection. It finds
 * top-level types whose names end in Wrap and have a public static Register(LuaState), works out
 * each one's Lua module path from the wrapped type's name, and calls Register inside matching
 * module scopes. The list is built once, sorted by wrap class name, and cached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LuaInterface;

public static class LuaBinder
{
    static List<KeyValuePair<string[], MethodInfo>> sWraps;

    public static void Bind(LuaState L)
    {
        // Every BeginModule is matched by one EndModule: the outer pair here, plus one per module
        // name around each Register call.
        L.BeginModule(null);
        foreach (KeyValuePair<string[], MethodInfo> wrap in Wraps())
        {
            foreach (string module in wrap.Key)
            {
                L.BeginModule(module);
            }
            wrap.Value.Invoke(null, new object[] { L });
            for (int i = 0; i < wrap.Key.Length; i++)
            {
                L.EndModule();
            }
        }
        L.EndModule();
    }

    static List<KeyValuePair<string[], MethodInfo>> Wraps()
    {
        if (sWraps != null)
        {
            return sWraps;
        }
        // Maps each namespace with its dots replaced by underscores back to the dotted name,
        // across all loaded assemblies. For example, UnityEngine_UI maps to UnityEngine.UI.
        Dictionary<string, string> namespaces = new Dictionary<string, string>();
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types that failed to load come back as null entries, which are skipped below.
                types = e.Types;
            }
            foreach (Type t in types)
            {
                if (t != null && t.Namespace != null)
                {
                    namespaces[t.Namespace.Replace('.', '_')] = t.Namespace;
                }
            }
        }

        List<KeyValuePair<string[], MethodInfo>> wraps = new List<KeyValuePair<string[], MethodInfo>>();
        foreach (Type t in typeof(LuaBinder).Assembly.GetTypes())
        {
            if (!t.Name.EndsWith("Wrap") || t.IsNested)
            {
                continue;
            }
            MethodInfo register = t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(LuaState) }, null);
            if (register == null)
            {
                continue;
            }
            // The Wrap suffix is stripped. For example, UnityEngine_BehaviourWrap gives
            // UnityEngine_Behaviour.
            wraps.Add(new KeyValuePair<string[], MethodInfo>(ModulesOf(t.Name.Substring(0, t.Name.Length - 4), namespaces), register));
        }
        // An ordinal sort on the wrap class name gives a fixed registration order, whatever order
        // reflection returns.
        wraps.Sort((a, b) => string.CompareOrdinal(a.Value.DeclaringType.Name, b.Value.DeclaringType.Name));
        sWraps = wraps;
        return wraps;
    }

    // The longest leading part of the bound type's name that is a namespace gives the modules.
    static string[] ModulesOf(string boundName, Dictionary<string, string> namespaces)
    {
        // Prefixes ending at each underscore are tried, longest first. For UnityEngine_UI_Text it
        // checks UnityEngine_UI, then UnityEngine, and Framework_GVoiceCompoment lands in module
        // Framework. A name with no underscore, or no matching prefix, gets no module.
        int end = boundName.LastIndexOf('_');
        while (end > 0)
        {
            string ns;
            if (namespaces.TryGetValue(boundName.Substring(0, end), out ns))
            {
                return ns.Split('.');
            }
            end = boundName.LastIndexOf('_', end - 1);
        }
        return new string[0];
    }
}
