/*
 * Checks the config tables as the game loads them: fields of rows in packaged tables, a binary
 * round trip of two config objects, a table written into the per-test persistent folder replacing
 * the packaged one, a missing file, and files whose checksum or column count does not match. The
 * constructor points the loader at the repository's Assets folder and at the persistent folder,
 * loads the startup bundles, and only then starts collecting logged errors into a list that the
 * tests search. WriteQualityTable writes a one-row quality table in the loader's binary layout, so
 * a test can put it in front of the packaged data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ConfigData;
using GameState;
using SceneMap;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The config tables: the packaged ones under Assets/StreamingAssets, others written into the writable folder.
    public class ConfigTests : EngineTest
    {
        /// <summary>
        /// Text of every error logged after the constructor subscribes; tests check it with
        /// Assert.Contains.
        /// </summary>
        readonly List<string> errors = new List<string>();

        public ConfigTests()
        {
            // Walks up from the test binary folder to the first folder holding Game.sln. Outside
            // that tree the walk reaches the root, GetDirectoryName gives null and Path.Combine
            // throws, so the test fails while being constructed.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(dir, "Assets"));
            Common.GamePath.Init();
            // The base constructor has already run, so PersistentPath is this test's fresh folder.
            // WritableFolderComesBeforeThePackagedData shows that a table under this root replaces
            // the packaged one.
            RawDataConfig.s_RootPath = PersistentPath + "/";
            // The flag is static. xUnit builds a new instance for each test, so this turns the
            // check back on after FileMadeForOtherColumnsIsNotReadWhileTheCrcIsChecked switches it
            // off.
            RawFile.s_IsCheckKeyCRC = true;
            DataLoader.LoadStartupBundles();
            // Subscribed after LoadStartupBundles, so errors logged while the startup bundles load
            // are not in the list.
            Application.logMessageReceived += OnLog;
        }

        public override void Dispose()
        {
            // The event is static. Without unsubscribing, later tests' errors would also be added
            // to this instance's list.
            Application.logMessageReceived -= OnLog;
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            base.Dispose();
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error)
            {
                errors.Add(condition);
            }
        }

        // A quality table with one row, as the exporter writes it, into the writable folder.
        void WriteQualityTable(string crc, int columns)
        {
            // Field order: checksum, column count, row count 1, then the only row: key 9 and three
            // strings. Tests read these back as imageName "quality_red" and nameColor "ff0000".
            RawFile file = new RawFile();
            file.StartWrite(256);
            RawFileWritter.Write(file, crc);
            RawFileWritter.Write(file, columns);
            RawFileWritter.Write(file, 1);
            RawFileWritter.Write(file, 9);
            RawFileWritter.Write(file, "ui/updated.ab");
            RawFileWritter.Write(file, "quality_red");
            RawFileWritter.Write(file, "ff0000");
            // The same relative path the loader opens under s_RootPath.
            file.EndWrite(Path.Combine(PersistentPath, "config/rawdata/qualityconfig.bytes"));
        }
        [Fact]
        public void RowFieldsComeBackAsWritten()
        {
            effectconfig row = effectconfig.CreateRawDataIntDictionary().Get(1001);
            Assert.Equal("受击火花", row.desc);
            Assert.False(row.disableRotation);
            Assert.True(row.playWhenDownloaded);
            Assert.Equal(1500, row.lifetime);
            Assert.Equal(new List<float> { -0.5f, 0f, -0.5f, 0.5f, 1f, 0.5f }, row.Bounds);
            Assert.Equal(string.Empty, row.jsonData);

            var mount = mountappearanceconf.CreateRawDataIntDictionary().Get(1002);
            Assert.Equal(new List<int> { 3, 203 }, mount.roleAnimationID[2]);

            var settings = new GlobalSettingConfig { fog_mode = 3, fog_start_distance = 12.5f, fog_end_distanec = 80f };
            var lightMap = new LightMapConfig { lightmapIndex = 2, lightmapScaleOffset = new Vector4(0.5f, 0.25f, 0f, 0.75f) };
            // One RawFile is first written and then read, so the test covers both directions of
            // the same layout.
            RawFile file = new RawFile();
            file.StartWrite(64);
            settings.Write(file);
            lightMap.Write(file);
            // Makes the written bytes the read input, so reading starts at the first field of
            // settings.
            file.ReadFromBytes(file.GetBytes());
            var readSettings = new GlobalSettingConfig();
            var readLightMap = new LightMapConfig();
            readSettings.Read(file);
            readLightMap.Read(file);

            // End of file here means the two Reads consumed exactly what the two Writes produced,
            // in the same order.
            Assert.True(file.EndOfFile());
            Assert.Equal(3, readSettings.fog_mode);
            Assert.Equal(12.5f, readSettings.fog_start_distance);
            Assert.Equal(lightMap.lightmapScaleOffset, readLightMap.lightmapScaleOffset);
        }

        [Fact]
        public void WritableFolderComesBeforeThePackagedData()
        {
            // Before anything is written, key 3 comes from the packaged table.
            Assert.Equal("quality_blue", qualityconfig.CreateRawDataIntDictionary().Get(3).imageName);

            WriteQualityTable(qualityconfig.CRC, qualityconfig.MAXKEY);
            var table = qualityconfig.CreateRawDataIntDictionary();

            // A count of 1 and key 9 show that the written file replaces the packaged table rather
            // than being merged with it.
            Assert.Equal(1, table.Count);
            Assert.Equal("ff0000", table.Get(9).nameColor);
        }

        [Fact]
        public void MissingFileIsReportedAndLeavesTheTableEmpty()
        {
            var table = new RawDataIntDictionary<qualityconfig>("config/rawdata/no_such_table", qualityconfig.MAXKEY, qualityconfig.SPLITTER, qualityconfig.CRC);

            Assert.Null(table.Get(1, false));
            Assert.Equal(0, table.Count);
            Assert.Contains(errors, e => e.Contains("no_such_table"));
            // The dictionary is registered under its path even though nothing was loaded.
            Assert.Same(table, RawDataConfig.s_RawDataDictAll["config/rawdata/no_such_table"]);
        }

        [Fact]
        public void FileMadeForOtherColumnsIsNotReadWhileTheCrcIsChecked()
        {
            // The right column count with a checksum that differs from qualityconfig.CRC.
            WriteQualityTable("0123456789abcdef0123456789abcdef", qualityconfig.MAXKEY);
            var table = qualityconfig.CreateRawDataIntDictionary();

            Assert.False(table.ReadAll());
            Assert.Equal(0, table.Count);
            Assert.Contains(errors, e => e.Contains("CRC"));

            RawFile.s_IsCheckKeyCRC = false;
            Assert.True(table.ReadAll());
            Assert.Equal("quality_red", table.Get(9).imageName);

            // Correct checksum but only 5 columns. The read fails even with the checksum check
            // off, and a count of 0 shows that the row loaded just before is dropped.
            WriteQualityTable(qualityconfig.CRC, 5);
            Assert.False(table.ReadAll());
            Assert.Equal(0, table.Count);
        }

        [Fact]
        public void LanguageGetReturnsTheTextForAKey()
        {
            Language.Init();

            Assert.Equal("确定", Language.Get("btn_ok"));
            // An unknown key returns the key itself.
            Assert.Equal("no_such_key", Language.Get("no_such_key"));
        }
    }
}
