/*
 * Mirrors Unity's log output into a text file. Init closes any earlier file and sets the level.
 * Only when enableFileLog is on and a path is given does it open an appending writer and subscribe
 * to Application.logMessageReceived. The handler maps each LogType to a LogLevel, drops messages
 * below the level and writes timestamped lines, adding the stack trace for errors. Fini
 * unsubscribes and closes the file, sharing a lock with the handler.
 */
using System;
using System.IO;
using UnityEngine;

namespace UnityCommon
{
    public static class GameLogger
    {
        /// <summary>
        /// Read only inside Init, so it must be set before Init to take effect.
        /// </summary>
        public static bool enableFileLog = false;
        // Asset loaders print their file reads when this is on.
        public static bool sLogIO = false;

        static StreamWriter s_Writer;
        static LogLevel s_Level = LogLevel.All;
        static readonly object s_Lock = new object();

        /// <summary>
        /// The integer is cast without a range check. A value of 5 or more drops every message,
        /// because each mapped level compares lower.
        /// </summary>
        public static void Init(string logFile, int level)
        {
            Init(logFile, (LogLevel)level);
        }

        public static void Init(string logFile, LogLevel level)
        {
            // Closing first means a second Init does not leave the old file open or subscribe the
            // handler twice.
            Fini();
            // The level is stored even when no file ends up open.
            s_Level = level;
            if (!enableFileLog || string.IsNullOrEmpty(logFile))
            {
                return;
            }
            try
            {
                string dir = Path.GetDirectoryName(logFile);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                s_Writer = new StreamWriter(logFile, true);
                // AutoFlush puts each line on disk immediately, so the file is complete even if
                // Fini never runs.
                s_Writer.AutoFlush = true;
                s_Writer.WriteLine("==== log opened {0:yyyy-MM-dd HH:mm:ss} ====", DateTime.Now);
                // The handler is attached only once the writer exists.
                Application.logMessageReceived += OnLogMessageReceived;
            }
            catch (Exception e)
            {
                // On failure file logging stays off, and this warning reaches only the console.
                s_Writer = null;
                Debug.LogWarning("GameLogger: unable to open " + logFile + ": " + e.Message);
            }
        }

        public static void Fini()
        {
            lock (s_Lock)
            {
                if (s_Writer == null)
                {
                    return;
                }
                Application.logMessageReceived -= OnLogMessageReceived;
                s_Writer.WriteLine("==== log closed {0:yyyy-MM-dd HH:mm:ss} ====", DateTime.Now);
                s_Writer.Dispose();
                s_Writer = null;
            }
        }

        public static void LogInfo(string message)
        {
            Debug.Log(message);
        }

        static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            LogLevel level;
            // Assert and Warning both fall into the last branch as Warning.
            if (type == LogType.Log)
            {
                level = LogLevel.Info;
            }
            else if (type == LogType.Error || type == LogType.Exception)
            {
                level = LogLevel.Error;
            }
            else
            {
                level = LogLevel.Warning;
            }
            // With level Warning, Info lines are dropped while Warning and Error lines are
            // written. All keeps everything.
            if (level < s_Level)
            {
                return;
            }
            // The lock pairs with Fini, so the writer is not disposed in the middle of writing a
            // line.
            lock (s_Lock)
            {
                if (s_Writer == null)
                {
                    return;
                }
                s_Writer.WriteLine("[{0:HH:mm:ss.fff}] {1}: {2}", DateTime.Now, level, condition);
                if (level == LogLevel.Error && !string.IsNullOrEmpty(stackTrace))
                {
                    s_Writer.WriteLine(stackTrace);
                }
            }
        }
    }
}
