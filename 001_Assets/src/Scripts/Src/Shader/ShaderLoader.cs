/*
 * A ScriptableObject asset that warms up its shader variant collections and registers its runtime
 * shaders with ShaderManager, in a coroutine hosted by GameModeManager. It then releases its asset
 * reference and invokes the finish callback. The loaded flag is static, so every instance shares
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Loaders;
using System;
using GameState;

namespace CustomShaders
{
	[System.Serializable]
	public  class ShaderLoader : ScriptableObject
	{
		public ShaderVariantCollection[] m_preWarmupShaders;
		public Shader[] m_runtimeShaders;
		public float m_delay;
		private static bool s_isLoaded = false;
		private IAssetRef m_assetRef;
		public void OnLoad(IAssetRef assetRef, OnLoadFinish finishCallback)
		{
			// The reference is retained here and released only at the end of DOLoad, keeping the
			// asset alive while the coroutine runs.
			assetRef.Retain();
			m_assetRef = assetRef;
			//先启动一个协程，让shader初始化对应的shaderproperty.
			//GameModeManager Monobehavior 单例管理器吧，随便拿个wan开启协程而已
			GameModeManager.Instance.StartCoroutine(DOLoad(assetRef,finishCallback));


			
		}

		IEnumerator DOLoad(IAssetRef assetRef, OnLoadFinish finishCallback)
		{
			for (int i = 0; i < m_preWarmupShaders.Length; i++)
			{
				//有warmup就让他先执行warmup
				m_preWarmupShaders[i].WarmUp();
				if (m_delay > 0)
        		{
            		// When m_delay is positive, waits that many seconds after each warm-up.
            		yield return Yielders.GetWaitForSeconds(m_delay);

        		}
			}
			
			for (int i = 0; i < m_runtimeShaders.Length; i++)
			{
				
				ShaderManager.AddShader(m_runtimeShaders[i]);
			}


			m_assetRef.unloadFlag = false;
			m_assetRef.Release();
			m_assetRef = null;



			s_isLoaded = true;


			finishCallback();

		}

		public bool isLoaded { get { return s_isLoaded; } }
		public delegate void OnLoadFinish();
	}


}
