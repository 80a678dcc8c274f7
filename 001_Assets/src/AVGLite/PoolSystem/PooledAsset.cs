/*
 * Component attached to a spawned instance that tracks whether the instance is out of its
 * SpawnPool and hands it back on Despawn. Create attaches or reuses the component. It runs
 * OnCreate the first time or when the pool has changed, and Respawn otherwise.
 */
using UnityEngine;

namespace PoolSystem
{
    public class PooledAsset : PooledAssetBase
    {
        protected SpawnPool mSpawnPool;
        protected bool mCreated;

        public SpawnPool spawnPool
        {
            get { return mSpawnPool; }
        }

        public bool IsSpawned { get; private set; }

        public static T Create<T>(SpawnPool pool, Transform t) where T : PooledAsset
        {
            if (t == null)
            {
                return null;
            }
            T asset = t.GetComponent<T>();
            if (asset == null)
            {
                asset = t.gameObject.AddComponent<T>();
            }
            asset.IsSpawned = true;
            // Example: an instance first made for pool A and later taken from pool B runs OnCreate
            // again with B.
            if (!asset.mCreated || asset.mSpawnPool != pool)
            {
                asset.mCreated = true;
                asset.OnCreate(pool);
            }
            else
            {
                asset.Respawn();
            }
            return asset;
        }

        protected virtual void OnCreate(SpawnPool pool)
        {
            mSpawnPool = pool;
        }

        public virtual void Respawn()
        {
        }

        public virtual void Despawn()
        {
            if (!IsSpawned)
            {
                return;
            }
            IsSpawned = false;
            // If the pool refuses the instance, or the application is quitting, the object is
            // destroyed instead of pooled.
            if (mSpawnPool != null && !IsApplicationQuited && mSpawnPool.Despawn(transform))
            {
                return;
            }
            Destroy(gameObject);
        }

        public void SetRendererLayer(int layer)
        {
            Transform[] all = GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < all.Length; ++i)
            {
                all[i].gameObject.layer = layer;
            }
        }
    }
}
