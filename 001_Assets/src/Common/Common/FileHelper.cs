/*
 * Static file helpers over System.IO that turn failures into a logged Unity error and a null or
 * false result instead of an exception. WriteAllText and SaveBytes first call CheckFileSavePath so
 * the parent folder exists. CleanupDirectory is a coroutine that empties a folder over several
 * frames: it deletes files through DelFile a batch at a time, then removes the sub-folders in one
 * go.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Common
{
    public static class FileHelper
    {
        public static bool IsFileExists(string path)
        {
            // A null or empty path returns false without touching the file system.
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        // Makes sure the folder that will hold the file exists.
        public static void CheckFileSavePath(string path)
        {
            // GetDirectoryName gives an empty string for a bare name such as "a.txt", so nothing
            // is created for it; for "log/run.txt" the folder "log" is created.
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// Returns the whole text, or null when the file is missing or reading throws; reportError
        /// only decides whether that case is logged, so callers must handle null either way.
        /// </summary>
        public static string ReadFileText(string path, bool reportError)
        {
            try
            {
                if (File.Exists(path))
                {
                    return File.ReadAllText(path);
                }
                if (reportError)
                {
                    Debug.LogErrorFormat("FileHelper.ReadFileText: no file {0}", path);
                }
            }
            catch (Exception e)
            {
                if (reportError)
                {
                    Debug.LogErrorFormat("FileHelper.ReadFileText: {0}: {1}", path, e.Message);
                }
            }
            return null;
        }

        public static bool WriteAllText(string path, string content)
        {
            try
            {
                // The folder has to exist before the write. Any exception from either step is
                // caught, logged and reported as false.
                CheckFileSavePath(path);
                File.WriteAllText(path, content);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("FileHelper.WriteAllText: {0}: {1}", path, e.Message);
                return false;
            }
        }

        public static bool SaveBytes(string path, byte[] bytes)
        {
            try
            {
                CheckFileSavePath(path);
                File.WriteAllBytes(path, bytes);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("FileHelper.SaveBytes: {0}: {1}", path, e.Message);
                return false;
            }
        }

        /// <summary>
        /// True only when a file existed and was deleted. A missing file gives false with no log; a
        /// failed delete gives false with a log.
        /// </summary>
        public static bool DelFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("FileHelper.DelFile: {0}: {1}", path, e.Message);
            }
            return false;
        }

        // A coroutine that empties a folder (its files and sub-folders), deleting at most
        // filesPerFrame files before it waits for the next frame.
        public static IEnumerator CleanupDirectory(string path, int filesPerFrame)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                yield break;
            }
            // A zero or negative budget is raised to 1, so the coroutine still moves forward one
            // file per frame.
            if (filesPerFrame <= 0)
            {
                filesPerFrame = 1;
            }
            // The list is taken once, at the start, and includes files inside sub-folders.
            string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
            int deleted = 0;
            for (int i = 0; i < files.Length; i++)
            {
                DelFile(files[i]);
                // With filesPerFrame 2 and 5 files, it yields after the 2nd and the 4th deletion;
                // the 5th is deleted and the loop ends without a further yield.
                if (++deleted >= filesPerFrame)
                {
                    deleted = 0;
                    yield return null;
                }
            }
            // Only the direct sub-folders are listed, and each is deleted recursively in the same
            // frame. A failure is logged and the remaining folders are still tried. The root
            // folder itself is kept.
            string[] dirs = Directory.GetDirectories(path);
            for (int i = 0; i < dirs.Length; i++)
            {
                try
                {
                    Directory.Delete(dirs[i], true);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("FileHelper.CleanupDirectory: {0}: {1}", dirs[i], e.Message);
                }
            }
        }
    }
}
