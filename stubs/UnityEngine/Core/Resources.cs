// Stand-in for Unity's UnityEngine.Resources and UnityEngine.TextAsset (engine not available here): called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] m_Bytes;
        private string m_Text;

        public TextAsset()
            : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_Bytes = bytes ?? new byte[0];
            this.name = name;
        }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
                }
                return m_Text;
            }
        }

        public byte[] bytes
        {
            get
            {
                if (m_Bytes == null)
                    m_Bytes = Encoding.UTF8.GetBytes(m_Text);
                return m_Bytes;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    public sealed class Resources
    {
        private static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ResetCache()
        {
            s_Cache = new Dictionary<string, Object>();
        }

        private static string Root
        {
            get { return Path.Combine(Application.dataPath, "Resources"); }
        }

        // Finds Assets/Resources/<path>.<any extension>, matching each folder and file name without regard to case.
        private static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            string dir = Root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = FindEntry(dir, parts[i], true);
                if (dir == null)
                    return null;
            }
            string last = parts[parts.Length - 1];
            if (!Directory.Exists(dir))
                return null;
            string match = null;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    continue;
                string stem = Path.GetFileNameWithoutExtension(file);
                if (stem == last)
                    return file;
                if (match == null && string.Equals(stem, last, StringComparison.OrdinalIgnoreCase))
                    match = file;
            }
            return match;
        }

        private static string FindEntry(string dir, string name, bool folder)
        {
            string exact = Path.Combine(dir, name);
            if (folder ? Directory.Exists(exact) : File.Exists(exact))
                return exact;
            if (!Directory.Exists(dir))
                return null;
            foreach (string entry in folder ? Directory.GetDirectories(dir) : Directory.GetFiles(dir))
            {
                if (string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase))
                    return entry;
            }
            return null;
        }

        private static string AssetName(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            int slash = p.LastIndexOf('/');
            return slash < 0 ? p : p.Substring(slash + 1);
        }

        private static TextAsset ReadText(string file)
        {
            try
            {
                return new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: could not read " + file + ": " + e.Message);
                return null;
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || systemTypeInstance == null)
                return null;
            string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant() + "|" + systemTypeInstance.FullName;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null)
                return cached;
            Object result;
            // A request for Object itself also takes this branch, so Load(path) finds only files
            // read as text, whereas Unity returns whatever asset lives at that path.
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                result = file == null ? null : ReadText(file);
            }
            else
            {
                // Any other type gets a placeholder named after the last path part, whether or not
                // a matching file exists, whereas Unity returns null when no asset is at the path.
                result = Engine.CreatePlaceholder(systemTypeInstance, AssetName(path));
            }
            if (result != null)
                s_Cache[key] = result;
            return result;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
                result[i] = (T)all[i];
            return result;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var result = new List<Object>();
            if (path == null || systemTypeInstance == null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return result.ToArray();
            string dir = Root;
            foreach (string part in path.Replace('\\', '/').Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                dir = FindEntry(dir, part, true);
                if (dir == null)
                    break;
            }
            if (dir != null && Directory.Exists(dir))
            {
                var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                        continue;
                    // Files are read anew on each call and are not cached, so these are other
                    // objects than the ones Load returns for the same file, whereas Unity hands
                    // back the same asset objects.
                    TextAsset asset = ReadText(file);
                    if (asset != null)
                        result.Add(asset);
                }
            }
            else
            {
                Object single = Load(path, systemTypeInstance);
                if (single != null)
                    result.Add(single);
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            Engine.Schedule(1, () =>
            {
                request.m_Asset = Load(path, type);
                request.Complete();
            });
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            Engine.Schedule(1, () =>
            {
                var keep = new Dictionary<string, Object>();
                foreach (KeyValuePair<string, Object> pair in s_Cache)
                {
                    // Cached text assets are forgotten even while still referenced, so a later
                    // Load makes a new object, whereas Unity unloads only assets that nothing
                    // references.
                    if (pair.Value != null && !(pair.Value is TextAsset))
                        keep[pair.Key] = pair.Value;
                }
                s_Cache = keep;
                GC.Collect();
                op.Complete();
            });
            return op;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Lifecycle.FindObjects(type, true);
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            Object[] all = FindObjectsOfTypeAll(typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
                result[i] = (T)all[i];
            return result;
        }
    }
}
