/*
 * Wraps a flat JSON object as a string-keyed dictionary of loosely typed values, with typed
 * getters and setters and a save to disk. Create starts an empty store for a path. Read loads a
 * file's text and hands it to Parse, which lets Json.NET build the dictionary. Write serializes it
 * back to the remembered path or a new one. Getters fall back to the caller's default when nothing
 * is loaded or the key is absent, and setters create the dictionary on demand, so they work even
 * before Create or Read.
 */
using System;

using System.IO;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common;
namespace ConfigJson
{
	public class JsonConfig
	{
		private string _fileURL;
		/// <summary>
		/// Null until Create, a successful Parse or a first setter. Json.NET fills it with long for
		/// whole numbers, double for decimals, bool, string, and JArray for arrays.
		/// </summary>
		private Dictionary<string, object> _config;

		public JsonConfig()
		{

		}

		public bool Create(string localUrl)
		{
			this._fileURL = localUrl;
			this._config = new Dictionary<string, object>();

			return true;
		}

        public bool Read(string localUrl, bool reportError)
		{
			this._fileURL = localUrl;

            string content = FileHelper.ReadFileText(localUrl, reportError);
			if (string.IsNullOrEmpty(content))
			{
				return false;
			}

			return this.Parse(content);
		}

		public bool Parse(string content)
		{
			try
			{
				// Assigned only if deserialization succeeds, so malformed text leaves the previous
				// contents in place and returns false.
				this._config = JsonConvert.DeserializeObject<Dictionary<string, object>>(content);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}

		public bool Write(string localUrl = null, int flag = 0)
		{
			if (localUrl != null)
			{
				this._fileURL = localUrl;
			}

			if (string.IsNullOrEmpty(this._fileURL))
			{
				return false;
			}

			if (this._config == null)
			{
				return false;
			}

			// The int flag is cast to Json.NET's Formatting, so 0 writes compact output and 1
			// writes indented output. File errors from the next line are not caught here.
			string output = JsonConvert.SerializeObject(this._config, (Formatting)flag);
			File.WriteAllText(this._fileURL, output);

			return true;
		}

		public string GetString(string key, string defaultValue)
		{
			if (this._config == null ||
				this._config.ContainsKey(key) == false)
			{
				return defaultValue;
			}

			object value = this._config[key];
			return Convert.ToString(value);
		}

		public string [] GetStringArray(string key)
		{
			if (this._config == null ||
				this._config.ContainsKey(key) == false)
			{
				return null;
			}
			object value = this._config[key];
			JArray array = value as JArray;
			if (array != null)
			{
				return array.ToObject<string[]>();
			}
			return (value as string[]);
		}

		public int GetInt(string key, int defaultValue)
		{
			if (this._config == null ||
				this._config.ContainsKey(key) == false)
			{
				return defaultValue;
			}

			object value = this._config[key];

			// TryParse overwrites defaultValue, so a stored value that is not an integer string,
			// such as 3.5, yields 0 rather than the caller's default.
			int.TryParse(Convert.ToString(value), out defaultValue);
			return defaultValue;
		}

		public double GetDouble(string key, double defaultValue)
		{
			if (this._config == null ||
				this._config.ContainsKey(key) == false)
			{
				return defaultValue;
			}

			object value = this._config[key];
			// Strings are not converted: a stored "2.5" returns the default, while a parsed 2
			// (held as a long) returns 2.0.
			if (value is double || value is long || value is int)
			{
				return Convert.ToDouble(value);
			}

			return defaultValue;
		}

		public float GetFloat(string key, float defaultValue)
		{
			return (float)this.GetDouble(key, defaultValue);
		}

		public bool GetBool(string key, bool defaultValue)
		{
			if (this._config == null ||
				this._config.ContainsKey(key) == false)
			{
				return defaultValue;
			}

			object value = this._config[key];

			if (value is bool)
			{
				return Convert.ToBoolean(value);
			}

			return defaultValue;
		}

		public void SetString(string key, string value)
		{
			if (this._config == null)
			{
				this._config = new Dictionary<string, object>();
			}

			this._config[key] = value;
		}

		public void SetInt(string key, int value)
		{
			if (this._config == null)
			{
				this._config = new Dictionary<string, object>();
			}

			this._config[key] = Convert.ToInt32(value);
		}

		public void SetDouble(string key, double value)
		{
			if (this._config == null)
			{
				this._config = new Dictionary<string, object>();
			}

			this._config[key] = Convert.ToDouble(value);
		}

		public void SetFloat(string key, float value)
		{
			if (this._config == null)
			{
				this._config = new Dictionary<string, object>();
			}

			//预防double和float混淆
			this._config[key] = Convert.ToDouble(value);
		}

		public void SetBool(string key, bool value)
		{
			if (this._config == null)
			{
				this._config = new Dictionary<string, object>();
			}

			this._config[key] = Convert.ToBoolean(value);
		}

		public void RemoveKey(string key)
		{
			if (this._config != null &&
				this._config.ContainsKey(key))
			{
				this._config.Remove(key);
			}
		}
	}
}//!namespace
