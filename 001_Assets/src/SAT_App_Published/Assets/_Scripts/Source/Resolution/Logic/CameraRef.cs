namespace Common
{
    using UnityEngine;

    /// <summary>
    /// Workaround for some world space UI problem, 
    /// Attach This with Dun Screen Mask & Loading 2d Panel
    /// </summary>
    public class CameraRef : MonoBehaviour
    {
        public Camera m_refCamera;

        void Awake()
        {
            if(m_refCamera == null)
            {
                m_refCamera = ActorSystem.UIActorScene.Instance.GetUIActorCamera();
            }
        }
    }
}
