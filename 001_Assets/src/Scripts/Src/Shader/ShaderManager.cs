/*
 * A lazily created singleton that initializes ShaderHelper and starts the asynchronous load of the
 * ShaderLoader asset at a given path. When the loader finishes, it sets a completion flag. It also
 * owns a static name-to-shader map that the loader fills. LoadShader returns a ShaderLoadRequest,
 * which can be yielded on until the flag is set.
 */
using Loaders;
using System.Collections.Generic;
using UnityEngine;

namespace CustomShaders
{
	public class ShaderManager
	{
		static ShaderManager _instance = null;

		List<string> _shaderAbLst;
		int _loadCount = 0;

		public static ShaderManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ShaderManager();
					_instance.Init();
				}
				return _instance;
			}
		}

		private void Init()
		{
			Debug.Log("ShaderManager Init()");
		}

		bool mIsLoadFinish = false;
		public bool IsLoadFinish()
		{
			return mIsLoadFinish;
		}
		string shaderABName;
		public ShaderLoadRequest LoadShader(string Url, int countForFrame = 5)
		{

			shaderABName = Url;

			ShaderHelper.Initialize();
			AssetLoader.LoadAsset<ShaderLoader>(null, Url, "ShaderLoader", true, 1, OnLoadFinish, null, AssetBundleBuilder.eABLoadPriority.eMid);


			var request = new ShaderLoadRequest();
			return request;
		}

		//Callback
		public void OnLoadFinish(object[] args, ShaderLoader loader, IAssetRef assetRef)
		{
			//加下变体;

			loader.OnLoad(assetRef, MarkFinish);
		}


		void MarkFinish()
		{
			mIsLoadFinish = true;
		}

		public static Dictionary<string, Shader> mShaderMap = new Dictionary<string, Shader>();

		public static Shader Find(string key)
		{
			Shader shader = null;
			// Returns null for an unknown name.
			mShaderMap.TryGetValue(key, out shader);
			return shader;
		}
		public static void AddShader(Shader shader)
		{
			// Dictionary.Add throws if a second shader arrives with the same name.
			mShaderMap.Add(shader.name, shader);
			
			
		}
	}

}
