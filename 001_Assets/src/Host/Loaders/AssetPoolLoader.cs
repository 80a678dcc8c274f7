/*
 * Spawns GameObjects from named spawn pools, loading the prefab through AssetLoader the first time
 * a prefab is requested in a pool. A prefab is identified by its bundle name followed directly by
 * its asset name, or by the bundle name alone when the asset name is empty. s_Cache records which
 * prefabs per pool should stay pooled. The cache settings are applied at once when the prefab pool
 * exists, or later by CreatePrefabPool when it is created. ClearCache and ClearAllCache give those
 * prefab pools back the spawn pool's own culling settings.
 */
using System.Collections.Generic;
using AssetBundleBuilder;
using PoolSystem;
using UnityEngine;

namespace Loaders
{
    public static class AssetPoolLoader
    {
        public static int PoolCullDelay = 30;
        /// <summary>
        /// Maps a spawn pool name to the prefab names marked for caching in that pool. A name can
        /// be listed before its prefab pool exists.
        /// </summary>
        public static Dictionary<string, HashSet<string>> s_Cache = new Dictionary<string, HashSet<string> >();

        /// <summary>
        /// When the pool already holds the prototype, an instance is spawned at the prototype's
        /// local position and rotation with its local scale. The callback then runs synchronously
        /// and true is returned, so no asset load is needed.
        /// </summary>
        private static bool IsPrefabPoolExists(object[] args, string tagname, string prefabName, LoadSpawnPoolCallback callback)
        {
            SpawnPool pool = PoolManager.GetSpawnPool(tagname);
            if(pool != null)
            {
                Transform protoType;
                if(pool.GetPrefab(prefabName, out protoType))
                {
                    var target = protoType.transform;
                    Transform t = pool.Spawn(target, target.localPosition, target.localRotation);
                    t.localScale = protoType.transform.localScale;
                    callback(args, pool.pooledAssetCreator(pool, t));
                    return true;
                }
            }
            return false;
        }
        
        public static SpawnPool GetSpawnPool(string tagname)
        {
            SpawnPool sp = PoolManager.GetSpawnPool(tagname);

            return sp;
        }

        /// <summary>
        /// Returns null and changes nothing when the prefab is already registered in the spawn
        /// pool. Otherwise it builds the prefab pool, applies any cache marking recorded earlier in
        /// s_Cache, and attaches the asset reference before creating the pool.
        /// </summary>
        private static PrefabPool CreatePrefabPool(SpawnPool pool, string prefabName
                                                             ,Transform newPrefab, IAssetRef assetRef)
        {
            if (!pool.GetPrefab(prefabName))
            {
                PrefabPool prefabPool = pool.prefabPoolCreator(newPrefab);
                prefabPool.prefabPoolName = prefabName;
                pool.SetupPrefabPool(prefabPool);
                HashSet<string> cached = null;
                if(s_Cache.TryGetValue(pool.poolName, out cached) && cached.Contains(prefabName))
                {
                    MarkCache(prefabPool);
                }
                prefabPool.SetAssetRef(assetRef);
                pool.CreatePrefabPool(prefabPool);
                return prefabPool;
            }
            return null;
        }

        public static void SpawnGameObject(object[] args, string poolname
                                                        , string assetbundleName, string assetName
                                                        , bool syncLoad, LoadSpawnPoolCallback callback, NeedDownloadCallback needDownloadCallback
                                                        , eABLoadPriority prority = eABLoadPriority.eMid)
        {
            // For example, bundle "ui/hud" with asset "icon" gives the prefab name "ui/hudicon".
            string prefabName = string.IsNullOrEmpty(assetName) ?  assetbundleName : assetbundleName + assetName;
            bool exists = IsPrefabPoolExists(args, poolname, prefabName, callback);
            if(exists)
            {
                return;
            }
            int cacheGroup = 1;
            // This runs once the asset is loaded. If a second load of the same prefab finished
            // first, CreatePrefabPool returns null, but the spawn below still goes ahead.
            LoadAssetRefCallback<GameObject> onLoadAsset = (object[] input_args, GameObject prefab, IAssetRef assetRef) =>
            {
                if (prefab != null)
                {
                    SpawnPool sp = GetSpawnPool(poolname);
                    Transform newPrefab = prefab.transform;
                    PrefabPool pool = CreatePrefabPool(sp, prefabName, newPrefab, assetRef);
                    Transform t = sp.Spawn(newPrefab, newPrefab.localPosition, newPrefab.localRotation);
                    t.localScale = prefab.transform.localScale;
                    callback(input_args, sp.pooledAssetCreator(sp, t));
                }
                else
                {
                    Debug.LogErrorFormat("unable to spawn {0}", prefabName);
                }
            };

            AssetLoader.LoadAssetAsGameObject(args, assetbundleName, assetName, syncLoad, cacheGroup, onLoadAsset, needDownloadCallback, prority);
        }
        
