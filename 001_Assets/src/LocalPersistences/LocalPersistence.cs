/*
 * Keeps a keyed store of ints, floats, strings and serialized objects in memory, and persists it
 * as one binary file under Application.persistentDataPath. LoadData replaces the memory with the
 * file's contents. The setters change only the memory, and nothing reaches disk until SaveData
 * runs. Object entries keep both their bytes and a DataObject that is built on first use. SaveData
 * serializes any live object again, so changes made to that object in the meantime are saved as
 * well. The object classes are found by reflection as DataObject subclasses that expose a static
 * GetDataType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ConfigData;
using UnityEngine;

namespace LocalPersistences
{
    public class LocalPersistence
    {
        public const string FileName = "localpersistence.bytes";
        public const string keySystemSettingData = "SystemSettingData";
        /// <summary>
        /// LoadData rejects files with a higher version and reads lower or equal versions with the
        /// current layout.
        /// </summary>
        const int FileVersion = 1;
        /// <summary>
        /// The file starts with these four bytes, then an int32 version and an int32 entry count,
        /// and then each entry as a key string, a type byte and a payload that depends on that
        /// type.
        /// </summary>
        static readonly byte[] Magic = { (byte)'L', (byte)'P', (byte)'D', (byte)'B' };

        /// <summary>
        /// Only the fields that match type are meaningful. For object entries, bytes holds the last
        /// loaded or serialized form and dataObject holds the live object once it has been built.
        /// </summary>
        class Entry
        {
            public EDataType type;
            public int intValue;
            public float floatValue;
            public string stringValue;
            public string dataType;
            public byte[] bytes;
            public DataObject dataObject;
        }

        /// <summary>
        /// Built once, on the first CreateDataObject call, and shared by all instances; it maps
        /// each GetDataType() string to its class.
        /// </summary>
        static Dictionary<string, Type> s_DataObjectTypes;

        Dictionary<string, Entry> m_Data = new Dictionary<string, Entry>();
        string m_FilePath;

        public void Init()
        {
            m_FilePath = Path.Combine(Application.persistentDataPath, FileName);
            // Calling Init drops every value that has not been saved.
            m_Data.Clear();
        }

        // Reads the saved file; a missing file is an empty store, a damaged one is reported and dropped.
        public bool LoadData()
        {
            if (m_FilePath == null)
            {
                Init();
            }
            m_Data.Clear();
            if (!File.Exists(m_FilePath))
            {
                return false;
            }
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(m_FilePath)))
                {
                    byte[] magic = reader.ReadBytes(Magic.Length);
                    // ReadBytes returns fewer bytes at the end of the stream, so a file shorter
                    // than four bytes fails this check instead of throwing.
                    if (magic.Length != Magic.Length || magic[0] != Magic[0] || magic[1] != Magic[1] || magic[2] != Magic[2] || magic[3] != Magic[3])
                    {
                        throw new InvalidDataException("not a local persistence file");
                    }
                    int version = reader.ReadInt32();
                    if (version > FileVersion)
                    {
                        throw new InvalidDataException("file version " + version + " is newer than " + FileVersion);
                    }
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        string key = reader.ReadString();
                        Entry entry = new Entry();
                        // A type byte that matches none of the cases throws, and the catch then
                        // discards every entry, including the ones already read.
                        entry.type = (EDataType)reader.ReadByte();
                        switch (entry.type)
                        {
                            case EDataType.EInt:
                                entry.intValue = reader.ReadInt32();
                                break;
                            case EDataType.EFloat:
                                entry.floatValue = reader.ReadSingle();
                                break;
                            case EDataType.EString:
                                entry.stringValue = reader.ReadString();
                                break;
                            case EDataType.EObjectData:
                                entry.dataType = reader.ReadString();
                                // The object bytes are kept raw here and are parsed only when
                                // GetDBData first asks for them.
                                entry.bytes = reader.ReadBytes(reader.ReadInt32());
                                break;
                            default:
                                throw new InvalidDataException("unknown data type " + entry.type + " for " + key);
                        }
                        // If a key appears twice in the file, its later entry wins.
                        m_Data[key] = entry;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // This catch also covers end-of-stream errors from a truncated file and any IO
                // failure.
                Debug.LogWarningFormat("LocalPersistence: {0} is damaged ({1}), starting with empty data", m_FilePath, e.Message);
                m_Data.Clear();
                return false;
            }
        }

        // Writes the data to a temporary file first and then replaces the saved one.
        public bool SaveData()
        {
            if (m_FilePath == null)
            {
                // Unlike Init, this sets only the path, so values that have not been saved yet
                // survive.
                m_FilePath = Path.Combine(Application.persistentDataPath, FileName);
            }
            string tmp = m_FilePath + ".tmp";
            try
            {
                string dir = Path.GetDirectoryName(m_FilePath);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // File.Create overwrites any .tmp file left behind by an earlier attempt.
                using (BinaryWriter writer = new BinaryWriter(File.Create(tmp)))
                {
                    writer.Write(Magic);
                    writer.Write(FileVersion);
                    writer.Write(m_Data.Count);
                    foreach (var kv in m_Data)
                    {
                        Entry entry = kv.Value;
                        writer.Write(kv.Key);
                        writer.Write((byte)entry.type);
                        switch (entry.type)
                        {
                            case EDataType.EInt:
                                writer.Write(entry.intValue);
                                break;
                            case EDataType.EFloat:
                                writer.Write(entry.floatValue);
                                break;
                            case EDataType.EString:
                                writer.Write(entry.stringValue ?? string.Empty);
                                break;
                            case EDataType.EObjectData:
                                if (entry.dataObject != null)
                                {
                                    // The object is serialized again because it may have been
                                    // changed through the reference that GetDBData returned.
                                    entry.bytes = ToBytes(entry.dataObject);
                                }
                                writer.Write(entry.dataType ?? string.Empty);
                                // Null bytes are written as length 0, which reads back as an empty
                                // array.
                                byte[] bytes = entry.bytes ?? new byte[0];
                                writer.Write(bytes.Length);
                                writer.Write(bytes);
                                break;
                        }
                    }
                }
                if (File.Exists(m_FilePath))
                {
                    // File.Move fails when its destination exists, so the old file is removed
                    // first. By that point the new data is already complete in the .tmp file.
                    File.Delete(m_FilePath);
                }
                File.Move(tmp, m_FilePath);
                return true;
            }
            catch (Exception e)
            {
                // Any exception, including one thrown from a DataObject.Write, is logged and
                // reported as false, and the data in memory is kept.
                Debug.LogErrorFormat("LocalPersistence: unable to save {0}: {1}", m_FilePath, e.Message);
                return false;
            }
        }

        public int GetInt(string key, int defaultValue)
        {
            Entry entry;
            // A key stored with another type counts as missing: after SetString("a", "1"),
            // GetInt("a", 0) returns 0.
            if (m_Data.TryGetValue(key, out entry) && entry.type == EDataType.EInt)
            {
                return entry.intValue;
            }
            return defaultValue;
        }

        public void SetInt(string key, int value)
        {
            // The key is replaced by a new int entry, whatever type it held before.
            Entry entry = Set(key, EDataType.EInt);
            entry.intValue = value;
        }

        public string GetString(string key, string defaultValue)
        {
            Entry entry;
            if (m_Data.TryGetValue(key, out entry) && entry.type == EDataType.EString)
            {
                return entry.stringValue;
            }
            return defaultValue;
        }

        public void SetString(string key, string value)
        {
            Entry entry = Set(key, EDataType.EString);
            // Null is stored as an empty string, so a later GetString returns "" rather than the
            // default.
            entry.stringValue = value ?? string.Empty;
        }


        // The object saved under key, rebuilt from its bytes the first time it is asked for; null when
        // there is none or its kind is unknown.
        public DataObject GetDBData(string key)
        {
            Entry entry;
            if (!m_Data.TryGetValue(key, out entry) || entry.type != EDataType.EObjectData)
            {
                return null;
            }
            // The object is built only once, and after that every call returns the same instance,
            // so changes to it are shared and SaveData picks them up.
            if (entry.dataObject == null)
            {
                entry.dataObject = CreateDataObject(entry.dataType);
                if (entry.dataObject == null)
                {
                    Debug.LogWarningFormat("LocalPersistence: unknown data type {0} for {1}", entry.dataType, key);
                    return null;
                }
                try
                {
                    RawFile file = new RawFile();
                    file.ReadFromBytes(entry.bytes ?? new byte[0]);
                    entry.dataObject.Read(file);
                }
                catch (Exception e)
                {
                    Debug.LogWarningFormat("LocalPersistence: {0} ({1}) is damaged: {2}", key, entry.dataType, e.Message);
                    // Clearing the object lets the next call try again from the same bytes.
                    entry.dataObject = null;
                    return null;
                }
            }
            return entry.dataObject;
        }

        // Keeps data under key (written out again at each SaveData); an existing value is only replaced when replace is set.
        public void SetDBData(string key, DataObject data, bool replace)
        {
            if (data == null)
            {
                // A null value removes the key whatever replace says.
                m_Data.Remove(key);
                return;
            }
            // When replace is false, an existing key of any type is left untouched.
            if (!replace && m_Data.ContainsKey(key))
            {
                return;
            }
            Entry entry = Set(key, EDataType.EObjectData);
            entry.dataType = data.DBType;
            // The object is serialized right away, so an exception from its Write reaches the
            // caller here. The reference is also kept, so later changes are written at SaveData.
            entry.bytes = ToBytes(data);
            entry.dataObject = data;
        }

        static byte[] ToBytes(DataObject data)
        {
            RawFile file = new RawFile();
            file.StartWrite(256);
            data.Write(file);
            return file.GetBytes();
        }


        static DataObject CreateDataObject(string dataType)
        {
            if (s_DataObjectTypes == null)
            {
                s_DataObjectTypes = new Dictionary<string, Type>();
                // Only the assembly that declares DataObject is scanned. A class counts only if it
                // is concrete and has a public static parameterless GetDataType that returns
                // string. When two classes return the same string, the one found later in GetTypes
                // order wins.
                foreach (Type type in typeof(DataObject).Assembly.GetTypes())
                {
                    if (type.IsAbstract || !typeof(DataObject).IsAssignableFrom(type))
                    {
                        continue;
                    }
                    MethodInfo getDataType = type.GetMethod("GetDataType", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                    if (getDataType != null && getDataType.ReturnType == typeof(string))
                    {
                        s_DataObjectTypes[(string)getDataType.Invoke(null, null)] = type;
                    }
                }
            }
            Type found;
            if (dataType == null || !s_DataObjectTypes.TryGetValue(dataType, out found))
            {
                return null;
            }
            // Activator.CreateInstance needs a public parameterless constructor on the class it
            // finds.
            return Activator.CreateInstance(found) as DataObject;
        }

        Entry Set(string key, EDataType type)
        {
            // A new entry is always created, so no field left over from the key's previous type
            // survives.
            Entry entry = new Entry();
            entry.type = type;
            m_Data[key] = entry;
            return entry;
        }
    }
}
