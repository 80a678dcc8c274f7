/*
 * Gathers every callback waiting on one asset bundle, runs that bundle's load as a coroutine, and
 * keeps a static queue of these groups for reuse. Create takes a pooled group or makes a new one,
 * then sets the name, url, download flag, priority and a fresh id, and registers the first
 * callback. AddCallback can add more callbacks before the load finishes. StartLoad runs
 * WaitForRequest, which either downloads the bundle through the update system or loads it from the
 * local url, records the bundle or an error, and then hands the group to DoneLoading. OnFinish
 * passes the result to each callback and empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UpdateSystem;
using Common;

namespace AssetBundleBuilder
{
    public class WWWAssetCallbackGroup : UpdateSystem.PriorityData
    {
        /// <summary>
        /// Holds the failure text that WaitForRequest records for a failed lookup, download or
        /// load.
        /// </summary>
        public string error { get; set; }

        public delegate void AssetBundleLoaderCallback(string key, AssetBundleRef holder, string error);

        public string abname;
        public string url;
        /// <summary>
        /// Chooses the branch in WaitForRequest: true fetches the bundle through UpdateManager and
        /// WWWLoader, false loads it from url on disk.
        /// </summary>
        public bool needDownload = false;
        public AssetBundle assetbundle;

        public static float DOWNLOADWAIT = 0.1f;

        public WWWAssetCallbackGroup()
        {
        }

        #region Pool

        /// <summary>
        /// Stays null until Initialize runs, and _Create, Recycle and IsPoolAble all dereference
        /// it, so Initialize must be called first.
        /// </summary>
        protected static Queue<WWWAssetCallbackGroup> _mPool;

        protected static WWWAssetCallbackGroup _Create()
        {
            // A reused group keeps its earlier field values until Create overwrites abname, url,
            // needDownload, priority and id.
            if (_mPool.Count == 0)
            {
                return new WWWAssetCallbackGroup();
            }
            else
            {
                return _mPool.Dequeue();
            }
        }

        public const int MAXPOOL = 16;

        /// <summary>
        /// 用完放回就是了
        /// </summary>
        /// <param name="r"></param>
        public static void Recycle(WWWAssetCallbackGroup r)
        {
            // The queue is not capped here; IsPoolAble reports whether it is still under MAXPOOL.
            _mPool.Enqueue(r);
        }

        protected List<AssetBundleLoaderCallback> callbacks = new List<AssetBundleLoaderCallback>();

        public static void Initialize()
        {
            _mPool = new Queue<WWWAssetCallbackGroup>();
        }

        #endregion Pool

        public void AddCallback(AssetBundleLoaderCallback cb)
        {
            callbacks.Add(cb);
        }

        internal void OnFinish(string abname, AssetBundleRef holder, string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                for (int i = 0; i < callbacks.Count; ++i)
                {
                    callbacks[i](abname, holder, error);
                }
            }
            else
            {
                // Both branches call every callback with the same arguments, and a failure only
                // adds this log first.
                Debug.LogErrorFormat("download assetbundle {0} error = {1}", abname, error);
                for (int i = 0; i < callbacks.Count; ++i)
                {
                    callbacks[i](abname, holder, error);
                }
            }

            // Emptying the list means a recycled group starts with only the callback that Create
            // adds.
            callbacks.Clear();
        }

        internal void StartLoad()
        {
            // The coroutine runs on the AssetBundleWWWLoader instance and ends by passing this
            // group back to it.
            AssetBundleWWWLoader.Instance.StartCoroutine(WaitForRequest());
        }

        /// <summary>
        /// Goes up once per Create, so each group gets a new id; the third Create gets id 3.
        /// </summary>
        static public int sLoadTick = 0;

        IEnumerator WaitForRequest()
        {
            if (needDownload)
            {
                AssetBundleInfo info = null;
                // Without a server entry for abname nothing is downloaded, and error names the
                // missing bundle.
                if (UpdateManager.Instance.GetServerFile(abname, out info))
                {
                    var donwload_request = WWWLoader.Instance.StartDownloadAssetbundle(info, 4, AssetBundleWWWLoader.IsCheckCRC);
                    yield return donwload_request;
                    // With useBestHTTP the download is written under WritableAssetBundlePath and
                    // loaded from that file; otherwise the request itself holds the bundle.
                    if (UpdateDefines.useBestHTTP)
                    {
                        if (string.IsNullOrEmpty(donwload_request.error))
                        {
                            var absolutePath = GamePath.WritableAssetBundlePath + info.filePath;
                            var load_request = AssetBundle.LoadFromFileAsync(absolutePath);
                            yield return load_request;
                            
                            // Check Load
                            if (!load_request.isDone ||
                                load_request.assetBundle == null)
                            {
                                // An unfinished request or a null bundle counts as failure, and
                                // the cache manager is told which file failed.
                                AssetBundleCacheManager.OnAssetBundleLoadError(abname, info.filePath);
                                error = "WWWAssetCallbackGroup load error " + url;
                            }
                            else
                            {
                                assetbundle = load_request.assetBundle;
                            }
                        }
                        else
                        {
                            error = donwload_request.error;
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(donwload_request.error))
                        {
                            assetbundle = donwload_request.assetbundle;
                        }
                        else
                        {
                            error = donwload_request.error;
                        }
                    }
                }
                else
                {
                    error = "WWWAssetCallbackGroup : not entry for " + abname;
                }

                // MARK GC
                MemoryManagement.MarkNeedGC();
            }
            else
            {
                // PERF Async Loading
                var load_request = AssetBundle.LoadFromFileAsync(url);
                // Here url is a local file path, loaded asynchronously.
                yield return load_request;
                // Check Load
                if (!load_request.isDone ||
                    load_request.assetBundle == null)
                {
                    AssetBundleCacheManager.OnAssetBundleLoadError(abname, url);
                    error = "WWWAssetCallbackGroup load error " + url;
                }
                else
                {
                    assetbundle = load_request.assetBundle;
                }
            }
            // Reached on every path, success or failure, so the loader always gets the group back.
            AssetBundleWWWLoader.Instance.DoneLoading(this);
        }

        public bool IsPoolAble()
        {
            // True while fewer than 16 groups are queued.
            return _mPool.Count < MAXPOOL;
        }

        public static WWWAssetCallbackGroup Create(string abname, string url, SByte priority, bool needDownload, AssetBundleLoaderCallback callback)
        {
            WWWAssetCallbackGroup newEntry = _Create();
            newEntry.abname = abname;
            newEntry.url = url;
            newEntry.needDownload = needDownload;
            newEntry.priority = priority;
            newEntry.id = ++sLoadTick;

            newEntry.callbacks.Add(callback);
            return newEntry;
        }
    }
}
