using System.IO;
using UnityEngine;

namespace Common
{
    public static class GamePath
    {
        // writable folder of the installed game (downloaded data, saved files)
        public static string WritablePath = string.Empty;
        public static string WritableAssetURL = string.Empty;
        public static string WritableAssetBundlePath = string.Empty;
        public static string LogPath = string.Empty;

        // read-only data shipped with the application
        public static string StreamingAssetsPath = string.Empty;
        public static string StreamingAssetsURL = string.Empty;
        public static string StreamingAssetsAssetBundlePath = string.Empty;
        public static string StreamingAssetsAssetBundleURL = string.Empty;

        public static void Init()
        {
            WritablePath = Application.persistentDataPath + "/";
            WritableAssetURL = ToURL(WritablePath);
            LogPath = WritablePath + "log/";

            StreamingAssetsPath = Application.streamingAssetsPath + "/";
            StreamingAssetsURL = ToURL(StreamingAssetsPath);

            // until InitAssetBundlePaths runs, bundles are looked for at the roots
            WritableAssetBundlePath = WritablePath;
            StreamingAssetsAssetBundlePath = StreamingAssetsPath;
            StreamingAssetsAssetBundleURL = StreamingAssetsURL;

            if (!Directory.Exists(WritablePath))
            {
                Directory.CreateDirectory(WritablePath);
            }
        }

        public static void InitAssetBundlePaths()
        {
            string folder = AssetBundleBuilder.Utility.GetPlatformName();
            string sub = string.IsNullOrEmpty(folder) ? string.Empty : folder.Trim('/') + "/";

            WritableAssetBundlePath = WritablePath + sub;
            StreamingAssetsAssetBundlePath = StreamingAssetsPath + sub;
            StreamingAssetsAssetBundleURL = StreamingAssetsURL + sub;

            // the update system writes its bundle lists straight into this folder
            if (!Directory.Exists(WritableAssetBundlePath))
            {
                Directory.CreateDirectory(WritableAssetBundlePath);
            }
        }

        public static void DumpPaths()
        {
            Debug.LogFormat("GamePath.WritablePath = {0}", WritablePath);
            Debug.LogFormat("GamePath.WritableAssetURL = {0}", WritableAssetURL);
            Debug.LogFormat("GamePath.WritableAssetBundlePath = {0}", WritableAssetBundlePath);
            Debug.LogFormat("GamePath.LogPath = {0}", LogPath);
            Debug.LogFormat("GamePath.StreamingAssetsPath = {0}", StreamingAssetsPath);
            Debug.LogFormat("GamePath.StreamingAssetsURL = {0}", StreamingAssetsURL);
            Debug.LogFormat("GamePath.StreamingAssetsAssetBundlePath = {0}", StreamingAssetsAssetBundlePath);
            Debug.LogFormat("GamePath.StreamingAssetsAssetBundleURL = {0}", StreamingAssetsAssetBundleURL);
        }

        // A local path as WWW wants it. Android's streaming assets path already is a URL (jar:file://...);
        // elsewhere a file:// prefix is added (file:/// before a Windows drive letter).
        static string ToURL(string path)
        {
            if (path.Contains("://"))
            {
                return path;
            }
            path = path.Replace('\\', '/');
            if (path.StartsWith("/"))
            {
                return "file://" + path;
            }
            return "file:///" + path;
        }
    }
}
