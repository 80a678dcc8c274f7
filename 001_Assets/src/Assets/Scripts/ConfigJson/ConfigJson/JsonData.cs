using System;
using System.IO;
using UnityEngine;
using Common;

namespace ConfigJson
{
    public class JsonData
    {
        public static string sDataPath = string.Empty;

        public static void Init()
        {
            sDataPath = GamePath.WritablePath;
        }

        // Text of a config file (relative to sDataPath, or absolute), or null when it cannot be read.
        public static string ReadFileText(string localUrl)
        {
            if (string.IsNullOrEmpty(localUrl))
            {
                return null;
            }
            string path = Path.IsPathRooted(localUrl) ? localUrl : sDataPath + localUrl;
            try
            {
                if (File.Exists(path))
                {
                    return File.ReadAllText(path);
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("JsonData: unable to read {0}: {1}", path, e.Message);
            }
            return null;
        }

        // Called once the row has been read, to build what it derives from its fields.
        public virtual void OnLoaded()
        {
        }
    }
}
