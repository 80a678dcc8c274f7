// Stand-in for Unity's Object.Instantiate (engine not available here): copies a GameObject's hierarchy and the fields Unity would serialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 7;

        private sealed class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (comp != null)
                go = comp.m_GameObject;
            if (go != null)
            {
                var map = new Dictionary<object, object>(new RefComparer());
                GameObject clone = CloneTree(go, null, map);
                foreach (KeyValuePair<object, object> pair in map)
                {
                    Component src = pair.Key as Component;
                    if (src != null)
                        CopyFields(src, pair.Value, map);
                }
                clone.name = go.name + "(Clone)";
                Place(clone, go, parent, worldSpace, setPose, position, rotation);
                return comp != null ? (Object)map[comp] : clone;
            }
            return CloneAsset(original);
        }

        private static void Place(GameObject clone, GameObject original, Transform parent, bool worldSpace, bool setPose, Vector3 position, Quaternion rotation)
        {
            Transform t = clone.m_Transform;
            Transform o = original.m_Transform;
            if (ReferenceEquals(parent, null) || parent.m_Destroyed)
            {
                if (setPose)
                {
                    t.localPosition = position;
                    t.localRotation = rotation;
                }
                else if (o.m_Parent != null)
                {
                    t.localPosition = o.position;
                    t.localRotation = o.rotation;
                    t.localScale = o.lossyScale;
                }
                clone.m_Scene = SceneManager.ActiveHandle;
                if (clone.activeInHierarchy)
                    Lifecycle.Activate(clone);
                return;
            }
            if (setPose || worldSpace)
            {
                if (!setPose)
                {
                    position = o.position;
                    rotation = o.rotation;
                }
                t.localPosition = position;
                t.localRotation = rotation;
                t.localScale = o.lossyScale;
                t.SetParent(parent, true);
            }
            else
            {
                t.SetParent(parent, false);
            }
        }

        private static GameObject CloneTree(GameObject src, GameObject parentClone, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, 0);
            Transform srcT = src.m_Transform;
            if (srcT.GetType() != typeof(Transform))
                Lifecycle.ReplaceTransform(dst, srcT.GetType());
            map[src] = dst;
            map[srcT] = dst.m_Transform;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            if (parentClone != null)
            {
                dst.m_Transform.m_Parent = parentClone.m_Transform;
                parentClone.m_Transform.m_Children.Add(dst.m_Transform);
            }
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed || c is Transform)
                    continue;
                Component copy;
                try
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                    continue;
                }
                Lifecycle.Attach(dst, copy);
                Behaviour b = c as Behaviour;
                if (b != null)
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                copy.hideFlags = c.hideFlags;
                map[c] = copy;
            }
            foreach (Transform child in srcT.m_Children)
                CloneTree(child.m_GameObject, dst, map);
            return dst;
        }

        private static Object CloneAsset(Object original)
        {
            ScriptableObject so = original as ScriptableObject;
            if (so != null)
            {
                ScriptableObject copy = ScriptableObject.CreateUninitialised(original.GetType());
                CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                copy.hideFlags = original.hideFlags;
                ScriptableObject.Initialise(copy);
                return copy;
            }
            Object clone = original.ShallowCopy();
            clone.ResetIdentity();
            clone.name = original.name + "(Clone)";
            for (Type t = clone.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsInitOnly)
                        continue;
                    object value = f.GetValue(clone);
                    if (value is Array || IsGenericCollection(f.FieldType))
                    {
                        bool ok;
                        object copy = CloneValue(value, f.FieldType, null, true, 0, out ok);
                        if (ok)
                            f.SetValue(clone, copy);
                    }
                }
            }
            return clone;
        }

        private static bool IsGenericCollection(Type t)
        {
            if (!t.IsGenericType)
                return false;
            Type def = t.GetGenericTypeDefinition();
            return def == typeof(List<>) || def == typeof(Dictionary<,>);
        }

        private static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out fields))
                    return fields;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                        continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            lock (s_Fields)
                s_Fields[type] = fields;
            return fields;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            CopyFields(src, dst, map, 0);
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
                bool ok;
                object value = CloneValue(f.GetValue(src), f.FieldType, map, engine, depth, out ok);
                if (ok)
                    f.SetValue(dst, value);
            }
        }

        private static object CloneValue(object value, Type type, Dictionary<object, object> map, bool engine, int depth, out bool ok)
        {
            ok = true;
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsPointer || type == typeof(IntPtr))
            {
                ok = false;
                return null;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
                return value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                object mapped;
                if (value != null && map != null && map.TryGetValue(value, out mapped))
                    return mapped;
                return value;
            }
            // Structs are returned as they are, so every field of a struct carries over,
            // serialized or not, and class instances or Object references inside it still point at
            // the original ones. Unity copies only a struct's serialized fields and deep-copies or
            // remaps those.
            if (type.IsValueType)
                return value;
            if (depth >= MaxDepth)
            {
                ok = false;
                return null;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                if (value == null || type.GetArrayRank() != 1 || !CanCopyElement(element, engine))
                {
                    ok = value == null && CanCopyElement(element, engine);
                    return null;
                }
                Array source = (Array)value;
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    bool itemOk;
                    copy.SetValue(CloneValue(source.GetValue(i), element, map, engine, depth + 1, out itemOk), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                if (!CanCopyElement(element, engine))
                {
                    ok = false;
                    return null;
                }
                // A null list field stays null in the copy here, while Unity's serializer gives
                // the clone an empty list.
                if (value == null)
                    return null;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    bool itemOk;
                    copy.Add(CloneValue(item, element, map, engine, depth + 1, out itemOk));
                }
                return copy;
            }
            if (engine && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                if (value == null)
                    return null;
                Type[] args = type.GetGenericArguments();
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    bool itemOk;
                    copy[entry.Key] = CloneValue(entry.Value, args[1], map, engine, depth + 1, out itemOk);
                }
                return copy;
            }
            if (IsSerializableClass(type))
            {
                // A null field of a [Serializable] class type stays null in the copy here, while
                // Unity never keeps such a field null and gives the clone a new default instance
                // instead.
                if (value == null)
                    return null;
                // The copy is made from the value's runtime type, so a subclass instance stays a
                // subclass, while Unity, without SerializeReference, serializes by the field's
                // declared type and the clone gets only an instance of that type.
                object copy = NewInstance(value.GetType());
                if (copy == null)
                {
                    ok = false;
                    return null;
                }
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            ok = false;
            return null;
        }

        private static bool CanCopyElement(Type element, bool engine)
        {
            if (typeof(Delegate).IsAssignableFrom(element))
                return false;
            if (element.IsPrimitive || element.IsEnum || element == typeof(string) || element.IsValueType)
                return true;
            if (typeof(Object).IsAssignableFrom(element))
                return true;
            if (element.IsArray || (element.IsGenericType && element.GetGenericTypeDefinition() == typeof(List<>)))
                return false;
            return IsSerializableClass(element);
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.Assembly != typeof(Object).Assembly
                && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly;
        }

        private static object NewInstance(Type type)
        {
            try
            {
                if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    return Activator.CreateInstance(type, true);
                return RuntimeHelpers.GetUninitializedObject(type);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
