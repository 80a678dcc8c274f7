/*
 * Keeps the instances made from one prefab in two lists: live ones in _spawned and idle ones in
 * _despawned. A spawn reuses an idle instance before it instantiates a new one. When spawnPool is
 * set, that pool is told of each instance created and destroyed, so it can map instances back to
 * this PrefabPool; it also calls UpdateCull every frame. Each despawn restarts a countdown, after
 * which idle instances above cullAbove are destroyed a few at a time. SelfDestruct ends the pool
 * for good and releases its asset reference.
 */
using System.Collections.Generic;
using Loaders;
using UnityEngine;

namespace PoolSystem
{
    public class PrefabPool
    {
        public Transform prefab;
        public string prefabPoolName;
        public SpawnPool spawnPool;

        public int preloadAmount = 0;
        public bool cullDespawned = true;
        /// <summary>
        /// Number of idle instances that culling keeps; only despawned instances above this count
        /// are destroyed.
        /// </summary>
        public int cullAbove = 8;
        public float cullDelay = 30f;
        /// <summary>
        /// Caps how many instances one cull pass destroys; zero or less means no cap.
        /// </summary>
        public int cullMaxPerPass = 2;
        public bool cullSelfWhenEmpty = false;
        public bool activeWhenSpawn = true;
        // false for pools whose instances keep their active state through spawn and despawn
        public bool toggleActive = true;

        public List<Transform> _spawned = new List<Transform>();
        public List<Transform> _despawned = new List<Transform>();

        protected IAssetRef m_AssetRef;
        /// <summary>
        /// Holds the Time.time at which the next cull pass runs, or -1 while no countdown is armed.
        /// </summary>
        protected float m_CullTime = -1f;
        protected bool m_Destroyed;

        public PrefabPool()
        {
        }

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
            if (prefab != null)
            {
                prefabPoolName = prefab.name;
            }
        }

        public int totalCount
        {
            get { return _spawned.Count + _despawned.Count; }
        }

        public bool isDestroyed
        {
            get { return m_Destroyed; }
        }

        // The pool holds the loaded asset its prefab comes from while it lives.
        public void SetAssetRef(IAssetRef assetRef)
        {
            // The new reference is retained before the old one is released, so passing the
            // reference already held keeps it held rather than releasing it first.
            if (assetRef != null)
            {
                assetRef.Retain();
            }
            if (m_AssetRef != null)
            {
                m_AssetRef.Release();
            }
            m_AssetRef = assetRef;
        }

        public void CopySettings(PrefabPool from)
        {
            // Only the tuning values are copied; the prefab, name, owner and instance lists stay
            // as they are.
            preloadAmount = from.preloadAmount;
            cullDespawned = from.cullDespawned;
            cullAbove = from.cullAbove;
            cullDelay = from.cullDelay;
            cullMaxPerPass = from.cullMaxPerPass;
            cullSelfWhenEmpty = from.cullSelfWhenEmpty;
            activeWhenSpawn = from.activeWhenSpawn;
            toggleActive = from.toggleActive;
        }

        internal void Preload()
        {
            // Stops early if an instance cannot be made, so a missing prefab cannot loop forever.
            // Each new instance goes straight to _despawned through DespawnInstance, which
            // deactivates it when toggleActive is set and arms the cull countdown.
            while (totalCount < preloadAmount)
            {
                Transform t = NewInstance(Vector3.zero, Quaternion.identity);
                if (t == null)
                {
                    return;
                }
                DespawnInstance(t);
            }
        }

        Transform NewInstance(Vector3 pos, Quaternion rot)
        {
            if (prefab == null)
            {
                Debug.LogErrorFormat("PrefabPool {0}: its prefab is gone", prefabPoolName);
                return null;
            }
            GameObject go = InstanceHandler.InstantiatePrefab(prefab.gameObject, pos, rot);
            if (go == null)
            {
                return null;
            }
            Transform t = go.transform;
            if (spawnPool != null)
            {
                // Parenting keeps the world position, so the requested pos and rot survive.
                t.SetParent(spawnPool.transform, true);
                spawnPool.OnInstanceCreated(t, this);
            }
            _spawned.Add(t);
            return t;
        }

