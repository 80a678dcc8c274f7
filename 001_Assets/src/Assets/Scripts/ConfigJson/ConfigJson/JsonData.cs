using System;
using System.IO;
using UnityEngine;
using Common;
using ConfigData;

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
            if (!Path.IsPathRooted(localUrl))
            {
                string text = DataLoader.ReadString(sDataPath, localUrl);
                return text.Length == 0 ? null : text;
            }
            try
            {
                if (File.Exists(localUrl))
                {
                    return File.ReadAllText(localUrl);
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("JsonData: unable to read {0}: {1}", localUrl, e.Message);
            }
            return null;
        }

        // Called once the row has been read, to build what it derives from its fields.
        public virtual void OnLoaded()
        {
        }
    }
}
