/*
 * Checks that LocalPersistence writes ints, strings and a settings object to its file and that a
 * new instance reads them back, and that a file holding something else loads as empty. Both tests
 * start with the shared instance and the app config cleared and GamePath set up again, so nothing
 * from an earlier test is read.
 */
using System;
using System.IO;
using Common;
using LocalPersistences;
using UnityCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The saved data that the program's start decides with (LocalPersistence, AppDataModel).
    public class PersistenceTests : EngineTest
    {
        public PersistenceTests()
        {
            // Clears the shared instance so that no value held in memory by an earlier test can
            // answer the reads here.
            Singleton<LocalPersistence>._mInstance = null;
            AppDataModel.SetAppConfig(null);
            GamePath.Init();
        }

        public override void Dispose()
        {
            Singleton<LocalPersistence>._mInstance = null;
            base.Dispose();
        }

        /// <summary>
        /// A new instance that loads the file, as a restart would; whether the load succeeded is
        /// not checked here.
        /// </summary>
        static LocalPersistence Reopen()
        {
            LocalPersistence data = new LocalPersistence();
            data.Init();
            data.LoadData();
            return data;
        }

        [Fact]
        public void LocalPersistenceSavesAndLoadsBack()
        {
            LocalPersistence data = new LocalPersistence();
            data.Init();
            // With nothing saved yet, the load reports false.
            Assert.False(data.LoadData());
            data.SetInt("OpenAppCount", 3);
            data.SetString("account", "player one");
            SystemSettingData settings = new SystemSettingData();
            settings.openMusic = false;
            settings.graphicsQuality = 2;
            settings.noDisturbingEndTime = 300;
            data.SetDBData(LocalPersistence.keySystemSettingData, settings, true);
            Assert.True(data.SaveData());

            LocalPersistence loaded = Reopen();
            Assert.Equal(3, loaded.GetInt("OpenAppCount", 0));
            Assert.Equal("player one", loaded.GetString("account", null));
            SystemSettingData back = loaded.GetDBData(LocalPersistence.keySystemSettingData) as SystemSettingData;
            Assert.NotNull(back);
            Assert.False(back.openMusic);
            // openSound was never set, and it still reads back true.
            Assert.True(back.openSound);
            Assert.Equal(2, back.graphicsQuality);
            Assert.Equal(300, back.noDisturbingEndTime);
        }

        [Fact]
        public void DamagedSaveStartsEmpty()
        {
            // Puts text that is not saved data where LoadData reads, so the load must fail.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, LocalPersistence.FileName), "not saved data");
            LocalPersistence data = new LocalPersistence();
            data.Init();
            Assert.False(data.LoadData());
            // After the failed load, reads get their defaults and the settings entry is null.
            Assert.Equal(0, data.GetInt("OpenAppCount", 0));
            Assert.Null(data.GetDBData(LocalPersistence.keySystemSettingData));
        }
    }
}