        internal Transform SpawnInstance(Vector3 pos, Quaternion rot)
        {
            Transform t = null;
            // Takes from the end, so the most recently despawned instance is reused. Entries that
            // compare equal to null, as Unity objects destroyed elsewhere do, are dropped on the
            // way.
            while (_despawned.Count > 0 && t == null)
            {
                t = _despawned[_despawned.Count - 1];
                _despawned.RemoveAt(_despawned.Count - 1);
            }
            if (t == null)
            {
                return NewInstance(pos, rot);
            }
            _spawned.Add(t);
            t.position = pos;
            t.rotation = rot;
            if (toggleActive && activeWhenSpawn)
            {
                t.gameObject.SetActive(true);
            }
            return t;
        }

        internal bool DespawnInstance(Transform t)
        {
            // An instance that is not in _spawned is refused, including one already despawned, so
            // despawning twice does nothing.
            if (!_spawned.Remove(t))
            {
                return false;
            }
            _despawned.Add(t);
            if (toggleActive)
            {
                t.gameObject.SetActive(false);
            }
            if (spawnPool != null)
            {
                t.SetParent(spawnPool.transform, false);
            }
            // Each despawn pushes the countdown back, so culling waits until cullDelay seconds
            // pass with no despawn.
            StartCullAbove();
            return true;
        }

        public bool Contains(Transform t)
        {
            return _spawned.Contains(t) || _despawned.Contains(t);
        }

        // Starts the countdown to cull the despawned instances above cullAbove.
        public void StartCullAbove()
        {
            if (cullDespawned || cullSelfWhenEmpty)
            {
                m_CullTime = Time.time + cullDelay;
            }
        }

        internal void UpdateCull()
        {
            if (m_CullTime < 0f || Time.time < m_CullTime)
            {
                return;
            }
            // Example: with 12 idle, cullAbove 8 and cullMaxPerPass 2, over is 4 and this pass
            // destroys 2. Over then becomes 2, so the countdown is armed again; the next pass
            // brings the idle count to 8 and disarms it.
            int over = _despawned.Count - cullAbove;
            if (over > 0 && cullDespawned)
            {
                DestroyDespawned(Mathf.Min(over, cullMaxPerPass > 0 ? cullMaxPerPass : over));
                over = _despawned.Count - cullAbove;
            }
            m_CullTime = over > 0 && cullDespawned ? Time.time + cullDelay : -1f;
            CheckEmpty();
        }

        // Destroys count despawned instances (all of them for -1).
        public void ClearDespawned(int count)
        {
            DestroyDespawned(count < 0 ? _despawned.Count : count);
            CheckEmpty();
        }

        /// <summary>
        /// Destroys from the front of _despawned, where the instances idle longest sit, while
        /// spawning reuses from the back. The loop stops early once the list is empty.
        /// </summary>
        void DestroyDespawned(int count)
        {
            for (int i = 0; i < count && _despawned.Count > 0; ++i)
            {
                Transform t = _despawned[0];
                _despawned.RemoveAt(0);
                if (spawnPool != null)
                {
                    spawnPool.OnInstanceDestroyed(t);
                }
                if (t != null)
                {
                    InstanceHandler.DestroyInstance(t.gameObject);
                }
            }
        }

        void CheckEmpty()
        {
            if (cullSelfWhenEmpty && totalCount == 0 && spawnPool != null)
            {
                spawnPool.RemovePrefabPool(this);
            }
        }

        internal void SelfDestruct()
        {
            // Repeat calls do nothing. Only idle instances are destroyed; spawned ones are just
            // forgotten when the lists are cleared.
            if (m_Destroyed)
            {
                return;
            }
            m_Destroyed = true;
            for (int i = 0; i < _despawned.Count; ++i)
            {
                if (_despawned[i] != null)
                {
                    InstanceHandler.DestroyInstance(_despawned[i].gameObject);
                }
            }
            _despawned.Clear();
            _spawned.Clear();
            SetAssetRef(null);
        }
    }
}
