/*
 * Each LateUpdate, keeps this object's yaw equal to a camera's yaw plus AngleOffset, with X and Z
 * rotation set to zero, so it turns with the camera horizontally only. The camera is chosen once.
 * An assigned mCamera is used first. Otherwise, when m_preferCameraRef is set, a CameraRef on a
 * parent is tried. Failing that, the UI actor camera from UIActorScene is used. Frames are skipped
 * until a camera is found.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// 在Actor 动态加载完成添加该脚本
    /// </summary>
    public class UIActorCameraLookAtXZLocker : MonoBehaviour
    {
        /// <summary>
        /// 横向摄像机绕x轴旋转偏移值
        /// </summary>
        [SerializeField]
        public float AngleOffset;

        /// <summary>
        /// When true, a CameraRef on a parent is tried before the UI actor camera.
        /// </summary>
        [SerializeField]
        public bool m_preferCameraRef = true;

        [SerializeField]
        public Camera mCamera;

        /// <summary>
        /// Set once a camera is chosen; after that the search isn't repeated.
        /// </summary>
        protected bool m_hasCameraSet;

        // Update is called once per frame
        private void LateUpdate()
        {   
            if(
            !m_hasCameraSet)
            {
                // With a camera already assigned, this frame only marks it chosen; rotation begins
                // on the next frame.
                if(null != mCamera)
                {
                    m_hasCameraSet = true;
                    return;
                }
                else
                {
                    if(m_preferCameraRef)
                    {
                        var cameraRef = this.gameObject.GetComponentInParent<CameraRef>();
                        if (null == cameraRef)
                        {
                            var uiCamera = ActorSystem.UIActorScene.Instance.GetUIActorCamera();
                            if (null == uiCamera)
                            {
                                return;
                            }
                            else
                            {
                                mCamera = uiCamera;
                            }
                        }
                        else
                        {
                            mCamera = cameraRef.m_refCamera;
                        }
                    }
                    else
                    {
                        var uiCamera = ActorSystem.UIActorScene.Instance.GetUIActorCamera();
                        if (null == uiCamera)
                        {
                            return;
                        }
                        else
                        {
                            mCamera = uiCamera;
                        }                        
                    }
                    m_hasCameraSet = true;
                }
            }

            // Only yaw is copied. For example, camera yaw 30 with AngleOffset 180 gives object yaw
            // 210, with pitch and roll 0.
            float yAngle = mCamera.transform.rotation.eulerAngles.y;
            transform.rotation = Quaternion.Euler(new Vector3(0, yAngle+AngleOffset, 0));
        }
    }

}
