// Stand-in for Unity's UnityEngine.Debug and its logger (engine not available here): called members only.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void LogFormat(LogType logType, string format, params object[] args);
        void LogException(Exception exception);
    }

    public class Logger : ILogger
    {
        public Logger()
        {
            logEnabled = true;
            filterLogType = LogType.Log;
        }

        public bool logEnabled { get; set; }

        public LogType filterLogType { get; set; }

        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled)
                return false;
            if (logType == LogType.Exception)
                return true;
            if (filterLogType == LogType.Exception)
                return false;
            return logType <= filterLogType;
        }

        public void Log(LogType logType, object message)
        {
            if (IsLogTypeAllowed(logType))
                Debug.Write(logType, Debug.Text(message), null);
        }

        public void LogFormat(LogType logType, string format, params object[] args)
        {
            if (IsLogTypeAllowed(logType))
                Debug.Write(logType, Debug.Format(format, args), null);
        }

        public void LogException(Exception exception)
        {
            if (logEnabled && exception != null)
                Debug.Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception);
        }
    }

    public class Debug
    {
        private static ILogger s_Logger = new Logger();
        private static readonly object s_Lock = new object();
        private static List<KeyValuePair<LogType, string[]>> s_Pending = new List<KeyValuePair<LogType, string[]>>();

        public static ILogger logger
        {
            get { return s_Logger; }
        }

        /// <summary>
        /// Always true in this stub, unlike Unity, where it is false in a release (non-development)
        /// player build.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return true; }
        }

        internal static void Reset()
        {
            s_Logger = new Logger();
            lock (s_Lock)
                s_Pending = new List<KeyValuePair<LogType, string[]>>();
        }

        internal static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        internal static string Format(string format, object[] args)
        {
            if (format == null)
                return "Null";
            if (args == null || args.Length == 0)
                return format;
            return string.Format(format, args);
        }

        internal static void Write(LogType type, string condition, Exception exception)
        {
            string stackTrace;
            // Only exceptions, errors and asserts get a stack trace here, so logMessageReceived
            // handlers see an empty string for plain logs and warnings; Unity by default attaches
            // a script stack trace to those too.
            if (exception != null)
                stackTrace = exception.StackTrace ?? string.Empty;
            else if (type == LogType.Error || type == LogType.Assert)
                stackTrace = new StackTrace(3, true).ToString();
            else
                stackTrace = string.Empty;

            switch (type)
            {
                case LogType.Log:
                    Console.Out.WriteLine(condition);
                    break;
                case LogType.Warning:
                    Console.Out.WriteLine("[Warning] " + condition);
                    break;
                case LogType.Exception:
                    Console.Error.WriteLine("[Exception] " + exception);
                    break;
                default:
                    Console.Error.WriteLine("[" + type + "] " + condition);
                    break;
            }
            Application.RaiseThreaded(condition, stackTrace, type);
            if (Thread.CurrentThread.ManagedThreadId == Engine.MainThreadId)
            {
                Application.RaiseMain(condition, stackTrace, type);
            }
            else
            {
                lock (s_Lock)
                    s_Pending.Add(new KeyValuePair<LogType, string[]>(type, new[] { condition, stackTrace }));
            }
        }

        // Log messages from other threads reach logMessageReceived on the main thread, at the next frame.
        internal static void FlushThreaded()
        {
            List<KeyValuePair<LogType, string[]>> pending;
            lock (s_Lock)
            {
                if (s_Pending.Count == 0)
                    return;
                pending = s_Pending;
                s_Pending = new List<KeyValuePair<LogType, string[]>>();
            }
            foreach (KeyValuePair<LogType, string[]> entry in pending)
                Application.RaiseMain(entry.Value[0], entry.Value[1], entry.Key);
        }

        public static void Log(object message)
        {
            s_Logger.Log(LogType.Log, message);
        }

        /// <summary>
        /// The context object is ignored here and in every other overload that takes one; in Unity
        /// it links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context)
        {
            s_Logger.Log(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Log, format, args);
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Log, format, args);
        }

        public static void LogWarning(object message)
        {
            s_Logger.Log(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            s_Logger.Log(LogType.Warning, message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Warning, format, args);
        }

        public static void LogWarningFormat(Object context, string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Warning, format, args);
        }

        public static void LogError(object message)
        {
            s_Logger.Log(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            s_Logger.Log(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Error, format, args);
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Error, format, args);
        }

        public static void LogException(Exception exception)
        {
            s_Logger.LogException(exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            s_Logger.LogException(exception);
        }

        /// <summary>
        /// These Assert calls always run in this stub, unlike Unity, where Assert is conditional on
        /// UNITY_ASSERTIONS and its calls are dropped when that symbol is not defined.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition)
                s_Logger.Log(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                s_Logger.Log(LogType.Assert, message);
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition)
                s_Logger.Log(LogType.Assert, message);
        }

        public static void Assert(bool condition, object message, Object context)
        {
            if (!condition)
                s_Logger.Log(LogType.Assert, message);
        }

        /// <summary>
        /// This and every other DrawLine and DrawRay overload draw nothing in this stub, unlike
        /// Unity, which shows the line in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
        {
        }

    }
}
