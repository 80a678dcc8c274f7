// Stand-in for Unity's UnityEngine.Screen and UnityEngine.SystemInfo (engine not available here): called members only.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public sealed class Screen
    {
        private const int DefaultWidth = 1280;
        private const int DefaultHeight = 720;

        private static int s_Width = DefaultWidth;
        private static int s_Height = DefaultHeight;
        private static bool s_FullScreen;

        internal static void Reset()
        {
            s_Width = DefaultWidth;
            s_Height = DefaultHeight;
            s_FullScreen = false;
            sleepTimeout = SleepTimeout.SystemSetting;
            orientation = ScreenOrientation.LandscapeLeft;
        }

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }


        public static Resolution currentResolution
        {
            // Always 1280 x 720 at 60 Hz in this stub, even after SetResolution, whereas Unity
            // reports the display's actual current mode.
            get { return new Resolution { width = DefaultWidth, height = DefaultHeight, refreshRate = 60 }; }
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            s_FullScreen = fullscreen;
        }

        /// <summary>
        /// preferredRefreshRate is ignored here, whereas Unity's overload applies it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            SetResolution(width, height, fullscreen);
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public sealed class SystemInfo
    {
        private static string ReadFirstLine(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    string text = File.ReadAllText(path).Trim();
                    return text.Length == 0 ? null : text;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private static string CpuInfo(string key)
        {
            try
            {
                if (File.Exists("/proc/cpuinfo"))
                {
                    foreach (string line in File.ReadLines("/proc/cpuinfo"))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0 && line.Substring(0, colon).Trim() == key)
                            return line.Substring(colon + 1).Trim();
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static string deviceModel
        {
            get { return ReadFirstLine("/sys/devices/virtual/dmi/id/product_name") ?? "PC"; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }


        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static int processorFrequency
        {
            get
            {
                double mhz;
                string value = CpuInfo("cpu MHz");
                return value != null && double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mhz) ? (int)mhz : 0;
            }
        }

        public static int graphicsMemorySize
        {
            // Fixed at 0 in this stub, whereas Unity reports the graphics card's memory in
            // megabytes.
            get { return 0; }
        }

        public static bool supportsImageEffects
        {
            get { return false; }
        }

        public static bool SupportsTextureFormat(TextureFormat format)
        {
            // Every format gives false here, whereas Unity returns true for formats the device
            // supports.
            return false;
        }
    }
}
