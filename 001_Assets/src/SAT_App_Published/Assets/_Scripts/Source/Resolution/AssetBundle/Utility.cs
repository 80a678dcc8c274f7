using UnityEngine;

namespace AssetBundleBuilder
{
    // Name of the folder that holds this platform's asset bundles (under the streaming assets and
    // the writable folder). The app config may name it ("assetBundlePath"); otherwise it follows the platform.
    public static class Utility
    {
        static string s_PlatformName;

        public static void SetupPlatformName(string platformName)
        {
            s_PlatformName = string.IsNullOrEmpty(platformName) ? null : platformName.Trim('/');
        }

        public static string GetPlatformName()
        {
            if (!string.IsNullOrEmpty(s_PlatformName))
            {
                return s_PlatformName;
            }
            RuntimePlatform platform = Application.platform;
            if (platform == RuntimePlatform.Android)
            {
                return "Android";
            }
            if (platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.WindowsEditor)
            {
                return "Windows";
            }
            return platform.ToString();
        }
    }
}
