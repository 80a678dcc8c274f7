/*
 * Wraps one loaded Unity AssetBundle under its bundle name and ties its lifetime to the reference
 * count inherited from Common.RefObject. Loaders build it through Create and register it with
 * AssetBundleCacheManager themselves. Dependency links are added while the bundle is still being
 * set up, before SetComplete. When DeleteSelf runs, it unloads the bundle, removes it from the
 * cache manager's loaded set and calls Release on each stored dependency. The asset access methods
 * forward to the wrapped bundle, and asset names and sprites are cached on first use.
 */
namespace AssetBundleBuilder
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// AssetBundle 有一个引用计数系统，如果计数为？0 就会被释放
    /// </summary>
    public class AssetBundleRef : Common.RefObject, Common.IDObject
    {
        public string[] m_allAssetNames;

        public string m_AssetBundleName;

        public AssetBundle m_AssetBundle;         // 每个 AssetBundle 自身

        /// <summary>
        /// Sprite name to sprite lookup. It stays null until LoadSpriteFromAssets or
        /// CreateSpriteMap builds it, and DeleteSelf sets it back to null.
        /// </summary>
        public Dictionary<string, Sprite> m_SpriteMap;

        // 所有依赖自己的 AssetBundle 
        protected List<AssetBundleRef> m_Dependencies = null;

        /// <summary>
        /// Set by SetComplete. After that, AddDependency and LoadDependency still add their entry,
        /// but they log an error first.
        /// </summary>
        internal bool m_IsComplete = false;

        /// <summary>
        /// Guards DeleteSelf, so a second call returns at once and does not unload the bundle or
        /// release dependencies twice.
        /// </summary>
        protected bool m_IsDeleted = false;

        public string id
        {
            get
            {
                return m_AssetBundleName;
            }
        }

        /// <summary>
        /// 如果这个对象正在异步加载？引用计数不进行 Dereference
        /// </summary>
        /// <value>The async load ref.</value>
        public int asyncLoadRef 
        {
            get;
            set;
        }

        /// <summary>
        /// 约定五分钟过期
        /// </summary>
        public static float s_EXPIRE_TIME = 300;

        protected AssetBundleRef()
        {
        }

        /// <summary>
        /// A null bundle is logged as an error, but the object is still built and holds null in
        /// m_AssetBundle.
        /// </summary>
        protected AssetBundleRef(string name, AssetBundle bundle)
        {
            if(bundle == null)
            {
                Debug.LogError("AssetBundleRef() m_AssetBundle == null " + name);
            }
            m_AssetBundleName = name;
            m_AssetBundle = bundle;
        }

        ~AssetBundleRef()
        {
        }

        /// <summary>
        /// The only public way to build an instance, since both constructors are protected. It
        /// registers the ref nowhere, so callers add it to AssetBundleCacheManager themselves.
        /// </summary>
        public static AssetBundleRef Create(string name, AssetBundle bundle)
        {
            AssetBundleRef retVal = new AssetBundleRef(name, bundle);
            return retVal;
        }

        protected void TryDeleteSelf()
        {
            if(m_ReferencedCount == 0)
            {
                DeleteSelf();
            }
        }

        protected override void DeleteSelf()
        {
            /// AssetBundle.Unload() will seriously mislead us that we can reload something from it after unloaded!
            /// if the reference count == 0, no asset inside this assetbundle should be alive. 
            /// If we hold the assetbundle and want to reload it, we should use "resource path" directly with UnityEngine.Object.Load to reload it!
    
            if (m_IsDeleted)
            {
                return;
            }
            m_SpriteMap = null;
            m_IsDeleted = true;
            // While the cache manager is torn down, the bundle is neither unloaded nor removed
            // from the loaded set. Only the sprite map is dropped, and dependencies are still
            // released below.
            if (!AssetBundleCacheManager.IsDestroyed)
            {
                // Unload(false) frees the bundle's data but leaves assets already loaded from it
                // alive. Clearing the field means the ref no longer points at the bundle.
                m_AssetBundle.Unload(false);
                m_AssetBundle = null;
                AssetBundleCacheManager.RemoveFromLoaded(this);
            }

            if (m_Dependencies != null)
            {
                foreach (AssetBundleRef dep in m_Dependencies)
                {
                    dep.Release();
                }
            }
        }

        /// <summary>
        /// 告诉 AssetBundle ?? ??引用 ?我
        /// </summary>
        /// <param name="holder">Holder.</param>
        internal void AddDependency(AssetBundleRef holder)
        {
            if(m_IsComplete)
            {
                Debug.LogError("AddDependency fuck up");
            }
            if(m_Dependencies == null)
            {
                m_Dependencies = new List<AssetBundleRef>();
            }

            // Calling Retain before storing keeps the holder alive until this bundle's DeleteSelf
            // releases it.
            holder.Retain();
            m_Dependencies.Add(holder);
        }

        /// <summary>
        /// preload prefab, but not finished, and guaranttee to load dependencies
        /// </summary>
        /// <param name="holder">Holder.</param>
        internal void LoadDependency(AssetBundleRef holder)
        {
            if(m_IsComplete)
            {
                Debug.LogError("LoadDependency fuck up");
            }
            if(m_Dependencies == null)
            {
                m_Dependencies = new List<AssetBundleRef>();
            }

            // A null holder is skipped. Unlike AddDependency, the holder is stored without a
            // Retain call.
            if(holder != null)
            {
                m_Dependencies.Add(holder);
            }
        }

        internal void SetComplete()
        {
            m_IsComplete = true;
        }

        internal bool IsComplete()
        {
            return m_IsComplete;
        }



        public string[] GetAllAssetNames()
        {
            if (m_allAssetNames == null)
            {
                m_allAssetNames = m_AssetBundle.GetAllAssetNames();
            }
            return m_allAssetNames;
        }

        public T LoadAsset<T>(string name) where T : UnityEngine.Object
        {
            var retVal = m_AssetBundle.LoadAsset<T>(name);

            return retVal;
        }

        /// <summary>
        /// The first call loads every sprite in the bundle and builds the map through
        /// CreateSpriteMap. Later calls only look the name up, and a missing name yields null
        /// because TryGetValue leaves spr at its default.
        /// </summary>
        public Sprite LoadSpriteFromAssets(string assetName)
        {
            if (m_SpriteMap == null)
            {
                Sprite[] assets = m_AssetBundle.LoadAllAssets<Sprite>();
                return CreateSpriteMap(assetName, assets);
            }
            else
            {
                Sprite spr;
                if (m_SpriteMap.TryGetValue(assetName, out spr))
                    return spr;

                return spr;
            }
        }

        /// <summary>
        /// Replaces any existing map with one built from assets, then looks up assetName.
        /// Dictionary.Add throws if two sprites share a name. Example: sprites a and b with
        /// assetName c give a two-entry map and return null.
        /// </summary>
        public Sprite CreateSpriteMap(string assetName, Sprite[] assets)
        {
            m_SpriteMap = new Dictionary<string, Sprite>();
            for (int i = 0; i < assets.Length; ++i)
            {
                m_SpriteMap.Add(assets[i].name, assets[i]);
            }
            Sprite spr;
            if (m_SpriteMap.TryGetValue(assetName, out spr))
                return spr;

            return null;
        }

        /// <summary>
        /// The map must already be built by LoadSpriteFromAssets or CreateSpriteMap; while
        /// m_SpriteMap is null the lookup throws.
        /// </summary>
        public Sprite GetSpriteFromMap(string assetName)
        {
            Sprite spr;
            if (m_SpriteMap.TryGetValue(assetName, out spr))
            {
                return spr;
            }
            else
            {
                return null;
            }
        }

        public UnityEngine.Object[] LoadAllAssets()
        {
            UnityEngine.Object[] retVal = m_AssetBundle.LoadAllAssets();

            return retVal;
        }

        public T[] LoadAllAssets<T>() where T : UnityEngine.Object
        {
            T[] retVal = m_AssetBundle.LoadAllAssets<T>();

            return retVal;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return m_AssetBundle.LoadAssetAsync<T>(name);
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return m_AssetBundle.LoadAllAssetsAsync();
        }

        public AssetBundleRequest LoadAllAssetsAsync<T>()
        {
            return m_AssetBundle.LoadAllAssetsAsync<T>();
        }
    }
}
