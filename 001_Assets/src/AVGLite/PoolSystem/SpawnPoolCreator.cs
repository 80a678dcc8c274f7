using UnityEngine;

namespace PoolSystem
{
    // Prefab pools made in code for UI elements: a NOOP pool leaves its instances' active state alone
    // on spawn and despawn (the element hides itself) and keeps what it made.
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
