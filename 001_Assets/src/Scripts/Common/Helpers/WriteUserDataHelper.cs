/*
 * Builds and creates the per-user folder persistentDataPath/UserData/userId/dataType, with
 * subFolder added when given, and writes files into it.
 */
using System.IO;
using UnityEngine;

namespace Helpers
{
    public class WriteUserDataHelper
    {
        public const string RootFolder = "UserData";

        readonly string m_StorePath;

        public WriteUserDataHelper(string userId, string subFolder, string dataType)
        {
            // A null userId or dataType is combined as an empty segment, which drops that level
            // from the path.
            string path = Path.Combine(Application.persistentDataPath, RootFolder, userId ?? string.Empty, dataType ?? string.Empty);
            if (!string.IsNullOrEmpty(subFolder))
            {
                path = Path.Combine(path, subFolder);
            }
            m_StorePath = path;
            Directory.CreateDirectory(m_StorePath);
        }

        public string StorePath
        {
            get { return m_StorePath; }
        }

        public void WriteAllBytes(string fileName, byte[] data)
        {
            // The folder is created again in case it was removed after construction; null data
            // writes an empty file.
            Directory.CreateDirectory(m_StorePath);
            File.WriteAllBytes(Path.Combine(m_StorePath, fileName), data ?? new byte[0]);
        }
    }
}
