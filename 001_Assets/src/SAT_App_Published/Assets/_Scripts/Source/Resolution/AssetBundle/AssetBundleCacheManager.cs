/*
 * Finds, loads and caches asset bundles together with their dependencies. A request first checks
 * s_Loaded; otherwise it joins or creates a PendingLoad in s_Pending. It then requests each
 * dependency listed by SetDependencies and asks AssetBundleWWWLoader for the main bundle at a URL
 * picked by SearchAssetbundleURL. Dependency callbacks and OnMainLoaded or OnAssetBundleLoadError
 * count down the pending entry. Once the main bundle is done and no dependency is left, TryFinish
 * links the dependencies, marks the bundle complete and runs every waiting callback. Initialize
 * must create the instance before any load.
 */
namespace AssetBundleBuilder
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using UpdateSystem;

    public class AssetBundleCacheManager : MonoBehaviour
    {
        static AssetBundleCacheManager s_Instance;
        static bool s_IsDestroyed = false;
        static string s_WritablePath = string.Empty;
        static string s_StreamingPath = string.Empty;

        /// <summary>
        /// Finished bundles by name. A name present in both s_Loaded and s_Pending is treated as
        /// still loading.
        /// </summary>
        static readonly Dictionary<string, AssetBundleRef> s_Loaded = new Dictionary<string, AssetBundleRef>();
        /// <summary>
        /// Dependency names per bundle; names without an entry have none.
        /// </summary>
        static readonly Dictionary<string, string[]> s_Dependencies = new Dictionary<string, string[]>();
        /// <summary>
        /// One entry per bundle currently loading; later requests for the same name add their
        /// callbacks to it.
        /// </summary>
        static readonly Dictionary<string, PendingLoad> s_Pending = new Dictionary<string, PendingLoad>();

        // bundles known to be in the writable folder (downloaded)
        readonly HashSet<string> m_WritableFiles = new HashSet<string>();

        public delegate void BundleLoadedCallback(AssetBundleRef bundleRef, string error);

        /// <summary>
        /// State of one bundle in flight. depsLeft counts dependencies still outstanding, mainDone
        /// says whether the main file has answered, and callbacks lists every requester to notify.
        /// </summary>
        class PendingLoad
        {
            public string abname;
            public AssetBundleRef main;
            public bool mainDone;
            public int depsLeft;
            public string error;
            public readonly List<AssetBundleRef> deps = new List<AssetBundleRef>();
            public readonly List<BundleLoadedCallback> callbacks = new List<BundleLoadedCallback>();
        }

        public static AssetBundleCacheManager Instance
        {
            get { return s_Instance; }
        }

        public static bool IsDestroyed
        {
            get { return s_IsDestroyed; }
        }

        public static string WritableFilePath
        {
            get { return s_WritablePath; }
        }

        public static void SetAssetBundleWritablePath(string path)
        {
            s_WritablePath = ToFolder(path);
        }

        public static void SetAssetBundleStreamingPath(string path)
        {
            s_StreamingPath = ToFolder(path);
        }

        static string ToFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            if (path.StartsWith("file://"))
            {
                path = path.Substring("file://".Length);
            }
            if (!path.EndsWith("/"))
            {
                path += "/";
            }
            return path;
        }

        // Creates the manager (on the manager root); the coroutine ends when it is ready.
        public static IEnumerator Initialize()
        {
            if (s_Instance == null)
            {
                // Only the first call creates the object, marked DontDestroyOnLoad and placed
                // under the manager root.
                GameObject go = new GameObject("AssetBundleCacheManager");
                DontDestroyOnLoad(go);
                go.transform.SetParent(ManagerRoot.GetRoot(), false);
                go.AddComponent<AssetBundleCacheManager>();
            }
            if (AssetBundleWWWLoader.Instance == null)
            {
                AssetBundleWWWLoader.Initialize();
            }
            // Nothing is awaited, so the coroutine finishes on its first step.
            yield break;
        }

        // Called once the update is over, before the game loads its bundles: the manager is ready.
        public static IEnumerator StartLoading()
        {
            return Initialize();
        }

        public static void SetDependencies(string name, string[] dep)
        {
            // A null or empty list removes the entry, so GetDependencies then yields an empty
            // array.
            if (dep == null || dep.Length == 0)
            {
                s_Dependencies.Remove(name);
            }
            else
            {
                s_Dependencies[name] = dep;
            }
        }

        public static string[] GetDependencies(string name)
        {
            string[] deps;
            return s_Dependencies.TryGetValue(name, out deps) ? deps : new string[0];
        }

        public static void AddToLoaded(AssetBundleRef bundleRef)
        {
            if (bundleRef == null)
            {
                return;
            }
            AssetBundleRef old;
            // A different object under the same id is logged but still replaces the old one.
            if (s_Loaded.TryGetValue(bundleRef.id, out old) && old != bundleRef)
            {
                Debug.LogWarningFormat("AssetBundleCacheManager: {0} loaded twice", bundleRef.id);
            }
            s_Loaded[bundleRef.id] = bundleRef;
        }

        public static void RemoveFromLoaded(AssetBundleRef bundleRef)
        {
            AssetBundleRef current;
            // Removes the entry only when it is this very object, so a stale reference cannot
            // evict a newer bundle of the same name.
            if (bundleRef != null && s_Loaded.TryGetValue(bundleRef.id, out current) && current == bundleRef)
            {
                s_Loaded.Remove(bundleRef.id);
            }
        }

        public static void OnAssetBundleLoadError(string abname, string url)
        {
            Debug.LogErrorFormat("AssetBundleCacheManager: failed to load {0} ({1})", abname, url);
            PendingLoad pending;
            // Marks the main file done with an error and no bundle, so TryFinish reports failure
            // once the dependencies are in. A load that has already answered is left alone.
            if (s_Pending.TryGetValue(abname, out pending) && !pending.mainDone)
            {
                pending.mainDone = true;
                pending.error = string.Format("failed to load assetbundle {0}", url);
                TryFinish(pending);
            }
        }

        // Where the bundle is read from (the download target when needDownload); null when no copy is known.
        public string SearchAssetbundleURL(string abname, out bool needDownload, out AssetBundleInfo info)
        {
            needDownload = false;
            info = null;
            if (string.IsNullOrEmpty(abname))
            {
                return null;
            }
            AssetBundleInfo serverInfo;
            UpdateManager updateManager = UpdateManager.Instance;
            if (updateManager != null && updateManager.GetServerFile(abname, out serverInfo))
            {
                FileAssetInfo localInfo;
                bool hasLocal = updateManager.GetLocalFile(abname, out localInfo, out var location);
                // A newer server version, or no local copy, sends the load to the download target
                // in the writable folder, with the path taken from the server info.
                if (!hasLocal || serverInfo.version > localInfo.version)
                {
                    needDownload = true;
                    info = serverInfo;
                    return s_WritablePath + serverInfo.filePath;
                }
            }
            string writable = s_WritablePath + abname;
            // Otherwise the writable copy wins when SetAssetbundleSearchPath recorded it or it is
            // found on disk; with an empty writable path the disk check is skipped. The streaming
            // folder is the last resort.
            if (m_WritableFiles.Contains(abname) || (s_WritablePath.Length > 0 && File.Exists(writable)))
            {
                return writable;
            }
            string streaming = s_StreamingPath + abname;
            if (File.Exists(streaming))
            {
                return streaming;
            }
            return null;
        }

        // The bundle has just been downloaded into the writable folder: read it from there from now on.
        public void SetAssetbundleSearchPath(string abname)
        {
            m_WritableFiles.Add(abname);
        }

        // Starts loading the bundle and its dependencies; null if no copy of the bundle is known.
        public static AssetBundleLoadRequestBase LoadAssetBundleAsync(string abname, eABLoadPriority priority, out bool needDownload)
        {
            needDownload = false;
            if (s_Instance == null)
            {
                Debug.LogErrorFormat("AssetBundleCacheManager not initialized, unable to load {0}", abname);
                return null;
            }
            // request.Finish is the callback; for a bundle already loaded it runs before this
            // method returns.
            var request = new AssetBundleLoadRequestBase(abname);
            if (!s_Instance.Load(abname, priority, request.Finish, out needDownload))
            {
                return null;
            }
            return request;
        }

        bool Load(string abname, eABLoadPriority priority, BundleLoadedCallback callback, out bool needDownload)
        {
            needDownload = false;
            AssetBundleRef loaded;
            // A finished bundle is answered at once, synchronously.
            if (s_Loaded.TryGetValue(abname, out loaded) && !s_Pending.ContainsKey(abname))
            {
                callback(loaded, null);
                return true;
            }
            PendingLoad pending;
            if (s_Pending.TryGetValue(abname, out pending))
            {
                pending.callbacks.Add(callback);
                // Joining a load whose main file is still queued passes the new priority to its
                // download group.
                if (!pending.mainDone && AssetBundleWWWLoader.Instance != null)
                {
                    WWWAssetCallbackGroup group;
                    if (AssetBundleWWWLoader.Instance.mTotalLoadingWWWAssets.TryGetValue(abname, out group))
                    {
                        group.CheckPriorityChange((sbyte)priority);
                    }
                }
                return true;
            }

            AssetBundleInfo info;
            string url = SearchAssetbundleURL(abname, out needDownload, out info);
            if (url == null)
            {
                Debug.LogErrorFormat("AssetBundleCacheManager: no file found for {0}", abname);
                return false;
            }

            pending = new PendingLoad();
            pending.abname = abname;
            pending.callbacks.Add(callback);
            string[] deps = GetDependencies(abname);
            pending.depsLeft = deps.Length;
            // Registered before the dependencies are walked, so a nested request for the same name
            // joins this entry instead of starting another load.
            s_Pending.Add(abname, pending);

            for (int i = 0; i < deps.Length; ++i)
            {
                bool depDownload;
                PendingLoad owner = pending;
                // Each dependency's callback, even on failure, counts down this entry. A
                // dependency already loaded answers inside this call, while mainDone is still
                // false, so TryFinish waits.
                bool started = Load(deps[i], priority, (depRef, depError) =>
                {
                    if (depRef != null)
                    {
                        owner.deps.Add(depRef);
                    }
                    owner.depsLeft--;
                    TryFinish(owner);
                }, out depDownload);
                // A dependency with no known file is counted as done at once and is simply missing
                // from deps.
                if (!started)
                {
                    pending.depsLeft--;
                }
                // The reported needDownload covers the dependencies too.
                needDownload |= depDownload;
            }

            eABLoadPriority wwwPriority = priority;
            // A bundle that has to be downloaded is never requested at eSync; it goes at
            // eImportant instead.
            if (priority == eABLoadPriority.eSync && needDownload)
            {
                wwwPriority = eABLoadPriority.eImportant;
            }
            AssetBundleWWWLoader.Instance.LoadWWW(abname, url, wwwPriority, OnMainLoaded, needDownload);
            return true;
        }

        void OnMainLoaded(string abname, AssetBundleRef holder, string error)
        {
            PendingLoad pending;
            // Ignores answers for names that are no longer pending or have already answered, such
            // as after OnAssetBundleLoadError.
            if (!s_Pending.TryGetValue(abname, out pending) || pending.mainDone)
            {
                return;
            }
            pending.mainDone = true;
            pending.main = holder;
            pending.error = error;
            TryFinish(pending);
        }

        static void TryFinish(PendingLoad pending)
        {
            // Example: with two dependencies, the entry finishes on whichever comes last among the
            // main answer and the second dependency callback.
            if (!pending.mainDone || pending.depsLeft > 0)
            {
                return;
            }
            s_Pending.Remove(pending.abname);
            AssetBundleRef main = pending.main;
            // Dependencies are attached only to a bundle not already marked complete, so they are
            // linked once.
            if (main != null && !main.IsComplete())
            {
                for (int i = 0; i < pending.deps.Count; ++i)
                {
                    main.AddDependency(pending.deps[i]);
                }
                main.SetComplete();
            }
            // A bundle that arrived means no error, even if one was recorded. A missing bundle
            // always comes with a message: the recorded one, or a default naming the bundle.
            string error = main == null ? (pending.error ?? "failed to load assetbundle " + pending.abname) : null;
            for (int i = 0; i < pending.callbacks.Count; ++i)
            {
                pending.callbacks[i](main, error);
            }
        }

        // Unloads every bundle (leaving the game).
        public static void UnloadAll()
        {
            // Copies the values before clearing, so each bundle is unloaded together with its
            // loaded objects after the dictionary is empty.
            var all = new List<AssetBundleRef>(s_Loaded.Values);
            s_Loaded.Clear();
            for (int i = 0; i < all.Count; ++i)
            {
                if (all[i].m_AssetBundle != null)
                {
                    all[i].m_AssetBundle.Unload(true);
                    all[i].m_AssetBundle = null;
                }
            }
        }

        void Awake()
        {
            // Each new instance takes over the static slot and clears the destroyed flag.
            s_Instance = this;
            s_IsDestroyed = false;
        }

        void OnDestroy()
        {
            // Only the current instance wipes the pending and loaded tables; the bundles
            // themselves are not unloaded here.
            if (s_Instance == this)
            {
                s_Instance = null;
                s_Pending.Clear();
                s_Loaded.Clear();
            }
        }

        void OnApplicationQuit()
        {
            // Lets other code see through IsDestroyed that the application is quitting.
            s_IsDestroyed = true;
        }
    }
}
