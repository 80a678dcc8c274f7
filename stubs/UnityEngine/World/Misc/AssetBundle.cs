// Stand-in for Unity's UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleCreateRequest (engine not available here): called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine.StandIn
{
    // An asset type whose contents the bundle stand-in reads from the file its listing names.
    public interface ISerializedAsset
    {
        void Deserialize(byte[] bytes);
    }
}

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
            Complete();
        }

        public AssetBundle assetBundle { get; private set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset, Object[] allAssets)
        {
            this.asset = asset;
            this.allAssets = allAssets;
            Complete();
        }

        public Object asset { get; private set; }
        public Object[] allAssets { get; private set; }
    }

    // Art is not shipped, so a bundle file here is its table of contents: one asset name a line
    // (lines starting with '#' are comments; a listing of comments alone holds no asset). A prefab's
    // line may name its root's components, `name = Type{field=value},Type` (SceneObjects' short form,
    // going on over the next lines while its braces are open), and an asset's line (a ScriptableObject) its values, `name = Type{field=value}`;
    // `name < file` gives the asset the bytes of that file (beside the listing): a TextAsset, or an
    // ISerializedAsset that reads them. A file that
    // lists nothing (a real Unity bundle, or an empty file) holds one asset named after the file. Assets load as blank placeholders of the asked
    // type named after the asset; one asset asked twice with one type is the same object.
    public sealed class AssetBundle : Object
    {
        private readonly string[] m_AssetNames;
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        private readonly Dictionary<string, string> m_Prefabs = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_Files = new Dictionary<string, string>();
        private string m_Folder;
        private bool m_Unloaded;

        private AssetBundle(string name, string[] assetNames)
        {
            this.name = name;
            m_AssetNames = assetNames;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            string file = ToFilePath(path);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            byte[] bytes;
            try
            {
                bytes = File.ReadAllBytes(file);
            }
            catch (Exception e)
            {
                Debug.LogError("Unable to open archive file: " + path + " (" + e.Message + ")");
                return null;
            }
            AssetBundle bundle = FromBytes(bytes, Path.GetFileName(file));
            bundle.m_Folder = Path.GetDirectoryName(Path.GetFullPath(file));
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // The bundle is read and parsed in full before this returns, where Unity reads it in
            // the background.
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        internal static AssetBundle FromBytes(byte[] bytes, string bundleName)
        {
            var names = new List<string>();
            var prefabs = new Dictionary<string, string>();
            var files = new Dictionary<string, string>();
            bool listed = false;
            bool binary = bytes.Length >= 7 && Encoding.ASCII.GetString(bytes, 0, 7) == "UnityFS";
            if (!binary)
            {
                string text = Encoding.UTF8.GetString(bytes);
                if (text.IndexOf('\0') >= 0)
                {
                    binary = true;
                }
                else
                {
                    string line = string.Empty;
                    foreach (string raw in text.Split('\n'))
                    {
                        line += raw.Trim();
                        if (line.Split('{').Length > line.Split('}').Length && !line.StartsWith("#"))
                            continue;
                        listed |= line.Length > 0;
                        if (line.Length > 0 && !line.StartsWith("#"))
                        {
                            int mark = line.IndexOfAny(new[] { '=', '<' });
                            string asset = (mark < 0 ? line : line.Substring(0, mark)).Trim().ToLowerInvariant();
                            names.Add(asset);
                            if (mark >= 0)
                                (line[mark] == '=' ? prefabs : files)[asset] = line.Substring(mark + 1).Trim();
                        }
                        line = string.Empty;
                    }
                }
            }
            if (names.Count == 0 && (binary || !listed))
            {
                names.Add(Path.GetFileNameWithoutExtension(bundleName ?? string.Empty).ToLowerInvariant());
            }
            var bundle = new AssetBundle(bundleName ?? string.Empty, names.ToArray());
            foreach (KeyValuePair<string, string> pair in prefabs)
                bundle.m_Prefabs.Add(pair.Key, pair.Value);
            foreach (KeyValuePair<string, string> pair in files)
                bundle.m_Files.Add(pair.Key, pair.Value);
            return bundle;
        }

        private static string ToFilePath(string path)
        {
            if (path != null && path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring("file://".Length);
            }
            return path;
        }

        public string[] GetAllAssetNames()
        {
            return (string[])m_AssetNames.Clone();
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        // Unity matches the full asset path or the bare file name, ignoring case.
        private string Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string lower = name.ToLowerInvariant();
            foreach (string asset in m_AssetNames)
            {
                if (asset == lower || ShortName(asset) == lower || Path.GetFileName(asset) == lower)
                {
                    return asset;
                }
            }
            return null;
        }

        private static string ShortName(string asset)
        {
            return Path.GetFileNameWithoutExtension(asset);
        }

        private static Type TypeFromExtension(string asset)
        {
            switch (Path.GetExtension(asset))
            {
                case ".png":
                case ".jpg":
                case ".tga":
                case ".psd":
                    return typeof(Texture2D);
                case ".mat":
                    return typeof(Material);
                case ".shader":
                    return typeof(Shader);
                case ".txt":
                case ".bytes":
                case ".json":
                case ".xml":
                case ".lua":
                    return typeof(TextAsset);
                default:
                    return typeof(GameObject);
            }
        }

        private Object Load(string asset, Type type)
        {
            if (m_Unloaded)
            {
                Debug.LogError("AssetBundle " + name + " was unloaded; its assets cannot be loaded");
                return null;
            }
            string key = asset + "|" + type.FullName;
            Object obj;
            if (m_Loaded.TryGetValue(key, out obj) && obj != null)
            {
                return obj;
            }
            string spec, file;
            if (m_Prefabs.TryGetValue(asset, out spec) && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object)))
            {
                GameObject prefab = SceneObjects.Build(ShortName(asset), spec, m_Folder, 0);
                obj = typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
                Debug.Log("AssetBundle " + name + ": " + asset + " loaded as a prefab with " + spec);
            }
            else if (m_Prefabs.TryGetValue(asset, out spec) && typeof(ScriptableObject).IsAssignableFrom(type))
            {
                obj = SceneObjects.BuildAsset(type, ShortName(asset), spec, m_Folder);
                Debug.Log("AssetBundle " + name + ": " + asset + " loaded as " + spec);
            }
            else if (m_Files.TryGetValue(asset, out file))
            {
                byte[] bytes = File.ReadAllBytes(Path.Combine(m_Folder ?? string.Empty, file));
                obj = type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(bytes, ShortName(asset)) : Engine.CreatePlaceholder(type, ShortName(asset));
                ISerializedAsset data = obj as ISerializedAsset;
                if (data != null)
                    data.Deserialize(bytes);
            }
            else
            {
                obj = Engine.CreatePlaceholder(type, ShortName(asset));
                if (obj != null)
                    Debug.Log("AssetBundle " + name + ": " + asset + " loaded as a blank " + type.Name);
            }
            if (obj != null)
                m_Loaded[key] = obj;
            return obj;
        }

        public Object LoadAsset(string name, Type type)
        {
            string asset = Find(name);
            return asset == null || type == null ? null : Load(asset, type);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object[] LoadAllAssets()
        {
            var result = new List<Object>();
            foreach (string asset in m_AssetNames)
            {
                // Each asset's type is guessed from the extension of its name, with an unknown
                // extension or none giving a GameObject, where Unity loads each asset as the type
                // it was stored as.
                Object obj = Load(asset, TypeFromExtension(asset));
                if (obj != null)
                {
                    result.Add(obj);
                }
            }
            return result.ToArray();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var result = new List<T>();
            foreach (string asset in m_AssetNames)
            {
                // Every listed asset is asked for as T, whatever its extension, where Unity
                // returns only the assets that really are of type T.
                T obj = Load(asset, typeof(T)) as T;
                if (obj != null)
                {
                    result.Add(obj);
                }
            }
            return result.ToArray();
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            // The asset is loaded right here, before the request is made, where Unity loads it in
            // the background.
            Object asset = LoadAsset(name, typeof(T));
            return new AssetBundleRequest(asset, asset == null ? new Object[0] : new Object[] { asset });
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            // All assets are likewise loaded before this returns, unlike Unity's background load.
            Object[] all = LoadAllAssets();
            return new AssetBundleRequest(all.Length > 0 ? all[0] : null, all);
        }

        // allAssets is an array of T, so that callers may cast it to T[].
        public AssetBundleRequest LoadAllAssetsAsync<T>()
        {
            var list = new List<Object>();
            foreach (string asset in m_AssetNames)
            {
                Object obj = m_Unloaded ? null : Load(asset, typeof(T));
                if (obj != null)
                {
                    list.Add(obj);
                }
            }
            Array typed = Array.CreateInstance(typeof(T).IsSubclassOf(typeof(Object)) || typeof(T) == typeof(Object) ? typeof(T) : typeof(Object), list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                typed.SetValue(list[i], i);
            }
            var all = (Object[])typed;
            return new AssetBundleRequest(all.Length > 0 ? all[0] : null, all);
        }

        // unloadAllLoadedObjects also destroys what was loaded from the bundle.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded)
            {
                return;
            }
            m_Unloaded = true;
            if (unloadAllLoadedObjects)
            {
                foreach (Object obj in m_Loaded.Values)
                {
                    if (obj != null)
                    {
                        DestroyImmediate(obj, true);
                    }
                }
            }
            m_Loaded.Clear();
            DestroyImmediate(this, true);
        }
    }
}
