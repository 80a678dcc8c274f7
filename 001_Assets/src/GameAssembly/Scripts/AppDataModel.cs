using System.Globalization;
using Common;
using LocalPersistences;
using UnityCommon;
using UnityEngine;

public static class AppDataModel
{
    public const string VersionJsonFile = "version.json";
    public const string ResourceVersionKey = "resource.version";
    public const string OpenAppCountKey = "OpenAppCount";
    public const string APILevelKey = "API_LEVEL";

    static PropertiesReader s_AppConfig;

    #region app config
    public static void SetAppConfig(PropertiesReader config)
    {
        s_AppConfig = config;
    }

    public static PropertiesReader GetAppConfig()
    {
        if (s_AppConfig == null)
        {
            s_AppConfig = new PropertiesReader(':');
        }
        return s_AppConfig;
    }

    public static bool AppConfig_GetBool(string key, bool defaultValue)
    {
        return s_AppConfig != null ? s_AppConfig.GetBool(key, defaultValue) : defaultValue;
    }

    public static int AppConfig_GetInt(string key, int defaultValue)
    {
        return s_AppConfig != null ? s_AppConfig.GetInt(key, defaultValue) : defaultValue;
    }

    public static string AppConfig_GetString(string key, string defaultValue)
    {
        return s_AppConfig != null ? s_AppConfig.GetString(key, defaultValue) : defaultValue;
    }

    // Resource version of the data shipped in the package (0: unknown).
    public static int GetAppResourceVersion()
    {
        return AppConfig_GetInt(ResourceVersionKey, 0);
    }

    // Whether the config tables are read from asset bundles rather than loose files.
    public static bool GetDataFromeBundle()
    {
        return AppConfig_GetBool("data_from_bundle", true);
    }
    #endregion

    #region version.json
    public static string VersionJsonPath
    {
        get
        {
            string root = string.IsNullOrEmpty(GamePath.WritablePath) ? Application.persistentDataPath + "/" : GamePath.WritablePath;
            return root + VersionJsonFile;
        }
    }

    static PropertiesReader ReadVersionJson()
    {
        PropertiesReader reader = PropertiesReader.LoadFormFile(VersionJsonPath, ':');
        return reader ?? new PropertiesReader(':');
    }

    // Starts a new, empty version.json (the writable folder's content counts as not installed).
    public static void CreateVersionJson()
    {
        new PropertiesReader(':').Write(VersionJsonPath);
    }

    public static int GetVersionJsonByKey(string key, int defaultValue)
    {
        return ReadVersionJson().GetInt(key, defaultValue);
    }

    public static void SetVersionJsonByKey(string key, int value)
    {
        PropertiesReader reader = ReadVersionJson();
        reader.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        reader.Write(VersionJsonPath);
    }

    // Resource version of the data in the writable folder (0: nothing installed).
    public static int GetResourceVersion()
    {
        return GetVersionJsonByKey(ResourceVersionKey, 0);
    }

    public static void SetResourceVersion(int version)
    {
        SetVersionJsonByKey(ResourceVersionKey, version);
    }

    // Version of a downloaded resource group (0: not downloaded).
    public static int GetGroupVersion(int groupId)
    {
        return GetVersionJsonByKey(string.Format("g{0}", groupId), 0);
    }

    // Records the OS API level the data was installed under (Android's SDK level, 0 elsewhere).
    public static void SetAPILevel()
    {
        SetVersionJsonByKey(APILevelKey, GetAPILevel());
    }

    static int GetAPILevel()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            return version.GetStatic<int>("SDK_INT");
        }
#else
        return 0;
#endif
    }
    #endregion

    #region application starts
    public static int GetOpenAppCount()
    {
        return Singleton<LocalPersistence>.Instance().GetInt(OpenAppCountKey, 0);
    }

    public static void SetOpenAppCount(int count)
    {
        LocalPersistence data = Singleton<LocalPersistence>.Instance();
        data.SetInt(OpenAppCountKey, count);
        data.SaveData();
    }
    #endregion
}