        public static void Preload(string poolname, string assetbundleName, string assetName)
        {
            // SetCache returns true when the prefab pool already exists; that pool is marked in
            // place and no load or spawn is made.
            if(SetCache(poolname, assetbundleName, assetName, true))
            {
                return;
            }
            // The load is synchronous at low priority, and PreloadCallback despawns the instance
            // right away, so the pool ends up holding it unused.
            SpawnGameObject(null, poolname, assetbundleName, assetName, true, PreloadCallback, null, eABLoadPriority.eLow);
        }

        
        public static void Preload(string poolname, string assetbundleName, string assetName, LoadSpawnPoolCallback callback)
        {
            if(SetCache(poolname, assetbundleName, assetName, true))
            {
                return;
            }
            SpawnGameObject(null, poolname, assetbundleName, assetName, true, callback, null, eABLoadPriority.eLow);            
        }


        /// <summary>
        /// Returns the preloaded instance to its pool.
        /// </summary>
        public static void PreloadCallback(object[] input_args, PooledAsset asset)
        {
            asset.Despawn();
        }
        
        /// <summary>
        /// Restores the default culling settings for each prefab listed for this pool, then drops
        /// the pool's entry. Prefabs whose pool is gone are simply skipped.
        /// </summary>
        public static void ClearCache(string poolname)
        {
            SpawnPool sp = GetSpawnPool(poolname);
            HashSet<string> cached = null;
            if(s_Cache.TryGetValue(poolname, out cached))
            {
                foreach( var prefabName in cached)
                {
                    var pp = sp != null ? sp.GetPrefabPool(prefabName) : null;
                    if(pp != null)
                    {
                        UnMarkCache(sp, pp);
                    }
                }
                s_Cache.Remove(poolname);
            }  
        }

        public static void ClearAllCache()
        {
            foreach(var result in s_Cache)
            {
                var sp  = GetSpawnPool(result.Key);
                var cached = result.Value;
                foreach( var prefabName in cached)
                {
                    var pp = sp != null ? sp.GetPrefabPool(prefabName) : null;
                    if(pp != null)
                    {
                        UnMarkCache(sp, pp);
                    }
                }
            }
            // The dictionary is cleared after the loop because removing entries while enumerating
            // it would throw.
            s_Cache.Clear();
        }

        /// <summary>
        /// Adds or removes the prefab in the pool's set, creating the set on first use, and applies
        /// or removes the marking on an existing prefab pool. Returns whether that prefab pool
        /// already existed.
        /// </summary>
        public static bool SetCache(string poolname, string assetbundleName, string assetName, bool flag)
        {
            HashSet<string> cached = null;
            if(!s_Cache.TryGetValue(poolname, out cached))
            {
                cached = new HashSet<string>();
                s_Cache.Add(poolname, cached);
            }
            SpawnPool sp = GetSpawnPool(poolname);

            string prefabName = string.IsNullOrEmpty(assetName) ?  assetbundleName : assetbundleName + assetName;
            PrefabPool pp = sp.GetPrefabPool(prefabName);
            if(pp != null)
            {
                if(flag)
                {
                    MarkCache(pp);
                }
                else
                {
                    UnMarkCache(sp, pp);
                }
            }
            if(flag)
            {
                cached.Add(prefabName);
            }
            else
            {
                cached.Remove(prefabName);
            }
            return pp != null;
        }

        /// <summary>
        /// Keeps the prefab pool from removing itself when it becomes empty, and sets its cull
        /// limit to 1.
        /// </summary>
        public static void MarkCache(PrefabPool pool)
        {
            pool.cullAbove = 1;
            pool.cullSelfWhenEmpty = false;
        }

        /// <summary>
        /// Copies the spawn pool's configured cull settings back onto the prefab pool and starts
        /// culling right away.
        /// </summary>
        public static void UnMarkCache(SpawnPool sp, PrefabPool pp)
        {
            pp.cullAbove = sp.prefabPoolConfig.cullAbove;
            pp.cullSelfWhenEmpty = sp.prefabPoolConfig.cullSelfWhenEmpty;
            pp.StartCullAbove();
        }

        public static void PoolAssetCleanup()
        {
        }

        /// <summary>
        /// Returns null when no spawn pool has that name, and otherwise whatever the spawn pool
        /// returns for the prefab name.
        /// </summary>
        public static PrefabPool GetPrefabPoolByName(string spawnPoolName, string prefabPoolName)
        {
            SpawnPool spanwPool = GetSpawnPool(spawnPoolName);
            if (spanwPool == null)
            {
                return null;
            }
            return spanwPool.GetPrefabPool(prefabPoolName);
        }
    }
}
