/*
 * Reads and writes a binary table of per-bundle settings, then sorts them into static and preload
 * sets at startup. The file holds a 32-bit record count, and then each record in this field order:
 * abname, assetName, bootLoad, isStatic, bootRoot, type as a 32-bit int and isImportent. Write and
 * Read must keep that order in step. StartupApplication reads the table from the writable path and
 * marks static bundles in the shared set that IsAssetbundleStatic answers from. It also splits
 * boot-load entries into the important and general preload lists.
 */
using System.Collections.Generic;
using System;

using UnityCommon;
using UnityEngine;
using ConfigData;
using System.IO;

namespace AssetBundleBuilder
{
    public class AssetbundleProp
    {
        public enum eType
        {
            Object = 0,
            GameObject,
            ObjectArray,
        }

        public string abname = string.Empty;
        public string assetName = string.Empty;
        public bool bootLoad = false;
        public bool isStatic = false;
        public string bootRoot = string.Empty;

        public eType type = eType.Object;

        // Sort Order in Hierarchy
        public int siblingIndex = 0;
        
        /// <summary>
        /// importent assetbundle
        /// </summary>
        public bool isImportent = false;
    }

    public class AssetbundleProperty : Singleton<AssetbundleProperty>, IGameStateListener
    {
        protected Dictionary<string, AssetbundleProp> mAssetbundlePropGroup;
        // All list for write
        public List<AssetbundleProp> AssetBundlePreloadList;
        // importent 
        public List<AssetbundleProp> ImportentAssetBundlePreloadList = new List<AssetbundleProp>();
        public List<AssetbundleProp> GeneralAssetBundlePreloadList = new List<AssetbundleProp>();
        public const string cDataPath = "config/setting/assetbundle_property.bytes";

        /// <summary>
        /// Both outputs are assigned empty first, so they are usable even when no data is found and
        /// false is returned. With runtime true the list keeps only bootLoad entries; otherwise it
        /// keeps every record. Dictionary.Add throws on a repeated abname.
        /// </summary>
        public static bool Read(string filepath, string filename, bool runtime, out Dictionary<string, AssetbundleProp> dict, out List<AssetbundleProp> list)
        {
            dict = new Dictionary<string, AssetbundleProp>();
            list = new List<AssetbundleProp>();

            byte[] bytes = DataLoader.ReadData(filepath, filename);
            if (bytes == null)
            {
                return false;
            }

            MemoryStream stream = new MemoryStream(bytes);
            BinaryReader reader = new BinaryReader(stream);

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var propEntry = new AssetbundleProp();
                // BinaryReader strings are length-prefixed, matching BinaryWriter.Write(string) in
                // Write.
                propEntry.abname = reader.ReadString();
                propEntry.assetName = reader.ReadString();
                propEntry.bootLoad = reader.ReadBoolean();
                propEntry.isStatic = reader.ReadBoolean();
                propEntry.bootRoot = reader.ReadString();
                propEntry.type = (AssetbundleProp.eType)reader.ReadInt32();
                propEntry.isImportent = reader.ReadBoolean();
                
                dict.Add(propEntry.abname, propEntry);

                if (!runtime)
                {
                    list.Add(propEntry);
                }
                else if (propEntry.bootLoad)
                {
                    list.Add(propEntry);
                }
            }

            reader.Close();
            stream.Close();

            return true;
        }

        /// <summary>
        /// 所有静态 Assetbundle
        /// </summary>
        protected static HashSet<string> s_StaticAssetbundle = new HashSet<string>();

        public static bool IsAssetbundleStatic(string abname)
        {
            return s_StaticAssetbundle.Contains(abname);
        }

        /// <summary>
        /// Mark Assetbundle as Static, never unloaded.
        /// </summary>
        public static void MarkAssetBundleStatic(string abname)
        {
            // HashSet.Add ignores a name that is already marked.
            s_StaticAssetbundle.Add(abname);
        }
        
        /// <summary>
        /// FileMode.Create replaces any existing file. siblingIndex is not part of the record, so
        /// it is not saved.
        /// </summary>
        public static void Write(List<AssetbundleProp> data, string path)
        {
            FileStream stream = new FileStream(path, FileMode.Create);
            BinaryWriter writer = new BinaryWriter(stream);

            writer.Write(data.Count);

            foreach(var p in data)
            {
                AssetbundleProp entry = p;
                writer.Write(entry.abname);
                writer.Write(entry.assetName);
                writer.Write(entry.bootLoad);
                writer.Write(entry.isStatic);
                writer.Write(entry.bootRoot);
                writer.Write((int)entry.type);
                writer.Write(entry.isImportent);
            }

            writer.Close();
            stream.Close();
        }

        #region IGameStateListener implementation
        public void StartupApplication()
        {
            // The bool result is not checked. With no data, both collections come back empty and
            // nothing is marked or queued. Because runtime is true, AssetBundlePreloadList holds
            // only bootLoad entries.
            Read(Common.GamePath.WritablePath, cDataPath, true, out mAssetbundlePropGroup, out AssetBundlePreloadList);
            foreach(var entry in mAssetbundlePropGroup)
            {
                var prop = entry.Value;
                // The static set is shared by all instances and is not cleared here, so marks from
                // earlier reads stay.
                if(prop.isStatic)
                {
                    s_StaticAssetbundle.Add(prop.abname);
                }
                if(prop.bootLoad)
                {
                    // Entries are appended, not reset, so each call adds to whatever the two lists
                    // already hold.
                    if(prop.isImportent)
                    {
                        ImportentAssetBundlePreloadList.Add(prop);
                    }
                    else
                    {
                        GeneralAssetBundlePreloadList.Add(prop);
                    }
                }
            }
        }

        public void EnterGameState()
        {
        }
        public void LeaveGameState()
        {
        }
        public void QuitApplication()
        {
        }
        #endregion
    }
}
