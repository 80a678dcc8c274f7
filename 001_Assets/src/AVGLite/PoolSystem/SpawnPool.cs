/*
 * A scene component that owns a set of PrefabPools and routes spawning and despawning to them. It
 * indexes its pools by name and by prefab, and maps each instance to the pool that made it. Spawn
 * uses these indexes to find or build the pool for a prefab, and Despawn uses them to find the
 * pool for an instance. PrefabPools keep the instance map current through OnInstanceCreated and
 * OnInstanceDestroyed. Update drives each pool's culling, which can remove an emptied pool from
 * the set, and OnDestroy tears every pool down and notifies PoolManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PoolSystem
{
    public class SpawnPool : MonoBehaviour
    {
        public delegate PooledAsset PooledAssetCreator(SpawnPool pool, Transform instance);
        public delegate PrefabPool PrefabPoolCreator(Transform prefab);

        public string poolName = string.Empty;
        /// <summary>
        /// Template of tuning values that CreateConfiguredPrefabPool copies into each pool it
        /// builds.
        /// </summary>
        public PrefabPool prefabPoolConfig = new PrefabPool();
        public PooledAssetCreator pooledAssetCreator = DefaultPooledAssetCreator;
        public PrefabPoolCreator prefabPoolCreator;

        protected List<PrefabPool> m_PrefabPools = new List<PrefabPool>();
        protected Dictionary<string, PrefabPool> m_PoolsByName = new Dictionary<string, PrefabPool>();
        protected Dictionary<Transform, PrefabPool> m_PoolsByPrefab = new Dictionary<Transform, PrefabPool>();
        /// <summary>
        /// Maps each instance to the pool that owns it. Entries are added on creation and on spawn,
        /// and removed when an instance is destroyed or its pool is removed.
        /// </summary>
        protected Dictionary<Transform, PrefabPool> m_PoolOfInstance = new Dictionary<Transform, PrefabPool>();

        public static PooledAsset DefaultPooledAssetCreator(SpawnPool pool, Transform instance)
        {
            return PooledAsset.Create<PooledAsset>(pool, instance);
        }

        protected void Awake()
        {
            if (prefabPoolCreator == null)
            {
                // Spawn falls back to the same creator if this has not run yet.
                prefabPoolCreator = CreateConfiguredPrefabPool;
            }
        }

        public PrefabPool CreateConfiguredPrefabPool(Transform prefab)
        {
            var pp = new PrefabPool(prefab);
            pp.CopySettings(prefabPoolConfig);
            return pp;
        }

        public List<PrefabPool> PrefabPools
        {
            get { return m_PrefabPools; }
        }

        // instances made by this pool and not destroyed
        public int Count
        {
            get
            {
                // Counts both spawned and idle instances of every pool.
                int count = 0;
                for (int i = 0; i < m_PrefabPools.Count; ++i)
                {
                    count += m_PrefabPools[i].totalCount;
                }
                return count;
            }
        }

        public void SetupPrefabPool(PrefabPool prefabPool)
        {
            prefabPool.spawnPool = this;
            // The name falls back to the prefab's name, which is the key GetPrefabPool looks up.
            if (string.IsNullOrEmpty(prefabPool.prefabPoolName) && prefabPool.prefab != null)
            {
                prefabPool.prefabPoolName = prefabPool.prefab.name;
            }
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool.spawnPool != this)
            {
                SetupPrefabPool(prefabPool);
            }
            // Adding the same pool object twice is ignored.
            if (m_PrefabPools.Contains(prefabPool))
            {
                return;
            }
            // A pool whose name is taken is refused with a warning, even though it already points
            // at this SpawnPool. A null name is allowed, but such a pool cannot be found by name.
            if (prefabPool.prefabPoolName != null && m_PoolsByName.ContainsKey(prefabPool.prefabPoolName))
            {
                Debug.LogWarningFormat("SpawnPool {0}: a prefab pool named {1} exists already", poolName, prefabPool.prefabPoolName);
                return;
            }
            m_PrefabPools.Add(prefabPool);
            if (prefabPool.prefabPoolName != null)
            {
                m_PoolsByName[prefabPool.prefabPoolName] = prefabPool;
            }
            // The first pool added for a prefab is the one Spawn finds; a later pool with the same
            // prefab is listed but not indexed.
            if (prefabPool.prefab != null && !m_PoolsByPrefab.ContainsKey(prefabPool.prefab))
            {
                m_PoolsByPrefab[prefabPool.prefab] = prefabPool;
            }
            // Reached only for pools that were registered, so refused pools create no instances.
            prefabPool.Preload();
        }

        public void RemovePrefabPool(PrefabPool prefabPool)
        {
            if (!m_PrefabPools.Remove(prefabPool))
            {
                return;
            }
            PrefabPool named;
            // Entries are removed only if they point at this pool, so another pool sharing its
            // name or prefab keeps its entry.
            if (prefabPool.prefabPoolName != null && m_PoolsByName.TryGetValue(prefabPool.prefabPoolName, out named) && named == prefabPool)
            {
                m_PoolsByName.Remove(prefabPool.prefabPoolName);
            }
            PrefabPool byPrefab;
            if (prefabPool.prefab != null && m_PoolsByPrefab.TryGetValue(prefabPool.prefab, out byPrefab) && byPrefab == prefabPool)
            {
                m_PoolsByPrefab.Remove(prefabPool.prefab);
            }
            // Keys are collected first because a Dictionary cannot be changed while it is being
            // enumerated.
            var gone = new List<Transform>();
            foreach (var pair in m_PoolOfInstance)
            {
                if (pair.Value == prefabPool)
                {
                    gone.Add(pair.Key);
                }
            }
            for (int i = 0; i < gone.Count; ++i)
            {
                m_PoolOfInstance.Remove(gone[i]);
            }
            // SelfDestruct destroys only idle instances; spawned ones stay in the scene, no longer
            // mapped to any pool.
            prefabPool.SelfDestruct();
        }

        public PrefabPool GetPrefabPool(string prefabPoolName)
        {
            PrefabPool pp;
            if (prefabPoolName != null && m_PoolsByName.TryGetValue(prefabPoolName, out pp))
            {
                return pp;
            }
            return null;
        }

        /// <summary>
        /// True when a pool of that name exists; no prefab is returned.
        /// </summary>
        public bool GetPrefab(string prefabPoolName)
        {
            return GetPrefabPool(prefabPoolName) != null;
        }

        public bool GetPrefab(string prefabPoolName, out Transform prefab)
        {
            PrefabPool pp = GetPrefabPool(prefabPoolName);
            prefab = pp != null ? pp.prefab : null;
            // Also false when the pool exists but its prefab is null or its object has been
            // destroyed.
            return prefab != null;
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            if (prefab == null)
            {
                Debug.LogErrorFormat("SpawnPool {0}: no prefab to spawn", poolName);
                return null;
            }
            PrefabPool pp;
            // A pool that has already self-destructed is replaced by building a new one.
            if (!m_PoolsByPrefab.TryGetValue(prefab, out pp) || pp.isDestroyed)
            {
                pp = (prefabPoolCreator ?? CreateConfiguredPrefabPool)(prefab);
                // Example: a second prefab also named Orc gets the pool name Orc# followed by its
                // instance ID, so its name no longer clashes.
                if (GetPrefabPool(pp.prefabPoolName) != null)
                {
                    pp.prefabPoolName = pp.prefabPoolName + "#" + prefab.GetInstanceID();
                }
                SetupPrefabPool(pp);
                CreatePrefabPool(pp);
            }
            Transform t = pp.SpawnInstance(pos, rot);
            if (t != null)
            {
                // Recorded for reused instances too; new ones were already mapped by
                // OnInstanceCreated.
                m_PoolOfInstance[t] = pp;
            }
            return t;
        }

        internal void OnInstanceCreated(Transform instance, PrefabPool prefabPool)
        {
            m_PoolOfInstance[instance] = prefabPool;
        }

        internal void OnInstanceDestroyed(Transform instance)
        {
            m_PoolOfInstance.Remove(instance);
        }

        public bool IsSpawned(Transform instance)
        {
            PrefabPool pp;
            // Idle instances return false, because the pool must still list the instance as
            // spawned.
            return instance != null && m_PoolOfInstance.TryGetValue(instance, out pp) && pp._spawned.Contains(instance);
        }

        // Takes an instance back; false if this pool did not spawn it.
        public bool Despawn(Transform instance)
        {
            PrefabPool pp;
            // Returns false for an instance this pool has not mapped. For a mapped one, it returns
            // false only if its pool already holds it idle.
            if (instance == null || !m_PoolOfInstance.TryGetValue(instance, out pp))
            {
                return false;
            }
            return pp.DespawnInstance(instance);
        }

        public void SetCullDelayTimeForPrefabPool(float time)
        {
            // Pools built from now on by CreateConfiguredPrefabPool and all current pools get the
            // new delay. An armed countdown keeps its old deadline until it is next armed.
            prefabPoolConfig.cullDelay = time;
            for (int i = 0; i < m_PrefabPools.Count; ++i)
            {
                m_PrefabPools[i].cullDelay = time;
            }
        }

        public void ClearDespawned(int count)
        {
            // A copy is walked because a pool's ClearDespawned can remove that pool from
            // m_PrefabPools when cullSelfWhenEmpty is set.
            var pools = m_PrefabPools.ToArray();
            for (int i = 0; i < pools.Length; ++i)
            {
                pools[i].ClearDespawned(count);
            }
        }

        protected void Update()
        {
            // Walks backwards because UpdateCull can remove the current pool from the list, which
            // would make a forward loop skip the next one. The bound check guards against the list
            // having shrunk further.
            for (int i = m_PrefabPools.Count - 1; i >= 0; --i)
            {
                if (i < m_PrefabPools.Count)
                {
                    m_PrefabPools[i].UpdateCull();
                }
            }
        }

        protected void OnDestroy()
        {
            // Pools are destroyed before the maps are cleared, and PoolManager is notified last.
            var pools = m_PrefabPools.ToArray();
            for (int i = 0; i < pools.Length; ++i)
            {
                pools[i].SelfDestruct();
            }
            m_PrefabPools.Clear();
            m_PoolsByName.Clear();
            m_PoolsByPrefab.Clear();
            m_PoolOfInstance.Clear();
            PoolManager.OnSpawnPoolDestroyed(this);
        }
    }
}
