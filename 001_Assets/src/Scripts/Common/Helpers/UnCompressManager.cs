/*
 * Checks a package against its CRC-32 and, for a zip package, extracts it into a folder, then
 * reports a CommonStateCode back to the task. SendTask runs everything on the calling thread and
 * turns any exception into UnCompressError, so a non-null task is told its result once through
 * OnFinishUnCompress. Run chooses the bytes, checks them and hands zip packages to Extract.
 */
using System;
using System.IO;
using System.IO.Compression;
using Helpers;
using ICSharpCode.SharpZipLib.Checksums;
using UnityEngine;

namespace CompressHelper
{
    public class UnCompressManager
    {
        public void SendTask(IUnCompressTask task)
        {
            // A null task is ignored and gets no callback.
            if (task == null)
            {
                return;
            }
            CommonStateCode code;
            try
            {
                code = Run(task);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("uncompress {0} failed: {1}", task.getZipFileName(), e.Message);
                code = CommonStateCode.UnCompressError;
            }
            task.OnFinishUnCompress(code);
        }

        static CommonStateCode Run(IUnCompressTask task)
        {
            byte[] package;
            // An in-memory stream takes priority over the file name; ToArray takes the stream's
            // whole contents whatever its Position is.
            MemoryStream memory = task.getMemoryStream();
            if (memory != null)
            {
                package = memory.ToArray();
            }
            else
            {
                string path = task.getZipFileName();
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return CommonStateCode.FileNotFound;
                }
                package = File.ReadAllBytes(path);
            }

            string crc = task.getFileCRC();
            if (!string.IsNullOrEmpty(crc))
            {
                long expected;
                // The same rule applies as in CDNManager: the CRC is a decimal long, and a string
                // that does not parse fails as CRCError.
                if (!long.TryParse(crc, out expected) || expected != CRC(package))
                {
                    return CommonStateCode.CRCError;
                }
            }

            // A package that is not a zip is only checked; nothing is written.
            if (!task.IsZip())
            {
                return CommonStateCode.Success;
            }
            return Extract(package, task.getDestFoldName());
        }

        public static long CRC(byte[] data)
        {
            Crc32 crc = new Crc32();
            crc.Update(data);
            return crc.Value;
        }

        static CommonStateCode Extract(byte[] package, string destFolder)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(destFolder) ? "." : destFolder);
            // The trailing separator keeps a root such as "C:\data" from accepting "C:\data2\x".
            string prefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            using (ZipArchive archive = new ZipArchive(new MemoryStream(package), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
                    // An entry that resolves outside the folder, as "../x" does, stops extraction
                    // with UnCompressError; entries extracted before it stay on disk.
                    if (!target.StartsWith(prefix, StringComparison.Ordinal))
                    {
                        return CommonStateCode.UnCompressError;
                    }
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    // Only IOException maps to WriteError here; other failures, such as denied
                    // access or a corrupt entry, reach SendTask and become UnCompressError.
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        entry.ExtractToFile(target, true);
                    }
                    catch (IOException)
                    {
                        return CommonStateCode.WriteError;
                    }
                }
            }
            return CommonStateCode.Success;
        }
    }
}
