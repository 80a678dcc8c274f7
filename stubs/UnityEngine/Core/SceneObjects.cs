// Stand-in for Unity's scene and prefab deserialisation (engine not available here): builds an object from a short text form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
    // The short form of an object: components separated by commas, each with its values in braces,
    // separated by semicolons:  Type{field=value;field.sub=value;list=[3];list.0.sub=value;tag=Name},OtherType
    // A value is a number, true/false, an enum member, text, `x,y,z` (a Vector3), `[N]` (a list of N blank elements; `[N:Type]`:
    // each element's object holds a component of that type),
    // `<file` (a TextAsset holding the bytes of that file), a name (for an asset field: a Sprite, a Material, ...: a blank asset of that name), `{Type{...},Type}` (for a field that refers
    // to a GameObject or a component: a child named after the field, holding those components;
    // `prefab{...}`: a prefab, outside every scene until it is instantiated) or `null`. `field.sub` gives a value to what the field holds (a component's or a [Serializable]
    // object's field, a list's element by its index). `name`, `tag` and `layer`, where the component
    // has no such field, set the object's. A field that refers to a component or a GameObject and has
    // no value gets a blank object of its type: a child named after the field (a ScriptableObject, a
    // blank asset); a list of [Serializable] objects gets new ones. The children of an object with a
    // RectTransform (UI objects) have RectTransforms.
    public static class SceneObjects
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 3;

        // Builds `name` in the active scene as Unity deserialises it: inactive, components added, fields
        // set, then activated (Awake and OnEnable run after the fields). Files named by `<file` are under `folder`.
        public static GameObject Build(string name, string spec, string folder)
        {
            return Build(name, spec, folder, SceneManagement.SceneManager.ActiveHandle);
        }

        // Scene 0 keeps the object out of every scene, as a prefab: inactive in hierarchy until instantiated.
        internal static GameObject Build(string name, string spec, string folder, int scene)
        {
            var go = new GameObject(name, scene);
            go.m_ActiveSelf = false;
            AddComponents(go, spec, folder, 0);
            go.m_ActiveSelf = true;
            if (go.activeInHierarchy)
                Lifecycle.Activate(go);
            return go;
        }

        private static void AddComponents(GameObject go, string spec, string folder, int depth)
        {
            foreach (string item in SplitTop(spec, ','))
            {
                string typeName = TypeName(item);
                int brace = item.IndexOf('{');
                string values = brace < 0 ? null : item.Substring(brace + 1, item.LastIndexOf('}') - brace - 1).Trim();
                if (typeName.Length == 0)
                    continue;
                Type type = FindType(typeName);
                if (type == null)
                {
                    Debug.LogError("Scene object " + go.name + ": no component type '" + typeName + "'");
                    continue;
                }
                Component c = go.GetComponent(type) ?? go.AddComponent(type);
                if (c == null)
                    continue;
                var given = new Dictionary<string, string>();
                foreach (string pair in SplitTop(values ?? string.Empty, ';'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                        given[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
                }
                Fill(c, given, folder, depth);
            }
        }

        // The component types that a short form names.
        public static List<string> TypeNames(string spec)
        {
            return SplitTop(spec, ',').ConvertAll(TypeName);
        }

        private static string TypeName(string item)
        {
            int brace = item.IndexOf('{');
            return (brace < 0 ? item : item.Substring(0, brace)).Trim();
        }

        // The component type named by its full or short name, in any loaded assembly.
        public static Type FindType(string name)
        {
            return FindType(name, typeof(Component));
        }

        // The type deriving from baseType named by its full or short name, in any loaded assembly.
        public static Type FindType(string name, Type baseType)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name, false);
                if (type != null && baseType.IsAssignableFrom(type))
                    return type;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && type.Name == name && baseType.IsAssignableFrom(type))
                        return type;
                }
            }
            return null;
        }

        private static void Fill(Component c, Dictionary<string, string> given, string folder, int depth)
        {
            Engine.FillSerializedFields(c, 0);
            Dictionary<string, Dictionary<string, string>> nested = Nested(given);
            var done = new HashSet<string>();
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || !done.Add(f.Name))
                        continue;
                    bool serialized = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), true);
                    string value;
                    if (given.TryGetValue(f.Name, out value))
                        f.SetValue(c, Convert(value, f.FieldType, c, f.Name, folder, depth));
                    else if (serialized && depth < MaxDepth && f.GetValue(c) == null && IsReference(f.FieldType) && f.FieldType != c.GetType())
                        f.SetValue(c, Blank(f.FieldType, c, f.Name, folder, depth));
                    Dictionary<string, string> sub;
                    if (nested.TryGetValue(f.Name, out sub))
                        FillHeld(f.GetValue(c), sub, c, f.Name, folder, depth + 1);
                }
            }
            foreach (KeyValuePair<string, string> pair in given)
            {
                if (done.Contains(pair.Key) || pair.Key.IndexOf('.') >= 0)
                    continue;
                PropertyInfo p = c.GetType().GetProperty(pair.Key, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite && p.DeclaringType.Assembly == typeof(Object).Assembly && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(Object))
                    p.SetValue(c, Convert(pair.Value, p.PropertyType, c, pair.Key, folder, depth));
                else if (pair.Key == "name")
                    c.gameObject.name = pair.Value;
                else if (pair.Key == "tag")
                    c.gameObject.tag = pair.Value;
                else if (pair.Key == "layer")
                    c.gameObject.layer = int.Parse(pair.Value, CultureInfo.InvariantCulture);
                else
                    Debug.LogError("Scene object " + c.gameObject.name + ": " + c.GetType().Name + " has no field '" + pair.Key + "'");
            }
        }

        // An asset of a bundle's listing (a ScriptableObject of the asked type), its values given as a component's.
        internal static Object BuildAsset(Type type, string name, string spec, string folder)
        {
            Object asset = Engine.CreatePlaceholder(type, name);
            int brace = spec.IndexOf('{');
            var given = new Dictionary<string, string>();
            foreach (string pair in SplitTop(brace < 0 ? string.Empty : spec.Substring(brace + 1, spec.LastIndexOf('}') - brace - 1), ';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    given[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
            FillHeld(asset, given, null, name, folder, 0);
            return asset;
        }

        // `head.rest=value` pairs grouped by head.
        private static Dictionary<string, Dictionary<string, string>> Nested(Dictionary<string, string> given)
        {
            var nested = new Dictionary<string, Dictionary<string, string>>();
            foreach (KeyValuePair<string, string> pair in given)
            {
                int dot = pair.Key.IndexOf('.');
                if (dot < 0)
                    continue;
                Dictionary<string, string> sub;
                string head = pair.Key.Substring(0, dot);
                if (!nested.TryGetValue(head, out sub))
                    nested[head] = sub = new Dictionary<string, string>();
                sub[pair.Key.Substring(dot + 1)] = pair.Value;
            }
            return nested;
        }

        // Values given to what a field holds: a component's fields, a list's elements (by index), a
        // [Serializable] object's fields.
        private static void FillHeld(object held, Dictionary<string, string> given, Component owner, string name, string folder, int depth)
        {
            if (held is Component)
            {
                Fill((Component)held, given, folder, depth);
                return;
            }
            IList list = held as IList;
            Dictionary<string, Dictionary<string, string>> nested = Nested(given);
            foreach (KeyValuePair<string, string> pair in given)
            {
                if (pair.Key.IndexOf('.') >= 0)
                    continue;
                int index;
                FieldInfo f = held == null || list != null ? null : held.GetType().GetField(pair.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (list != null && int.TryParse(pair.Key, out index) && index >= 0 && index < list.Count)
                    list[index] = Convert(pair.Value, ElementType(list.GetType()), owner, name + index, folder, depth);
                else if (f != null)
                    f.SetValue(held, Convert(pair.Value, f.FieldType, owner, pair.Key, folder, depth));
                else
                    Debug.LogError("Scene object " + (owner == null ? "asset" : owner.gameObject.name) + ": " + name + " has no '" + pair.Key + "'");
            }
            foreach (KeyValuePair<string, Dictionary<string, string>> pair in nested)
            {
                int index;
                FieldInfo f = held == null || list != null ? null : held.GetType().GetField(pair.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (list != null && int.TryParse(pair.Key, out index) && index >= 0 && index < list.Count)
                    FillHeld(list[index], pair.Value, owner, name + index, folder, depth);
                else if (f != null)
                    FillHeld(f.GetValue(held), pair.Value, owner, pair.Key, folder, depth);
                else
                    Debug.LogError("Scene object " + (owner == null ? "asset" : owner.gameObject.name) + ": " + name + " has no '" + pair.Key + "'");
            }
        }

        private static Type ElementType(Type type)
        {
            return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        }

        private static bool IsReference(Type type)
        {
            return type == typeof(GameObject) || ((typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) && !type.IsAbstract);
        }

        // A blank object of the field's type: a child of the component's object, named after the field.
        private static object Blank(Type type, Component owner, string name, string folder, int depth)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return Engine.CreatePlaceholder(type, name);
            GameObject child = Child(owner, name);
            if (type == typeof(GameObject))
                return child;
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(child.transform) ? child.transform : Lifecycle.ReplaceTransform(child, type);
            Component c = child.AddComponent(type);
            if (c != null)
                Fill(c, new Dictionary<string, string>(), folder, depth + 1);
            return c;
        }

        // A child of the component's object; under a RectTransform, a UI object with a RectTransform of its own.
        private static GameObject Child(Component owner, string name)
        {
            var child = new GameObject(name, 0);
            if (owner.transform is RectTransform)
                Lifecycle.ReplaceTransform(child, typeof(RectTransform));
            child.m_Transform.SetParent(owner.transform, false);
            return child;
        }

        private static object Convert(string value, Type type, Component owner, string name, string folder, int depth)
        {
            if (value == "null")
                return null;
            if (value.StartsWith("prefab{") && value.EndsWith("}") && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject prefab = Build(name, value.Substring(7, value.Length - 8), folder, 0);
                return type == typeof(GameObject) ? (object)prefab : prefab.GetComponent(type) ?? prefab.AddComponent(type);
            }
            if (value.StartsWith("{") && value.EndsWith("}") && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject child = Child(owner, name);
                AddComponents(child, value.Substring(1, value.Length - 2), folder, 0);
                return type == typeof(GameObject) ? (object)child : child.GetComponent(type) ?? child.AddComponent(type);
            }
            if (value.StartsWith("[") && value.EndsWith("]"))
            {
                string[] parts = value.Substring(1, value.Length - 2).Split(':');
                int count = int.Parse(parts[0], CultureInfo.InvariantCulture);
                Type held = parts.Length > 1 ? FindType(parts[1].Trim()) : null;
                Type element = ElementType(type);
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                {
                    object item = IsReference(element) ? Blank(element, owner, name + i, folder, MaxDepth)
                        : element.IsValueType ? Activator.CreateInstance(element) : Engine.SerializedInstance(element);
                    GameObject holder = item is GameObject ? (GameObject)item : item is Component ? ((Component)item).gameObject : null;
                    if (held != null && holder != null && holder.GetComponent(held) == null)
                        Fill(holder.AddComponent(held), new Dictionary<string, string>(), folder, MaxDepth);
                    if (type.IsArray)
                        list[i] = item;
                    else
                        list.Add(item);
                }
                return list;
            }
            if (value.StartsWith("<"))
                return new TextAsset(File.ReadAllBytes(Path.Combine(folder ?? string.Empty, value.Substring(1))), Path.GetFileNameWithoutExtension(value));
            if (type == typeof(string))
                return value;
            if (typeof(Object).IsAssignableFrom(type))
                return Engine.CreatePlaceholder(type, value);
            if (type.IsEnum)
                return Enum.Parse(type, value);
            if (type == typeof(Vector3))
            {
                string[] xyz = value.Split(',');
                return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // Splits at `separator` outside braces.
        private static List<string> SplitTop(string text, char separator)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '{')
                    depth++;
                else if (text[i] == '}')
                    depth--;
                else if (text[i] == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            if (start < text.Length)
                parts.Add(text.Substring(start));
            return parts;
        }
    }
}
