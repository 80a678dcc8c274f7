/*
 * Each LateUpdate, when a map camera exists, turns this object to the camera's yaw plus
 * AngleOffset with pitch and roll set to zero. The object thus keeps the camera's horizontal
 * heading, and mCamera is overwritten from GameFrame every frame.
 */
namespace Common
{
    using UnityEngine;

    using ActorSystem;

    /// <summary>
    /// A workaround for Render Image Effect
    /// </summary>
    public class CameraLookAtXZLocker : MonoBehaviour
    {
        [SerializeField]
        public float AngleOffset = 0;

        [SerializeField]
        public Camera mCamera;

        void LateUpdate()
        {
            if (!GameFrame.hasMapCamera) return;
            mCamera = GameFrame.mainMapCamera;
            float y = mCamera.transform.rotation.eulerAngles.y;
            transform.rotation = Quaternion.Euler(new Vector3(0, y + AngleOffset, 0));
        }
    }
}
