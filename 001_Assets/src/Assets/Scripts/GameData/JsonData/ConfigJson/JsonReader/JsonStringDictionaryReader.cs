/*
 * Lazily loads a JSON object whose values deserialize to T1 entries keyed by string, and keeps it
 * in memory. The first ReadAll or Get reads FileUrl, parses it and calls OnLoaded on every entry.
 * Later calls reuse the cached dictionary until Cleanup clears it. WriteAll saves the current
 * dictionary, indented, under JsonData.sDataPath.
 */
using System;
using AdvancedInspector;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;
using Common;

namespace ConfigJson
{
	/// <summary>
	/// 读取Json文件	key=String  value=T
	/// </summary>
	public class JsonStringDictionaryReader<T1> : IJsonColllection where T1 : JsonData
	{
		[Inspect]
        protected Dictionary<string, T1> _mJsonData;

		public string FileUrl;

		public JsonStringDictionaryReader(string url)
		{
			FileUrl = url;
		}

		public void Cleanup()
		{
			_mJsonData = null;
		}

        public Dictionary<string, T1> Data
        {
            get { return _mJsonData; }
            // Assigning here bypasses loading, so OnLoaded is not called on the supplied entries.
            set { _mJsonData = value; }
        }

        protected Dictionary<string, T1> Read(string localUrl)
		{
            string content = JsonData.ReadFileText(localUrl);
            if (string.IsNullOrEmpty(content))
            {
                Debug.LogError(string.Format("unable to load JsonData {0}", localUrl));
                return null;
            }

            return this.Parse(content);
		}

        protected Dictionary<string, T1> Parse(string content)
		{
			try
			{
				return JsonConvert.DeserializeObject<Dictionary<string, T1>>(content);
			}
			catch (Exception e)
			{
                Debug.LogException(e);
				return null;
			}
		}

		public void ReadAll()
		{
			if (_mJsonData == null)
			{
				// A failed read or parse leaves the cache null, so the next ReadAll or Get tries
				// the file again.
				_mJsonData = this.Read(FileUrl);
                if (_mJsonData != null)
                {
                    foreach (KeyValuePair<string, T1> de in _mJsonData)
                    {
                        de.Value.OnLoaded();
                    }
                }
			}
		}

        public void WriteAll()
        {
            string content = JsonConvert.SerializeObject(_mJsonData, Formatting.Indented);
            // The target path is JsonData.sDataPath followed by FileUrl, and a null dictionary is
            // written as the JSON literal null.
            FileHelper.WriteAllText(JsonData.sDataPath + FileUrl, content);            
        }

        public T1 Get(string key)
		{
            T1 jd = null;
			if (_mJsonData == null)
			{
				_mJsonData = this.Read(FileUrl);
                if (_mJsonData == null)
                {
                    return null;
                }

                foreach (KeyValuePair<string, T1> de in _mJsonData)
                {
                    de.Value.OnLoaded();
                }
			}

			if (_mJsonData.TryGetValue(key, out jd))
			{
				return jd;
			}
			return null;
		}
	}
}//!namespace
