/*
 * Loads JSON objects keyed by int into JsonData items and caches them. The data is read either
 * from one whole file or, when the split count is above one, from chunk files chosen by the key.
 * Read fetches the text through JsonData.ReadFileText and Parse deserializes it with Json.NET, and
 * both log and return null on failure. Get serves either layout, ReadAll serves only the
 * single-file one, and Cleanup clears the cache.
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
	/// 读取Json文件	key=Int  value=T
	/// </summary>
	public class JsonIntDictionaryReader<T1> : IJsonColllection where T1 : JsonData
	{
		[Inspect]
		protected Dictionary<int, T1> _mJsonData;

		public string FileUrl;

        int _mSplitCount = 0;

        public JsonIntDictionaryReader(string url, int mSplitCount)
		{            
            if (mSplitCount > 1)
            {
                // Get fills the {0} placeholder with the chunk index.
                FileUrl = url + "_{0}.json";

            }
            else
            {
                FileUrl = url;
            }
            _mSplitCount = mSplitCount;
            

        }

		public void Cleanup()
		{
			_mJsonData = null;
		}

		public Dictionary<int, T1> GetData()
		{
			return _mJsonData;
		}

		protected Dictionary<int, T1> Read(string localUrl)
		{
            string content = JsonData.ReadFileText(localUrl);
			if (string.IsNullOrEmpty(content))
			{
                Debug.LogError(string.Format("unable to load JsonData {0}", localUrl));
				return null;
			}

			return this.Parse(content);
		}

		protected Dictionary<int, T1> Parse(string content)
		{
			try
			{
				return JsonConvert.DeserializeObject<Dictionary<int, T1>>(content);
			}
			catch (Exception e)
			{
                Debug.LogException(e);
				return null;
			}
		}

		public void ReadAll()
		{
            if (_mSplitCount <= 1)
            {
                if (_mJsonData == null)
                {
                    _mJsonData = this.Read(FileUrl);
                }
            }else
            {
                // Split data is loaded only one chunk at a time, through Get.
                Debug.LogError("dont support _mSplitCount > 1");
            }
           
		}

        public T1 Get(int key)
        {
            T1 jd = null;

            if (_mSplitCount > 1)
            {
                if (_mJsonData != null)
                {
                    if (_mJsonData.TryGetValue(key, out jd))
                    {
                        return jd;
                    }
                }
                else
                {
                    _mJsonData = new Dictionary<int, T1>();
                }

                // Integer division maps a key to its chunk: with a split count of 100, key 250
                // gives chunk 2, and the url ends in _2.json.
                int splitIndex = key / _mSplitCount;
                string url = string.Format(FileUrl, splitIndex);
                Dictionary<int, T1> tmp = Read(url);
                if (tmp == null)
                {
                    return null;
                }

                // Each entry in the chunk gets OnLoaded and is merged into the shared cache,
                // overwriting any entry with the same key.
                foreach (KeyValuePair<int, T1> de in tmp)
                {
                    var idat = de.Value;
                    idat.OnLoaded();
                    _mJsonData[de.Key] = idat;
                }

                if (tmp.TryGetValue(key, out jd))
                {
                    return jd;
                }

            }
            else
            {
                if (_mJsonData == null)
                {
                    // In this single-file branch the items are cached as parsed, with no OnLoaded
                    // calls.
                    _mJsonData = this.Read(FileUrl);
                    if (_mJsonData == null)
                    {
                        return null;
                    }
                }

                if (_mJsonData.TryGetValue(key, out jd))
                {
                    return jd;
                }
            }

          
			
			return null;
		}
	}
}//!namespace
