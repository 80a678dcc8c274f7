/*
 * Loads a JSON array file into a list of JsonData items on the first request and caches it.
 * GetList reads the text through JsonData.ReadFileText, deserializes it with Json.NET, then calls
 * OnLoaded on each item. Cleanup drops the cache, so the next GetList reads the file again.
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
	/// 读取Json文件	List&lt;T&gt;
	/// </summary>
	public class JsonListReader<T0> : IJsonColllection where T0 : JsonData
	{
		[Inspect]
		protected List<T0> _mJsonData;
		string _mFileUrl;

        public JsonListReader(string url)
		{
			_mFileUrl = url;
		}

		public void Cleanup()
		{
			_mJsonData = null;
		}

		List<T0> Read(string localUrl)
		{
            string content = JsonData.ReadFileText(localUrl);
			if (string.IsNullOrEmpty(content))
			{
                Debug.LogError(string.Format("unable to load JsonData {0}", localUrl));
				return null;
			}

			return this.Parse(content);
		}

		List<T0> Parse(string content)
		{
			try
			{
				return JsonConvert.DeserializeObject<List<T0>>(content);
			}
			catch (Exception e)
			{
                Debug.LogException(e);
				return null;
			}
		}

		public List<T0> GetList()
		{
			if (_mJsonData == null)
			{
				// A failed read or parse leaves the cache null, so the next call tries the file
				// again.
				_mJsonData = this.Read(_mFileUrl);
				if (_mJsonData == null)
				{
					return null;
				}

				for (int i = 0; i < _mJsonData.Count; i++)
				{
					_mJsonData[i].OnLoaded();
				}
			}

			return _mJsonData;
		}
	}
}//!namespace
