/*
 * Keeps a name-keyed registry of SpawnPool components and creates each one on first request as a
 * child of one shared root object that survives scene loads. A registry entry whose pool has been
 * destroyed counts as missing, so the next request builds a fresh pool under the same name. A
 * pool's OnDestroy calls back into OnSpawnPoolDestroyed to drop its entry, and ClearDespawned
 * passes the request to every registered pool that is still alive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PoolSystem
{
    public static class PoolManager
    {
        static readonly Dictionary<string, SpawnPool> s_Pools = new Dictionary<string, SpawnPool>();
        static Transform s_Root;

        public static SpawnPool GetSpawnPool(string poolName)
        {
            if (poolName == null)
            {
                return null;
            }
            SpawnPool pool;
            // Unity's null check makes a destroyed pool fail here, so it is replaced below.
            if (s_Pools.TryGetValue(poolName, out pool) && pool != null)
            {
                return pool;
            }
            if (s_Root == null)
            {
                GameObject root = new GameObject("PoolManager");
                Object.DontDestroyOnLoad(root);
                s_Root = root.transform;
            }
            GameObject go = new GameObject(poolName);
            go.transform.SetParent(s_Root, false);
            pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            go.AddComponent<SpawnPoolInfo>().pool = pool;
            s_Pools[poolName] = pool;
            return pool;
        }

        public static bool HasSpawnPool(string poolName)
        {
            SpawnPool pool;
            return poolName != null && s_Pools.TryGetValue(poolName, out pool) && pool != null;
        }

        // Destroys count despawned instances of every prefab pool (all of them for -1).
        public static void ClearDespawned(int count = -1)
        {
            var pools = new List<SpawnPool>(s_Pools.Values);
            for (int i = 0; i < pools.Count; ++i)
            {
                if (pools[i] != null)
                {
                    pools[i].ClearDespawned(count);
                }
            }
        }

        internal static void OnSpawnPoolDestroyed(SpawnPool pool)
        {
            SpawnPool current;
            // Only the pool currently registered under the name is removed, so a destroyed old
            // pool cannot evict its replacement.
            if (pool.poolName != null && s_Pools.TryGetValue(pool.poolName, out current) && ReferenceEquals(current, pool))
            {
                s_Pools.Remove(pool.poolName);
            }
        }
    }
}
