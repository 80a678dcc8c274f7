/*
 * Keeps one user's string settings in memory and in LocalSetting.json in that user's "Setting"
 * folder, which the constructor creates. The constructor loads the file, and Set changes only
 * memory until SaveChange rewrites the whole file.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Helpers
{
    public class UserLocalSetting
    {
        const string FileName = "LocalSetting.json";

        readonly string m_FilePath;
        Dictionary<string, string> m_Values;

        public UserLocalSetting(string userId)
        {
            WriteUserDataHelper folder = new WriteUserDataHelper(userId, string.Empty, "Setting");
            m_FilePath = Path.Combine(folder.StorePath, FileName);
            m_Values = Load(m_FilePath);
        }

        static Dictionary<string, string> Load(string path)
        {
            // A missing file, a file holding JSON null, or JSON that cannot be parsed all give an
            // empty table; other read errors are not caught.
            if (File.Exists(path))
            {
                try
                {
                    Dictionary<string, string> values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
                    if (values != null)
                    {
                        return values;
                    }
                }
                catch (JsonException e)
                {
                    UnityEngine.Debug.LogWarningFormat("UserLocalSetting: unreadable {0}: {1}", path, e.Message);
                }
            }
            return new Dictionary<string, string>();
        }

        public string Get(string key)
        {
            string value;
            // A missing key gives null, so a stored null and an absent key look the same.
            return m_Values.TryGetValue(key, out value) ? value : null;
        }

        public void Set(string key, string value)
        {
            m_Values[key] = value;
        }

        public void SaveChange()
        {
            // Writes every entry and replaces the file.
            File.WriteAllText(m_FilePath, JsonConvert.SerializeObject(m_Values, Formatting.Indented));
        }
    }
}
