/*
 * Loads Unity assets from asset bundles on coroutines run by one lazily created AssetLoader
 * object, and hands each result to a callback together with a reference-counted cache entry. Every
 * public entry point checks its names, gets the singleton and starts one of the private
 * coroutines. Each coroutine asks AssetCacheManager for a cached entry keyed by bundle name, or
 * waits for AssetBundleCacheManager to load the bundle. It then extracts the asset synchronously
 * or asynchronously and registers the bundle with AssetCacheManager. LoadAssetFromFile is the one
 * path that loads a bundle from disk synchronously, with no coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundleBuilder;
using LogSystem;
using UpdateSystem;
using PoolSystem;

namespace Loaders
{
    /// <summary>
    /// gameobject和object统一加载，
    /// 缓存策略内部控制(不分为从bundle加载和.resources加载)
    /// 缓存统一管理
    /// </summary>
    public class AssetLoader : MonoBehaviour
    {
        const string SPRITE_TYPENAME = "@s";

        /// <summary>
        /// Reads and writes the static AssetPoolLoader.PoolCullDelay, so the value is shared by
        /// every pool and not stored on this component.
        /// </summary>
        [AdvancedInspector.Inspect]
        public int PoolCullDelay {
            get{ return AssetPoolLoader.PoolCullDelay; }
            set{ AssetPoolLoader.PoolCullDelay = value; }
        }

        /// <summary>
        /// for influence
        /// </summary>
        public static int s_loaded_count = 0;
        /// <summary>
        /// s_loaded_count is raised once at the start of each load coroutine, including loads that
        /// are then answered from the cache.
        /// </summary>
        public static int s_assetload_count = 0;

        /// <summary>
        /// 从bundle加载gameObject，并且缓存之
        /// </summary>
        /// <param name="assetbundleName"></param>
        /// <param name="prefab"></param>
        /// <param name="callback"></param>
        public static void LoadAssetAsGameObject( object[] args, string assetbundleName, string assetName
                                                , bool syncLoad, int cacheGroup, LoadAssetRefCallback<GameObject> callback
                                                , NeedDownloadCallback needDownloadCallback
                                                , eABLoadPriority priority = eABLoadPriority.eMid)
        {
            if (string.IsNullOrEmpty(assetbundleName))
                return;
            // Nothing here runs before the first yield, but a cache hit returns inside the
            // coroutine's first step, which StartCoroutine runs at once, so the callback can fire
            // before this method returns.
            AssetLoader loader = AssetLoader.GetInstance();
            loader.StartCoroutine(loader._LoadAsset<GameObject>(
                args, assetbundleName, assetName, syncLoad, cacheGroup, callback, needDownloadCallback, priority
            ));
        }

        /// <summary>
        /// special handling for UI sprite
        /// </summary>
        /// <param name="assetbundleName"></param>
        /// <param name="prefab"></param>
        /// <param name="callback"></param>
        public static void LoadAssetSpriteAndAltas(
            object[] args, string assetbundleName, string assetName, bool syncLoad, bool cache, LoadAssetRefCallback<Sprite> callback, bool reserved = true
        ) 
        {
            if (string.IsNullOrEmpty(assetbundleName) || string.IsNullOrEmpty(assetName))
                return;
            // With cacheGroup at 1, _LoadSpriteFromGroup first looks for a cached entry for the
            // bundle.
            int cacheGroup = 1;
            AssetLoader loader = AssetLoader.GetInstance();

            loader.StartCoroutine(
                loader._LoadSpriteFromGroup(
                   args, assetbundleName, assetName, syncLoad, cacheGroup, callback, SPRITE_TYPENAME
                )
            );
        }

        /// <summary>
        /// 从配置文件中查找atlas后，加载其中的Sprite.
        /// </summary>
        /// <param name="assetName">Sprite名字</param>
        public static void LoadAssetSpriteFromAtlas(
            object[] args, string assetName, bool syncLoad, bool cache, LoadAssetRefCallback<Sprite> callback, bool reserved = true
        )
        {
            if (string.IsNullOrEmpty(assetName))
                return;
            AssetLoader loader = AssetLoader.GetInstance();
            // SpriteConfig maps a sprite name to the bundle that holds it, so callers need only
            // the sprite name.
            var assetbundleName = UnityCommon.Singleton<SpriteConfig>.Instance().LookupSprite(assetName);
            if (assetbundleName == null)
            {
                // When the lookup returns null, only an error is logged and the callback is never
                // called.
                Debug.LogErrorFormat("unable to load icon {0}", assetName);
                return;
            }
            int cacheGroup = 1;
            loader.StartCoroutine(
                loader._LoadSpriteFromGroup(
                    args, assetbundleName, assetName, syncLoad, cacheGroup, callback, SPRITE_TYPENAME
                )
            );
        }

        /// <summary>
        /// 加载一个Sprite
        /// </summary>
        /// <param name="priority"></param>
        public static void LoadAssetSprite(
            object[] args, string assetbundleName, string assetName, bool syncLoad, bool cache, LoadAssetRefCallback<Sprite> callback, bool reserved = true
        )
        {
            LoadAssetSpriteAndAltas(args, assetbundleName, assetName, syncLoad, cache, callback, reserved);
        }

        private static AssetLoader m_Instance = null;

        /// <summary>
        /// 从bundle加载资源
        /// </summary>
        internal static void LoadAsset<T>(object[] args, string assetbundleName, string assetName
                                        , bool syncLoad, int cacheGroup, LoadAssetRefCallback<T> callback
                                        , NeedDownloadCallback needDownloadCallback, eABLoadPriority priority = eABLoadPriority.eMid) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(assetbundleName))
                return;
            AssetLoader loader = AssetLoader.GetInstance();           
            loader.StartCoroutine(loader._LoadAsset<T>(args, assetbundleName, assetName, syncLoad, cacheGroup, callback, needDownloadCallback, priority));
        }

        /// <summary>
        /// 加载资源列表
        /// </summary>
        internal static void LoadAssetList<T>(object[] args, string assetbundleName, bool syncLoad, LoadAssetRefArrayCallback<T> callback) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(assetbundleName))
                return;
            AssetLoader loader = AssetLoader.GetInstance();
            loader.StartCoroutine(loader._LoadAssetList<T>(args, assetbundleName, syncLoad, callback));
        }

        /// <summary>
        /// 加载shader列表
        /// </summary>
        internal static void LoadAssetShaders(object[] args, string assetbundleName, int countForFrame, LoadAssetRefArrayCallback<Shader> callback)
        {
            if (string.IsNullOrEmpty(assetbundleName))
                return;
            AssetLoader loader = AssetLoader.GetInstance();
            loader.StartCoroutine(loader._LoadAssetShaders(args, assetbundleName, countForFrame, callback));
        }

        /// <summary>
        /// Cache entries are keyed by bundle name alone, so every asset loaded from one bundle
        /// shares a single CachedAsset. An empty assetName means the bundle's main asset, taken as
        /// the first name returned by GetAllAssetNames. Loading the bundle itself is always
        /// asynchronous; syncLoad only chooses how the asset is pulled out of the bundle. The
        /// Retain calls here are matched by AutoRelease after the callback, or by Release when the
        /// asset cannot be loaded.
        /// </summary>
        internal IEnumerator _LoadAsset<T>(object[] args, string assetbundleName, string assetName, bool syncLoad, int cacheGroup, LoadAssetRefCallback<T> callback, NeedDownloadCallback needDownloadCallback, eABLoadPriority priority) where T : UnityEngine.Object
        {
            ++s_loaded_count;
            string prefabid = assetbundleName;
            float loadtime = 0;
            // The start time is only read when IO logging is on, so the elapsed time in the end
            // log is only meaningful in that case.
            if(UnityCommon.GameLogger.sLogIO)
            {
                loadtime = Time.realtimeSinceStartup;
                Debug.LogFormat("LoadAsset Begin {0} {1} {2}", assetbundleName, assetName, loadtime);
            }

            CachedAsset assetRef = null;
            if (assetbundleName != null)
            {
                T asset = null;
                AssetBundleRef holder = null;
                AssetBundleLoadRequestBase request = null;
                bool noname = string.IsNullOrEmpty(assetName);
                // A hit here means the bundle has been loaded before, but not necessarily the
                // requested asset.
                assetRef = AssetCacheManager.GetCachedAsset(prefabid);
                if (assetRef != null)//已经缓存
                { 
                    // With no asset name, the result is kept in mainAsset rather than in the
                    // entry's name map.
                    if (noname)
                    {
                        asset = assetRef.mainAsset as T;
                        if(asset != null)
                        {
                            assetRef.Retain();
                            assetRef.AutoRelease();
                            callback( args, asset, assetRef );
                            yield break;
                        }
                        // The stale main asset is cleared so that the reload below can store a
                        // fresh one.
                        assetRef.mainAsset = null; //mainasset此时应该是被释放。assetbundle的主对象是在编辑器的build
                    }
                    else
                    {
                        asset = assetRef.GetAsset<T>(assetName);
                        if (asset != null)
                        {
                            assetRef.Retain();
                            assetRef.AutoRelease();
                            callback( args, asset, assetRef );
                            yield break;
                        }
                    }
                    // The asset was not cached but the entry still holds the bundle, so the reload
                    // skips the bundle download. This Retain is the only one taken on this path,
                    // because assetRef is no longer null further down.
                    holder = assetRef.assetBundleRef;//bundle在内存中
                    assetRef.Retain();
                }
                if (holder == null)
                {
                    bool needDownload = false;
                    request = AssetBundleCacheManager.LoadAssetBundleAsync(assetbundleName, priority, out needDownload);
                    if (request == null) {
                        Debug.LogError("Failed AssetBundleLoadAssetOperation from the AssetBundle " + assetbundleName + "."); 
                        yield break;
                    }
                    // needDownloadCallback is called before the download is awaited, so the caller
                    // can react while it runs.
                    if(needDownload && needDownloadCallback != null) {//如果是从http下载，需要回调
                        needDownloadCallback();
                    }
                    // Waiting on the request coroutine suspends this load until the bundle is
                    // ready.
                    yield return StartCoroutine(request);

                    holder = request.MainAssetBundle;
                }
                if (syncLoad)
                {
                    if (noname)
                    {
                        var names = holder.GetAllAssetNames();
                        asset = holder.LoadAsset<T>(names[0]);
                    }
                    else
                    {
                        asset = holder.LoadAsset<T>(assetName);
                    }
                }
                else
                {
                    if (noname)
                    {
                        var names = holder.GetAllAssetNames();
                        AssetBundleRequest reqAsset = holder.LoadAssetAsync<T>(names[0]);
                        yield return reqAsset;
                        asset = reqAsset.asset as T;
                    }
                    else
                    {
                        AssetBundleRequest reqAsset = holder.LoadAssetAsync<T>(assetName);
                        yield return reqAsset;
                        asset = reqAsset.asset as T;
                    }
                }
                // The bundle request is released once the asset has been extracted; from then on
                // the bundle is held through the cache entry.
                if(request != null)
                    request.AutoRelease();
                if (asset != null) {
                    // The loaded object is renamed to the bundle name, so objects loaded from
                    // different assets of one bundle end up with the same name.
                    asset.name = prefabid;  //for statistics
                    if (assetRef == null)
                    {
                        // First load of this bundle: a new cache entry is created around the
                        // bundle and retained once for this call.
                        assetRef = AssetCacheManager.CachingAsset(prefabid, holder);
                        assetRef.Retain();
                    }
                    if (noname)
                    {
                        assetRef.mainAsset = asset;
                    }
                    else
                    {
                        assetRef.AddAsset(assetName, asset);
                    }
                    if (UnityCommon.GameLogger.sLogIO)
                        Debug.LogFormat("LoadAsset End {0} {1} {2} ({3})", assetbundleName, assetName, Time.realtimeSinceStartup, Time.realtimeSinceStartup - loadtime);
                    callback.Invoke(args, asset, assetRef);
                    // AutoRelease runs after the callback, so the entry stays retained while the
                    // callback runs.
                    assetRef.AutoRelease();
                } else {
                    if(assetRef != null)
                    {
                        assetRef.Release();
                    }
                    Debug.LogWarningFormat("unable to load asset {0} {1}", assetbundleName, assetName);
                }
            }
        }

        /// <summary>
        /// Only the bundle is looked up in the cache; the sprite is found again on every call
        /// through the bundle's sprite map or by a synchronous load. The typename argument is not
        /// read in this method.
        /// </summary>
        private IEnumerator _LoadSpriteFromGroup(object[] args, string assetbundleName, string assetName, bool syncLoad, int cacheGroup, LoadAssetRefCallback<Sprite> callback, string typename, eABLoadPriority priority = eABLoadPriority.eMid)
        {
            string prefabid = assetbundleName;

            ++s_loaded_count;
            CachedAsset assetRef = null;
            if (assetbundleName != null)
            {
                AssetBundleRef holder = null;
                AssetBundleLoadRequestBase request = null;                              
                // Both callers pass 1, so this cache lookup always runs for them.
                if (cacheGroup >= 0)
                {
                    assetRef = AssetCacheManager.GetCachedAsset(prefabid);
                    if (assetRef != null) {
                        holder = assetRef.assetBundleRef;
                        assetRef.Retain();
                    }
                }
                // needDownload is filled in here, but this path never calls a download callback.
                if (holder == null) {
                    bool needDownload = false;
                    request = AssetBundleCacheManager.LoadAssetBundleAsync(assetbundleName, priority, out needDownload);
                    if (request == null) {
                        Debug.LogError("Failed AssetBundleLoadAssetOperation from the AssetBundle " + assetbundleName + "."); 
                        yield break;
                    }

                    yield return StartCoroutine(request);

                    holder = request.MainAssetBundle;
                }

                Sprite asset = null;
                if (syncLoad)
                {
                    asset = holder.LoadSpriteFromAssets(assetName);
                }
                else
                {
                    // The first asynchronous request for a bundle loads all of its sprites in one
                    // batch and builds the bundle's name-to-sprite map. Later requests only look
                    // the sprite up in that map.
                    if(holder.m_SpriteMap == null)
                    {
                        AssetBundleRequest reqAsset = holder.LoadAllAssetsAsync<Sprite>();

                        yield return reqAsset;

                        // Each loaded object is cast with 'as', so an object that is not a Sprite
                        // becomes null in the array passed to CreateSpriteMap.
                        asset = holder.CreateSpriteMap(assetName, System.Array.ConvertAll<UnityEngine.Object, Sprite>(reqAsset.allAssets, o => o as Sprite));
                    }
                    else
                    {
                        asset = holder.GetSpriteFromMap(assetName);
                    }
                }
                if(request != null)
                    request.AutoRelease();
                if (asset != null) {
                    // Unlike _LoadAsset, the sprite keeps its own name and not the bundle name.
                    asset.name = assetName; //for statistics
                    if (assetRef == null)
                    {
                        assetRef = AssetCacheManager.CachingAsset(prefabid, holder);
                        assetRef.Retain();
                    }
                    callback(args, asset, assetRef);
                    assetRef.AutoRelease();
                } else {
                    if(assetRef != null)
                    {
                        assetRef.Release();
                    }
                    Debug.LogWarningFormat("unable to load asset {0} {1}", assetbundleName, assetName);
                }
            } 
        }

        /// <summary>
        /// Always loads the bundle through AssetBundleCacheManager at high priority, without asking
        /// AssetCacheManager first. The array holds every asset of type T in the bundle.
        /// </summary>
        private IEnumerator _LoadAssetList<T>(object[] args, string assetbundleName, bool syncLoad, LoadAssetRefArrayCallback<T> callback) where T : UnityEngine.Object
        {
            string prefabid = assetbundleName;
            ++s_loaded_count;

            if (assetbundleName != null)
            {
                T[] assetList = null;
                AssetBundleRef holder = null;
                AssetBundleLoadRequestBase request = null;
                if (assetList == null) {
                    bool needDownload = false;
                    request = AssetBundleCacheManager.LoadAssetBundleAsync(assetbundleName, eABLoadPriority.eHigh, out needDownload);
                    if (request == null) {
                        Debug.LogError("Failed AssetBundleLoadAssetOperation from the AssetBundle " + assetbundleName + "."); 
                        yield break;
                    }

                    yield return StartCoroutine(request);

                    holder = request.MainAssetBundle;
                }
                if (syncLoad)
                {
                    assetList = holder.LoadAllAssets<T>();
                }
                else
                {
                    AssetBundleRequest reqAsset = holder.LoadAllAssetsAsync<T>();

                    yield return reqAsset;
                    assetList = System.Array.ConvertAll<UnityEngine.Object, T>(reqAsset.allAssets, o => o as T);
                }
                T[] asset = assetList;
                if(request != null)
                    request.AutoRelease();
                if (asset != null) {
                    // The bundle is registered as a cache entry after loading, but no Retain is
                    // taken on this path.
                    var cachedAsset = AssetCacheManager.CachingAsset(prefabid, holder);
                    callback(args, asset, cachedAsset);
                } else {
                    Debug.LogWarningFormat("unable to load asset {0}", assetbundleName);
                }
            }
        }

        /// <summary>
        /// Loads every shader in the bundle at high priority and spreads the work over frames:
        /// after every countForFrame shaders it waits for the end of the frame. For example,
        /// countForFrame 3 with 7 assets yields after the 3rd and 6th shader.
        /// </summary>
        private IEnumerator _LoadAssetShaders(object[] args, string assetbundleName, int countForFrame, LoadAssetRefArrayCallback<Shader> callback)
        {
            string prefabid = assetbundleName;
            ++s_loaded_count;
            if (assetbundleName != null)
            {
                Shader[] assetList = null;
                AssetBundleRef holder = null;
                AssetBundleLoadRequestBase request = null;
                bool needDownload = false;
                request = AssetBundleCacheManager.LoadAssetBundleAsync(assetbundleName, eABLoadPriority.eHigh, out needDownload);
                if (request == null) {
                    Debug.LogError("Failed AssetBundleLoadAssetOperation from the AssetBundle " + assetbundleName + "."); 
                    yield break;
                }

                yield return StartCoroutine(request);
                if(request != null)
                    request.AutoRelease();
                holder = request.MainAssetBundle;
                // keep holder in memory
                holder.Retain();
                var tempList = new List<Shader>();

                var assetNames = holder.GetAllAssetNames();
                for(int i = 0; i < assetNames.Length; ++i)
                {
                    var shader = holder.LoadAsset<Shader>(assetNames[i]);
                    // An asset that does not load as a Shader is skipped, so the result can have
                    // fewer entries than the bundle has assets.
                    if(shader != null)
                    {
                        tempList.Add(shader);
                    }
                    // sleep
                    if( ((i+1) % countForFrame) == 0) {
                        yield return new WaitForEndOfFrame();
                    }
                    // WarmupAllShaders is called once per asset, after each load.
                    Shader.WarmupAllShaders();
                }

                holder.AutoRelease();

                // ToArray never returns null, so the callback runs even when no shader loaded, and
                // then receives an empty array.
                assetList = tempList.ToArray();
                Shader[] asset = assetList;
                if (asset != null) {
                    var cachedAsset = AssetCacheManager.CachingAsset(prefabid, holder);
                    callback(args, asset, cachedAsset);
                } else {
                    Debug.LogWarningFormat("unable to load asset {0}", assetbundleName);
                }
            }
        }

        /// <summary>
        /// 预加载单个
        /// </summary>
        /// <param name="assetbundleName"></param>
        /// <param name="prefab"></param>
        public static void Preload(string assetbundleName,string assetName)
        {
            // Loads the asset synchronously at low priority through an empty callback; the only
            // effect is that the bundle and asset end up in the cache for later requests.
            int cacheGroup = 0;
            AssetLoader.LoadAssetAsGameObject(null,assetbundleName, assetName, true, cacheGroup, DOPreload,null,eABLoadPriority.eLow);
        }

        public static void MarkStatic(string assetbundleName, string assetName, bool flag)
        {
            // Only the bundle name is used as the key, matching how the loaders key their cache
            // entries, so the flag applies to the whole bundle and assetName is ignored.
            var id = assetbundleName;
            AssetCacheManager.MarkStatic(id, flag);
        }

        private static void DOPreload(object[] args, GameObject prefab, IAssetRef assetRef) { }

        /// <summary>
        /// The first call creates a GameObject under ManagerRoot's root that all load coroutines
        /// run on, and adds an AssetLoaderController to it. Later calls return the same instance.
        /// </summary>
        public static AssetLoader GetInstance()
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("AssetLoader");
                m_Instance = go.AddComponent<AssetLoader>();
                GameObject.DontDestroyOnLoad(go);
                go.transform.SetParent(ManagerRoot.GetRoot(), false);

                go.AddComponent<AssetLoaderController>();
            }
            return m_Instance;
        }

        /// <summary>
        /// Resolves the bundle's location through SearchAssetbundleURL and loads it synchronously
        /// from that path, blocking until done. An empty assetName returns the first asset of type
        /// T in the bundle, or null if there is none. The result is null when the bundle cannot be
        /// loaded.
        /// </summary>
        public static T LoadAssetFromFile<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
        {
            T asset = null;
            bool useSS = false;
            AssetBundleInfo bundleInfo;
            string file = AssetBundleCacheManager.Instance.SearchAssetbundleURL(assetBundleName, out useSS, out bundleInfo);

            bundleInfo = null;//https的不支持 且 下面用的isfile读取不需要这个
            AssetBundle bundle = AssetBundle.LoadFromFile(file);
            if (bundle != null)
            {
                if(string.IsNullOrEmpty(assetName))
                {
                    T[] sampleObjects = bundle.LoadAllAssets<T>();
                    if(sampleObjects != null && sampleObjects.Length > 0)
                    {
                        asset = sampleObjects[0];
                    }
                }
                else
                {
                    asset = bundle.LoadAsset<T>(assetName);
                }
                // The loaded bundle is handed to AssetBundleCacheManager so that it is tracked
                // with bundles loaded by the other paths; no CachedAsset entry is created here.
                AssetBundleCacheManager.AddToLoaded(AssetBundleRef.Create(assetBundleName, bundle));
            }
            return asset;
        }
    }
}
