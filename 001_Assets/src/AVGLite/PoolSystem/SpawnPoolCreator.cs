/*
 * Builds prefab pools that only track instances: no preloading, no culling and no active-state
 * toggling on spawn or despawn.
 */
using UnityEngine;

namespace PoolSystem
{
    public static class SpawnPoolCreator
    {
        public static PrefabPool CreateNOOPPrefabPool(Transform prefab)
        {
            var pp = new PrefabPool(prefab);
            pp.toggleActive = false;
            pp.cullDespawned = false;
            pp.cullSelfWhenEmpty = false;
            pp.preloadAmount = 0;
            return pp;
        }
    }
}
