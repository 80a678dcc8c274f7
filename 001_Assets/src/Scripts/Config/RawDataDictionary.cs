/*
 * Holds a config table in memory as rows keyed by id, read from one or more .bytes parts the first
 * time rows are asked for. Each part starts with a column CRC, a column count and a row count,
 * followed by its rows. ReadPart checks that header against the values given at construction and
 * builds each row with Read and then DoneRead. Construction registers the table in
 * RawDataConfig.s_RawDataDictAll so that ReadAll can be called again later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ConfigData
{
    public class RawDataDictionary<K, V> : IRawDataCollection where V : RawData<K>, new()
    {
        readonly string _fileUrl;
        readonly int _maxKey;
        readonly int _splitter;
        readonly string _crc;
        Dictionary<K, V> _data;

        public RawDataDictionary(string fileUrl, int maxKey, int splitter, string crc)
        {
            _fileUrl = fileUrl;
            _maxKey = maxKey;
            _splitter = splitter;
            _crc = crc ?? string.Empty;
            // A later table with the same url replaces this one in the registry.
            RawDataConfig.s_RawDataDictAll[fileUrl] = this;
        }

        public int Count
        {
            get { return GetData().Count; }
        }

        // The rows by key (read on first use); callers may add and remove rows.
        public Dictionary<K, V> Data
        {
            get { return GetData(); }
        }

        // Drops every row (until ReadAll reads the table again).
        public void Clear()
        {
            // Leaves an empty but non-null table, so GetData does not read the file again after
            // this.
            _data = new Dictionary<K, V>();
        }

        public Dictionary<K, V> GetData()
        {
            // Only a null table triggers a read; a failed read still leaves a table, possibly
            // partly filled, and it is not retried.
            if (_data == null)
            {
                ReadAll();
            }
            return _data;
        }

        public V Get(K key, bool warning = true)
        {
            V value;
            // For int keys the null test always passes; a missing key gives null, with a warning
            // unless warning is false.
            if (key != null && GetData().TryGetValue(key, out value))
            {
                return value;
            }
            if (warning)
            {
                Debug.LogWarningFormat("{0}: no row {1}", _fileUrl, key);
            }
            return null;
        }

        // Reads (again) every part of the table; false when a part is missing or does not match.
        public bool ReadAll()
        {
            _data = new Dictionary<K, V>();
            // A SPLITTER of 1 or less reads "url.bytes"; a SPLITTER of 3 reads url_0.bytes,
            // url_1.bytes and url_2.bytes.
            int parts = Math.Max(_splitter, 1);
            bool ok = true;
            for (int i = 0; i < parts; ++i)
            {
                string name = parts == 1 ? _fileUrl : string.Format("{0}_{1}", _fileUrl, i);
                // The &= keeps the remaining parts being read after a failure, so rows from good
                // parts are kept even though the result is false.
                ok &= ReadPart(name + RawDataConfig.s_FileExtension);
            }
            return ok;
        }

        bool ReadPart(string fileName)
        {
            RawFile file = RawFile.CreateFromFileSystem(fileName, true);
            if (file == null)
            {
                return false;
            }
            try
            {
                string crc = file.ReadString();
                // The column CRC is compared only when the global switch is on and the table has a
                // CRC of its own.
                if (RawFile.s_IsCheckKeyCRC && _crc.Length > 0 && crc != _crc)
                {
                    Debug.LogErrorFormat("{0}: CRC {1} does not match the table's {2}, the file was made for other columns", fileName, crc, _crc);
                    return false;
                }
                int columns = file.ReadInt();
                if (columns != _maxKey)
                {
                    Debug.LogErrorFormat("{0}: {1} columns, the table has {2}", fileName, columns, _maxKey);
                    return false;
                }
                int rows = file.ReadInt();
                for (int i = 0; i < rows; ++i)
                {
                    V row = new V();
                    // Rows read before a failure stay in the table.
                    if (!row.Read(file))
                    {
                        Debug.LogErrorFormat("{0}: row {1} could not be read", fileName, i);
                        return false;
                    }
                    row.DoneRead();
                    // A repeated key keeps the later row.
                    if (_data.ContainsKey(row.id))
                    {
                        Debug.LogWarningFormat("{0}: row {1} repeats the key {2}", fileName, i, row.id);
                    }
                    _data[row.id] = row;
                }
                // Bytes left over after the last row mean the layout differs from the class, so
                // the part counts as failed.
                if (!file.EndOfFile())
                {
                    Debug.LogErrorFormat("RawFile error {0}", fileName);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("{0}: {1}", fileName, e.Message);
                return false;
            }
        }
    }

    public class RawDataIntDictionary<T> : RawDataDictionary<int, T> where T : RawData<int>, new()
    {
        public RawDataIntDictionary(string fileUrl, int maxKey, int splitter, string crc)
            : base(fileUrl, maxKey, splitter, crc)
        {
        }
    }
}
