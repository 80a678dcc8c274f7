/*
 * Resolves a platform name: a name set through SetupPlatformName wins, otherwise one is derived
 * from Application.platform.
 */
using UnityEngine;

namespace AssetBundleBuilder
{
    public static class Utility
    {
        static string s_PlatformName;

        public static void SetupPlatformName(string platformName)
        {
            // Null or empty clears the override; slashes are trimmed from both ends, so
            // "/Android/" becomes "Android".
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
            // The Windows player and the editor share one name; any other platform falls back to
            // its enum name.
            if (platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.WindowsEditor)
            {
                return "Windows";
            }
            return platform.ToString();
        }
    }
}
