// Stand-in for Unity's UnityEngine.JsonUtility (engine not available here): called members only.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    // As Unity's: the fields that Unity serialises (public ones not [NonSerialized], and [SerializeField] ones), no properties.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = CreateOptions();

        static JsonSerializerOptions CreateOptions()
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(KeepSerializedFields);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                TypeInfoResolver = resolver,
            };
        }

        static void KeepSerializedFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // The field's type is not checked, so a field whose class lacks [Serializable]
                    // is still written here, whereas Unity skips it. Only object-shaped types are
                    // filtered: dictionaries fall through to System.Text.Json's default handling
                    // and are written, whereas Unity's serializer leaves them out.
                    bool serialized = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), true);
                    if (!serialized || f.IsInitOnly)
                    {
                        continue;
                    }
                    FieldInfo field = f;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
            }
        }

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }
    }
}
