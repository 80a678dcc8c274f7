/*
 * Caps clone work per frame with a shared counter that LateUpdate resets each frame; NeedWait
 * reports true once it exceeds the cap (17 with the default 16), and Awake routes pool
 * instantiation through CloneUtility.CloneGameObject.
 */
using UnityEngine;

namespace Loaders
{
    public class AssetLoaderController : MonoBehaviour
    {
        public static int s_UpdateCloneCount = 0;
        public static int s_MaxCloneCountPreUpdate = 16;

        public static bool NeedWait()
        {
            return s_UpdateCloneCount > s_MaxCloneCountPreUpdate;
        }

        void Awake()
        {
            PoolSystem.InstanceHandler.InstantiateDelegates = new PoolSystem.InstanceHandler.InstantiateDelegate(CloneUtility.CloneGameObject);
        }

        void LateUpdate()
        {
            s_UpdateCloneCount = 0;
        }
    }
}
