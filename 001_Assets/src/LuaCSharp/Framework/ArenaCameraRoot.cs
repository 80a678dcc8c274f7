/*
 * On Start, registers itself as GameFrame's main map camera root, exposing arenaCamera, and
 * remembers the previous root. On destroy, it clears that slot and restores the previous root if
 * there was one.
 */
#pragma warning disable ("CS0618")

using UnityEngine;
using Framework;

namespace Framework
{
    // 竞技场专用场景
    // 相机 
    public class ArenaCameraRoot : MonoBehaviour, IMapCameraRoot
    {
        public Camera arenaCamera;

        IMapCameraRoot lastMapCameraRoot;

        public Camera mapCamera
        {
            get
            {
                return arenaCamera;
            }
        }

        void Start()
        {
            lastMapCameraRoot = GameFrame.mainMapCameraRoot;
            GameFrame.mainMapCameraRoot = this;
        }

        void OnDestroy()
        {
            GameFrame.mainMapCameraRoot = null;
            if (lastMapCameraRoot != null)
            {
                GameFrame.mainMapCameraRoot = lastMapCameraRoot;
            }
        }

    }
}
