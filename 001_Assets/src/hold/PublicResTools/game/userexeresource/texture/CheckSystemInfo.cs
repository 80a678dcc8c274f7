/*
 * Component that, on start, collects the device model, name, type, graphics memory and system
 * memory into one line and stores it under the key SystemInfo in version.json in the writable game
 * path.
 */
using UnityEngine;
using Common;

 
    public class CheckSystemInfo : MonoBehaviour
    {
        private string systemInfo;
        // Use this for initialization
        void Start()
        {
			// Runs before the write below, which builds its file path from GamePath.WritablePath.
			GamePath.Init ();
            string msg = string.Format("设备模型:{0},设备名称:{1},设备类型:{2},显存:{3},内存:{4}",
                SystemInfo.deviceModel, SystemInfo.deviceName, SystemInfo.deviceType, SystemInfo.graphicsMemorySize,SystemInfo.systemMemorySize);
            VersionConfig_SetStringByKey("SystemInfo", msg);

        }

        public void VersionConfig_SetStringByKey(string key, string value)
        {
            // An empty key or value writes nothing, and so does a load where the reader comes back
            // null.
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            {
                return;
            }
            string file = GamePath.WritablePath + "version.json";
            PropertiesReader reader = PropertiesReader.LoadFormFile(file, ':');
            if (reader != null)
            {
                reader.SetString(key, value);
                reader.Write(file);
            }
        }
    }
