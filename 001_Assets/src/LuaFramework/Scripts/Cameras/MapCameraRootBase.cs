/*
 * Camera root component that finds its child camera when none is assigned. It clears the global
 * GameFrame.mainMapCameraRoot when it is the one being destroyed.
 */
using UnityEngine;
using Framework;

namespace Cameras
{
    public class MapCameraRootBase : MonoBehaviour, IMapCameraRoot
    {
        public Camera ChildCamera;

        public Camera mapCamera
        {
            get { return ChildCamera; }
        }

        protected virtual void Awake()
        {
            if (ChildCamera == null)
            {
                ChildCamera = GetComponentInChildren<Camera>();
            }
        }

        protected virtual void OnDestroy()
        {
            // Clears the global only while it still points at this object, so a newer root is
            // kept.
            if (ReferenceEquals(GameFrame.mainMapCameraRoot, this))
            {
                GameFrame.mainMapCameraRoot = null;
            }
        }

        // Takes the view over from where the given camera stands (when switching back to this root).
        protected virtual void ResetCameraFromTransform(Camera camera)
        {
            // Without a child camera, the root's own transform is moved instead.
            Transform t = ChildCamera != null ? ChildCamera.transform : transform;
            t.position = camera.transform.position;
            t.rotation = camera.transform.rotation;
        }
    }
}
