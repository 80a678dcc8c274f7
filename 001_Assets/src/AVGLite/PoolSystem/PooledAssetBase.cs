/*
 * Base MonoBehaviour with overridable Awake and OnDestroy and a quitting flag that PooledAsset
 * checks.
 */
using UnityEngine;

namespace PoolSystem
{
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
