/*
 * Queues AssetBundle loads by bundle name and hands finished bundles to callers as AssetBundleRef
 * objects. LoadWWW merges repeated requests for a name into one WWWAssetCallbackGroup, loads local
 * synchronous requests at once, starts eImportant requests immediately and puts the rest on a
 * waiting list. Each frame, Update starts waiting entries in sorted order until the running count
 * reaches the limit, and the component disables itself once nothing is in flight. DoneLoading
 * takes the finished group off its lists, registers the bundle with AssetBundleCacheManager and
 * runs the group's callbacks. Initialize creates the GameObject whose Awake sets Instance.
 */
namespace AssetBundleBuilder
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using UnityEngine;
    using UpdateSystem;
    using UnityCommon;
    using PoolSystem;

    using Common;

    public class AssetBundleWWWLoader : MonoBehaviour
    {
        public static bool IsCheckCRC = false;

        #region Static

        public static void Initialize()
        {
            GameObject go = new GameObject("AssetBundleWWWLoader", typeof(AssetBundleWWWLoader));
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.transform.SetParent(ManagerRoot.GetRoot(), false);

            WWWAssetCallbackGroup.Initialize();
        }

        #endregion

        #region Instance

        private static AssetBundleWWWLoader s_instance;

        public static AssetBundleWWWLoader Instance
        {
            get { return s_instance; }
        }

        #endregion

        /// <summary>
        /// Holds every unfinished request, waiting or running, keyed by bundle name. LoadWWW checks
        /// it to merge duplicates, and Update checks it to go idle.
        /// </summary>
        [NonSerialized]
        public Dictionary<string, WWWAssetCallbackGroup> mTotalLoadingWWWAssets = new Dictionary<string, WWWAssetCallbackGroup>();
        [NonSerialized]
        public List<WWWAssetCallbackGroup> mWaitingWWWAssets = new List<WWWAssetCallbackGroup>();
        /// <summary>
        /// Holds the running entries, including eImportant ones that skipped the queue, so those
        /// also take up slots against the limit.
        /// </summary>
        [NonSerialized]
        public List<WWWAssetCallbackGroup> mLoadingWWWAssets = new List<WWWAssetCallbackGroup>();

        /// <summary>
        /// DO NOT change in editor
        /// </summary>
        public int LoadHit_Threshold = 32;

        // Debug
        public int waitDownloadCount = 0;

        /// <summary>
        /// Switches the concurrency limit between the two thresholds held by AssetCacheManager.
        /// Awake calls this with true, so the field's default of 32 is overwritten at once, and
        /// AssetCacheManager.Instance must already exist by then.
        /// </summary>
        public void IsLoadingLevel(bool flag)
        {
            AssetCacheManager instance = AssetCacheManager.Instance;
            if (flag)
            {
                LoadHit_Threshold = instance.LoadHit_Loading_Threshold;
            }
            else
            {
                LoadHit_Threshold = instance.LoadHit_Scene_Threshold;
            }
        }

        void Awake()
        {
            s_instance = this;
            IsLoadingLevel(true);
        }

        /// <summary>
        /// load Assetbundle by www
        /// </summary>
        /// <param name="abname">Abname.</param>
        /// <param name="aburl">URL.</param>
        /// <param name="priority">Load priority.</param>
        /// <param name="callback">Callback.</param>
        /// <param name="isDownload">If set to <c>true</c> the assetbundle is downloaded.</param>
        public void LoadWWW(string abname, string aburl, eABLoadPriority priority, WWWAssetCallbackGroup.AssetBundleLoaderCallback callback, bool isDownload)
        {
            // setting cache at first time, and do not update cache when callback(once have download completed)
            WWWAssetCallbackGroup assetCallbackGroup = null;
            // reset priority and sort the mWaitingWWWAssets
            if (mTotalLoadingWWWAssets.TryGetValue(abname, out assetCallbackGroup))
            {
                // A name that is already in flight only gets its callback added, so an eSync
                // request for it waits for that group and is not loaded synchronously. If the
                // priority changes, the waiting list is flagged for a resort.
                if (assetCallbackGroup.CheckPriorityChange((SByte)priority))
                {
                    mWaitingNeedSort = true;
                }
                assetCallbackGroup.AddCallback(callback);
            }
            else if (priority == eABLoadPriority.eSync && !isDownload)
            {
                // Local synchronous loads bypass all the lists, so the callback runs before
                // LoadWWW returns. On failure the cache manager is told, and the callback gets a
                // null ref and an error text.
                var bundle = AssetBundle.LoadFromFile(aburl);
                if (bundle == null)
                {
                    AssetBundleCacheManager.OnAssetBundleLoadError(abname, aburl);
                    callback(abname, null, string.Format("failed to load assetbundle {0}", aburl));
                }
                else
                {
                    var newAssetBundleRef = AssetBundleRef.Create(abname, bundle);
                    AssetBundleCacheManager.AddToLoaded(newAssetBundleRef);
                    callback(abname, newAssetBundleRef, null);
                }
            }
            else
            {
                assetCallbackGroup = WWWAssetCallbackGroup.Create(abname, aburl, (SByte)priority, isDownload, callback);
                mTotalLoadingWWWAssets.Add(abname, assetCallbackGroup);
                // very important AssetBundle ingore download queue
                if (priority == eABLoadPriority.eImportant)
                {
                    StartLoad(assetCallbackGroup);
                }
                else
                {
                    mWaitingWWWAssets.Add(assetCallbackGroup);
                    mWaitingNeedSort = true;
                }

                // first time start loading queue, after which it will be waked by each load entry finishid
                if (!enabled)
                {
                    enabled = true;
                }
            }
        }

        private void StartLoad(WWWAssetCallbackGroup entry)
        {
            // Downloads are counted here and uncounted in DoneLoading, and StartNextLoading raises
            // its limit by this count.
            if (entry.needDownload)
            {
                waitDownloadCount++;
            }
            mLoadingWWWAssets.Add(entry);
            entry.StartLoad();
        }

        /// <summary>
        /// do not sort if list not changed
        /// </summary>
        bool mWaitingNeedSort;

        void StartNextLoading()
        {
            var waitingCount = mWaitingWWWAssets.Count;
            if (waitingCount == 0)
            {
                return;
            }

            // running downloads do not count against the load limit
            int load_hit = LoadHit_Threshold + (waitDownloadCount > 0 ? waitDownloadCount : 0);
            // Example: with LoadHit_Threshold 32, two downloads running and 30 entries loading,
            // load_hit is 34, so up to four waiting entries start this frame.
            if (mLoadingWWWAssets.Count < load_hit)
            {
                if (mWaitingNeedSort)
                {
                    mWaitingNeedSort = false;
                    // The sort runs only when the list is flagged and holds at least two entries.
                    // The head of the list starts first, so the comparer's order decides which
                    // bundles load next.
                    if (waitingCount > 1)
                    {
                        mWaitingWWWAssets.Sort(UpdateSystem.PriorityData.Compare);
                    }
                }

                var loadingCount = mLoadingWWWAssets.Count;
                for (int i = loadingCount; i < load_hit; ++i)
                {
                    var entry = mWaitingWWWAssets[0];
                    mWaitingWWWAssets.RemoveAt(0);
                    StartLoad(entry);
                    if (mWaitingWWWAssets.Count == 0)
                    {
                        break;
                    }
                }
            }
        }

        void Update()
        {
            // Disabling stops Unity calling Update until LoadWWW sets enabled again.
            if (mTotalLoadingWWWAssets.Count == 0)
            {
                enabled = false;
                return;
            }

            StartNextLoading();
        }

        public void DoneLoading(WWWAssetCallbackGroup entry)
        {
            if (entry.needDownload)
            {
                waitDownloadCount--;
            }
            // Removing the name here means a later LoadWWW for the same bundle starts a fresh load
            // instead of joining this group.
            mLoadingWWWAssets.Remove(entry);
            mTotalLoadingWWWAssets.Remove(entry.abname);

            string error = entry.error;
            if (error == null)
            {
                AssetBundleRef newEntry = AssetBundleRef.Create(entry.abname, entry.assetbundle);
                AssetBundleCacheManager.AddToLoaded(newEntry);
                // The group drops its bundle reference once the AssetBundleRef owns it, before the
                // callbacks run.
                entry.assetbundle = null;
                entry.OnFinish(entry.abname, newEntry, null);
            }
            else
            {
                // The error is copied into a local and cleared on the group before the callbacks
                // receive it.
                entry.error = null;
                entry.OnFinish(entry.abname, null, error);
            }

            // PERF Check Pool
            if (entry.IsPoolAble())
                WWWAssetCallbackGroup.Recycle(entry);
        }

        /// <summary>
        /// Lists every in-flight bundle name, waiting or running, one per line.
        /// </summary>
        public string ShowLoading()
        {
            // String format has memory alloc
            StringBuilder writeLog = new StringBuilder();
            foreach (var iter in mTotalLoadingWWWAssets)
            {
                WWWAssetCallbackGroup entry = iter.Value;
                writeLog.Append(entry.abname);
                writeLog.Append("\n");
            }
            return writeLog.ToString();
        }
    }
}
