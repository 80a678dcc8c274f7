using UnityEngine;

namespace PoolSystem
{
    // Base of the components that pools hand out. Once the application quits, despawned objects are
    // no longer put back (the pools are going away with everything else).
    public class PooledAssetBase : MonoBehaviour
    {
        public static bool IsApplicationQuited = false;

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
