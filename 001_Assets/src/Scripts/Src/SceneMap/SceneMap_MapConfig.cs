/*
 * Defines the scene map's binary configuration records and how each is written to and read back
 * from a ConfigData.RawFile. Each type writes its fields through RawFileWritter and reads them
 * through RawFileReader in the same fixed order, so a Read consumes exactly what the matching
 * Write produced. GlobalSettingConfig puts a count-prefixed list of LightMapImageConfig records
 * before its fog values. MapConfig puts a version number in front of its fields and reserved slots
 * after them, then expects the file to end.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace SceneMap
{
    public class LightMapImageConfig
    {
        public int index;
        public string prefabName;

        //tmp
        public string assetBundleName;

        /// <summary>
        /// Field order here is the on-disk layout; Read below must consume index, prefabName and
        /// assetBundleName in this same order.
        /// </summary>
        public void Write(ConfigData.RawFile file)
        {
            ConfigData.RawFileWritter.Write(file, this.index);
            ConfigData.RawFileWritter.Write(file, this.prefabName);
            ConfigData.RawFileWritter.Write(file, this.assetBundleName);
        }

        public void Read(ConfigData.RawFile file)
        {
            this.index = ConfigData.RawFileReader.intRead(file);
            this.prefabName = ConfigData.RawFileReader.stringRead(file);
            this.assetBundleName = ConfigData.RawFileReader.stringRead(file);
        }
    }

    public class GlobalSettingConfig
    {
        /// <summary>
        /// Stays null until Init is called or Read finds a nonzero count; Write treats null the
        /// same as an empty list.
        /// </summary>
        public List<LightMapImageConfig> lightMaps = null;

        //雾效配置
        public int      fog_mode;
        public float    fog_start_distance;
        public float    fog_end_distanec;

        public void Init()
        {
            this.lightMaps = new List<LightMapImageConfig>();
        }

        public void Write(ConfigData.RawFile file)
        {
            if (this.lightMaps == null)
            {
                ConfigData.RawFileWritter.Write(file, 0);
            }
            else
            {
                // Count prefix, then each record in list order; e.g. two entries give an int 2
                // followed by two index/prefabName/assetBundleName triples.
                ConfigData.RawFileWritter.Write(file, this.lightMaps.Count);
                for (int i = 0; i < this.lightMaps.Count; ++i)
                    this.lightMaps[i].Write(file);
            }
            ConfigData.RawFileWritter.Write(file, this.fog_mode);
            ConfigData.RawFileWritter.Write(file, this.fog_start_distance);
            ConfigData.RawFileWritter.Write(file, this.fog_end_distanec);
        }

        public void Read(ConfigData.RawFile file)
        {
            // A count of zero or less creates no list, so lightMaps keeps whatever it held before
            // Read, which is null on a fresh instance unless Init ran.
            int sz = ConfigData.RawFileReader.intRead(file);
            if (sz > 0)
            {
                this.lightMaps = new List<LightMapImageConfig>();
                for (int i = 0; i < sz; ++i)
                {
                    var cfg = new LightMapImageConfig();
                    cfg.Read(file);
                    this.lightMaps.Add(cfg);
                }
            }

            // Fog values follow the list in the stream, so they are read only after all sz records
            // have been consumed.
            this.fog_mode               = ConfigData.RawFileReader.intRead(file);
            this.fog_start_distance     = ConfigData.RawFileReader.floatRead(file);
            this.fog_end_distanec       = ConfigData.RawFileReader.floatRead(file);
        }
    }

    public class LightMapConfig
    {
        public int              lightmapIndex;
        /// <summary>
        /// Written and read as one Vector4 right after the index, giving a fixed-size record inside
        /// SceneObjConfig's lightMapping entries.
        /// </summary>
        public Vector4          lightmapScaleOffset;

        public void Write(ConfigData.RawFile file)
        {
            ConfigData.RawFileWritter.Write(file, this.lightmapIndex);
            ConfigData.RawFileWritter.Write(file, this.lightmapScaleOffset);
        }

        public void Read(ConfigData.RawFile file)
        {
            this.lightmapIndex          = ConfigData.RawFileReader.intRead(file);
            this.lightmapScaleOffset    = ConfigData.RawFileReader.ReadVector4(file);
        }
    }

    public class MapConfig
    {
        /// <summary>
        /// Written first in every file and compared on Read; a file carrying a different value is
        /// rejected.
        /// </summary>
        public static int FileVersion = 0;

        public string id;
        public string name;

        // tmp
        public string assetBundleName;

        // navigation
        public string navConfig;
        public string navConfigAssetBundleName;

        public void        Init()
        {
        }

        public void Write(ConfigData.RawFile file)
        {
            ConfigData.RawFileWritter.Write(file, FileVersion);

            ConfigData.RawFileWritter.Write(file, this.id);
            ConfigData.RawFileWritter.Write(file, this.name);

            ConfigData.RawFileWritter.Write(file, this.assetBundleName);

            ConfigData.RawFileWritter.Write(file, this.navConfig);
            ConfigData.RawFileWritter.Write(file, this.navConfigAssetBundleName);

            // resevred
            {
                // Reserved slots, four ints then two empty strings, keep space in the layout; Read
                // skips exactly these six values.
                ConfigData.RawFileWritter.Write(file, (int)0 );
                ConfigData.RawFileWritter.Write(file, (int)0 );
                ConfigData.RawFileWritter.Write(file, (int)0 );
                ConfigData.RawFileWritter.Write(file, (int)0 );

                ConfigData.RawFileWritter.Write(file, string.Empty );
                ConfigData.RawFileWritter.Write(file, string.Empty);
            }
                               
        }

        public void Read(ConfigData.RawFile file)
        {
            // debug
            int fileVersion = ConfigData.RawFileReader.intRead(file);
            // On mismatch the method logs and returns at once, leaving every field as it was and
            // the rest of the file unread.
            if (FileVersion != fileVersion)
            {
                UnityEngine.Debug.LogErrorFormat("File version not match {0} {1} {2}", fileVersion, FileVersion, file.FileName);
                return;
            }

            this.id                         = ConfigData.RawFileReader.stringRead(file);
            this.name                       = ConfigData.RawFileReader.stringRead(file);

            this.assetBundleName            = ConfigData.RawFileReader.stringRead(file);

            this.navConfig                  = ConfigData.RawFileReader.stringRead(file);
            this.navConfigAssetBundleName   = ConfigData.RawFileReader.stringRead(file);

            // resevered
            {
                // Reserved values are read and discarded only to advance the file position to the
                // end.
                ConfigData.RawFileReader.intRead(file);
                ConfigData.RawFileReader.intRead(file);
                ConfigData.RawFileReader.intRead(file);
                ConfigData.RawFileReader.intRead(file);

                ConfigData.RawFileReader.stringRead(file);
                ConfigData.RawFileReader.stringRead(file);
            }
            // MapConfig is expected to fill the whole file; trailing bytes are only logged, and
            // the fields already read are kept.
            if( !file.EndOfFile() )
            {
                UnityEngine.Debug.LogErrorFormat("RawFile error {0}", file.FileName );
            }
        }
    }
}
