/*
 * Downloads asset bundles in the background one at a time. FetchCache queues the files that
 * UpdateManager reports as needing download and wakes the component. Update starts at most one
 * download per pass, after the delay and only while UpdateManager is idle, then sleeps until the
 * download callback re-enables it.
 */
using UnityCommon;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace UpdateSystem
{
	public class UpdateCacheManager : SharedSingletonBehaviour<UpdateCacheManager> 
	{
        public float m_CacheDelayPassed;
		Queue<AssetBundleInfo> m_Queue = new Queue<AssetBundleInfo>();
		List<string> m_InputList	= new List<string>();
		public float m_CacheDelay	= 1;

		public static bool	IsCheckCRC = true;

        public bool CheckDownload(string assetbundlename, out AssetBundleInfo dlc_info)
        {
            eFileLocation res;
            var updateManager = UpdateManager.Instance;
            return updateManager.CheckDownload(assetbundlename, out res, out dlc_info);
        }

		public void FetchCache(string[] files)
		{
			bool sig		= false;
			for (int i = 0; i < files.Length; i++)
			{
				AssetBundleInfo assetbundle = null;
				if (CheckDownload(files[i], out assetbundle))
				{
					m_Queue.Enqueue(assetbundle);
					m_InputList.Add(files[i]);
					sig		= true;
				}
			}

			if (sig)
				this.enabled		= true;
		}

	    protected override void Awake()
	    {
	        base.Awake();
            // Keeps Update from running until FetchCache finds something to fetch.
            this.enabled = false;
	    }

		void Update()
		{
			m_CacheDelayPassed		+= Time.deltaTime;
			if (m_CacheDelayPassed < m_CacheDelay)
				return;
			// Reset before the busy check, so a busy UpdateManager is retried after another full
			// delay.
			m_CacheDelayPassed		= 0;

			UpdateManager updateManager = UpdateManager.Instance;
			if (updateManager.IsBusy)
				return;

			if (m_Queue.Count > 0)
			{
				AssetBundleInfo assetbundle	= m_Queue.Dequeue();
				WWWLoader.Instance.StartDownload(assetbundle, (sbyte)5
                    , IsCheckCRC, OnDownloadFinish, assetbundle.filePath);
			}
           
            // Disables itself even after starting a download; OnDownloadFinish turns it back on,
            // so the next queued bundle waits for the previous one to finish.
            this.enabled = false;
		}
		
		void OnDownloadFinish(WWW www, string error, string filepath)
		{
            this.enabled = true;
		}
	}
}
