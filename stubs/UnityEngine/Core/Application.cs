// Stand-in for Unity's UnityEngine.Application (engine not available here): called members only.
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
        WSAPlayerX86 = 18,
        WSAPlayerX64 = 19,
        WSAPlayerARM = 20,
        PS4 = 25,
        XboxOne = 27,
        tvOS = 31,
        Switch = 32
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message)
            : base(message)
        {
        }

        public UnityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void LowMemoryCallback();

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        internal static volatile bool s_QuitRequested;
        internal static bool s_IsPlaying = true;

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        internal static void Reset()
        {
            s_QuitRequested = false;
            s_IsPlaying = true;
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            runInBackground = false;
            targetFrameRate = -1;
        }

        [ThreadStatic] private static bool s_InMainHandler;
        [ThreadStatic] private static bool s_InThreadedHandler;

        internal static void RaiseMain(string condition, string stackTrace, LogType type)
        {
            Raise(logMessageReceived, ref s_InMainHandler, condition, stackTrace, type);
        }

        internal static void RaiseThreaded(string condition, string stackTrace, LogType type)
        {
            Raise(logMessageReceivedThreaded, ref s_InThreadedHandler, condition, stackTrace, type);
        }

        // As Unity does: a handler's exception is logged and goes no further, and what a handler logs
        // (that exception too) does not reach the handlers again.
        private static void Raise(LogCallback handlers, ref bool raising, string condition, string stackTrace, LogType type)
        {
            if (handlers == null || raising)
                return;
            raising = true;
            try
            {
                foreach (LogCallback handler in handlers.GetInvocationList())
                {
                    try
                    {
                        handler(condition, stackTrace, type);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            finally
            {
                raising = false;
            }
        }

        public static string dataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                // Unlike Unity, which gives the game's data folder, this stub reads
                // UNITY_DATA_PATH or else uses Assets under the current directory.
                string path = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "Assets") : Path.GetFullPath(env);
                return path.Replace('\\', '/').TrimEnd('/');
            }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH");
                string path;
                if (!string.IsNullOrEmpty(env))
                {
                    path = Path.GetFullPath(env);
                }
                else
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    string root = string.IsNullOrEmpty(home) ? Path.GetTempPath() : Path.Combine(home, ".config");
                    path = Path.Combine(root, "unity3d", companyName, productName);
                }
                return EnsureFolder(path);
            }
        }

        private static string EnsureFolder(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
            }
            return path.Replace('\\', '/').TrimEnd('/');
        }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer in this stub, unlike Unity, which reports the platform actually
            // running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isPlaying
        {
            get { return s_IsPlaying; }
        }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// version, productName and companyName are fixed strings here, unlike Unity, which returns
        /// the values set in the project's Player Settings.
        /// </summary>
        public static string version
        {
            get { return "1.0"; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        public static string companyName
        {
            get { return "DefaultCompany"; }
        }


        public static NetworkReachability internetReachability
        {
            get
            {
                try
                {
                    // Only the LAN value or NotReachable here: unlike Unity, this stub never
                    // reports ReachableViaCarrierDataNetwork.
                    return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                }
                catch (Exception)
                {
                    return NetworkReachability.NotReachable;
                }
            }
        }

        public static void Quit()
        {
            s_QuitRequested = true;
        }

        public static void Quit(int exitCode)
        {
            // Only sets the quit flag and ignores exitCode, unlike Unity, which closes the player
            // and hands exitCode to the operating system.
            s_QuitRequested = true;
        }

    }
}
