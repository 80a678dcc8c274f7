/*
 * Keeps one shared registry of parsed JSON configs, keyed by name. InitExternal creates the
 * registry and reads a single file through FileHelper. JsonConfigWithContent parses text and
 * registers it, GetConfig looks entries up, and LoadConfig reads through JsonConfig and then adds
 * or replaces an entry. Only InitExternal creates the registry, so it has to run before the other
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;


namespace ConfigJson
{
	public class JsonConfigMgr
	{
		public static string AppConfig_KEYNAME = "APP";
		public static string AppConfig_FILENAME = "AppConfig.json";
		
		static JsonConfigMgr _instance;
		JsonConfigMgr()
		{
		}

		public static JsonConfigMgr Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new JsonConfigMgr();
				}
				
				return _instance;
			}
		}

		Dictionary<string, JsonConfig> _configs;

		public JsonConfig InitExternal(string key, string path)
		{
			if (_configs != null)
			{
				return GetConfig(key);
			}

            string url = path;

			string content = null;

			// The registry is created before the file check, so once this runs, later calls take
			// the early return even if the file was missing or failed to parse.
			_configs = new Dictionary<string, JsonConfig>();

			if (FileHelper.IsFileExists(url))
			{
				content = FileHelper.ReadFileText(url, true);
				Debug.Log("reading config from :" + url);
			}
			
			if(content == null)
			{
				return null;
			}

			return JsonConfigWithContent(key, content);
		}

		public JsonConfig JsonConfigWithContent(string key, string content)
		{
			JsonConfig jconf = new JsonConfig();
			bool success = jconf.Parse(content);
			if (success == false)
			{
				Debug.LogError(string.Format("unable to parse {0}", key));
				return null;
			}

			// Dictionary.Add throws if the key is already registered, whereas LoadConfig replaces
			// an existing entry.
			_configs.Add(key, jconf);

			return jconf;
		}

		public JsonConfig GetConfig(string name)
		{
			if (_configs.ContainsKey(name))
			{
				return _configs[name];
			}

			return null;
		}

		public JsonConfig LoadConfig(string key, string path, bool reportError = true)
		{
			JsonConfig jconf = new JsonConfig();

			jconf.Read(path, reportError);

			if (_configs.ContainsKey(key))
			{
				_configs[key] = jconf;
			}
			else
			{
				_configs.Add(key,  jconf);
			}
			
			return jconf;
		}
	}
}//!namespace
