/*
 * Routes every pool instantiation and destruction through optional static delegates. When none is
 * set it falls back to Unity's Object.Instantiate and Object.Destroy, so a caller can swap in its
 * own creation or teardown for all pools at once.
 */
using UnityEngine;

namespace PoolSystem
{
    public static class InstanceHandler
    {
        public delegate GameObject InstantiateDelegate(GameObject prefab, Vector3 pos, Quaternion rot);
        public delegate void DestroyDelegate(GameObject instance);

        public static InstantiateDelegate InstantiateDelegates;
        public static DestroyDelegate DestroyDelegates;

        internal static GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            // If several delegates are combined, all of them run and the last one's return value
            // is used.
            if (InstantiateDelegates != null)
            {
                return InstantiateDelegates(prefab, pos, rot);
            }
            return Object.Instantiate(prefab, pos, rot);
        }

        internal static void DestroyInstance(GameObject instance)
        {
            if (DestroyDelegates != null)
            {
                DestroyDelegates(instance);
                return;
            }
            Object.Destroy(instance);
        }
    }
}
