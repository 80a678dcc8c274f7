/*
 * Lazily created singleton whose one method frees memory in steps. It trims despawned pooled
 * instances, optionally drops the empty prefab pools of the named spawn pools, then asks the
 * engine to unload unreferenced assets and runs a garbage collection.
 */
using PoolSystem;

public class AssetClearController
{
    static AssetClearController s_Instance;

    public static AssetClearController Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new AssetClearController();
            }
            return s_Instance;
        }
    }

    public void ClearAssetImmediate(int cullCountInPool, bool cullSelf, string[] cullSelfPoolNames)
    {
        PoolManager.ClearDespawned(cullCountInPool);
        if (cullSelf && cullSelfPoolNames != null)
        {
            for (int i = 0; i < cullSelfPoolNames.Length; ++i)
            {
                // Unknown pool names are skipped rather than raising an error.
                if (!PoolManager.HasSpawnPool(cullSelfPoolNames[i]))
                {
                    continue;
                }
                SpawnPool pool = PoolManager.GetSpawnPool(cullSelfPoolNames[i]);
                // The list is copied to an array first, because removing prefab pools while
                // walking the live list would change it under the loop.
                PrefabPool[] prefabPools = pool.PrefabPools.ToArray();
                for (int j = 0; j < prefabPools.Length; ++j)
                {
                    if (prefabPools[j].totalCount == 0)
                    {
                        pool.RemovePrefabPool(prefabPools[j]);
                    }
                }
            }
        }
        // The unload runs after the pools have let go of their instances, so those assets can
        // count as unreferenced.
        ReleaseAssetController.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
