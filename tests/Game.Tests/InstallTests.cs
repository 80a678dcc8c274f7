/*
 * Checks ResourceHelper's unpacking of zip packages built in memory by Zip. It covers a byte array
 * unpacked into a folder, a file on disk refused when the CRC passed is not its own, and a CRC
 * request on a file that does not exist. Results come back only through a callback code, where 0
 * means success.
 */
using System.IO;
using System.IO.Compression;
using Helpers;
using Xunit;

namespace Game.Tests
{
    // The install job's unzip (FirstInstallScript hands packaged zips to ResourceHelper.Unzip).
    public class InstallTests : EngineTest
    {
        static byte[] Zip(string entry, string text)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The archive is opened with leaveOpen set and disposed before ToArray: disposing
                // writes the zip's closing records, and the memory stream must still be readable
                // afterwards.
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                {
                    writer.Write(text);
                }
                return stream.ToArray();
            }
        }

        [Fact]
        public void UnzipFromMemoryInstallsTheEntriesUnderTheFolder()
        {
            string dest = Path.Combine(PersistentPath, "install");
            // Starting at -1 makes a callback that never runs fail the check for 0.
            int code = -1;
            ResourceHelper.Unzip("lua.zip", Zip("lua/main.lua", "print(1)"), dest, null, c => code = c);

            Assert.Equal(0, code);
            Assert.Equal("print(1)", File.ReadAllText(Path.Combine(dest, "lua", "main.lua")));
        }

        [Fact]
        public void APackageWithAnotherCrcIsRefused()
        {
            string zip = Path.Combine(PersistentPath, "pack.zip");
            File.WriteAllBytes(zip, Zip("a.txt", "a"));
            // Starting at 0 makes a callback that never runs fail the NotEqual check.
            int code = 0;
            ResourceHelper.Unzip(zip, PersistentPath, "12345", c => code = c);

            Assert.NotEqual(0, code);
            Assert.False(File.Exists(Path.Combine(PersistentPath, "a.txt")));
        }

        [Fact]
        public void AMissingPackageReportsAnError()
        {
            int code = 0;
            ResourceHelper.FileCRC(Path.Combine(PersistentPath, "none.zip"), PersistentPath, null, c => code = c);

            Assert.NotEqual(0, code);
        }
    }
}
