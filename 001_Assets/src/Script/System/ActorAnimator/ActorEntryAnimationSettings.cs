/*
 * Holds an actor's entry camera and name UI. The camera and its child camera start hidden in Awake
 * and are switched together by EnableSpawnCamera, which returns false when no camera is assigned.
 */
using UnityEngine;

namespace ActorAnimator
{
    public class ActorEntryAnimationSettings : MonoBehaviour
    {
        public Cameras.MapCameraRootBase SpawnCamera;
        [SerializeField]
        public VELNOZO.CSGUIHUDEntryName SpawnNameUI;

        void Awake()
        {
            if (SpawnCamera != null)
            {
                SpawnCamera.gameObject.SetActive(false);
                SpawnCamera.ChildCamera.gameObject.SetActive(false);
            }
        }

        public bool EnableSpawnCamera(bool flag)
        {
            if(SpawnCamera == null)
            {
                return false;
            }
            SpawnCamera.gameObject.SetActive(flag);
            SpawnCamera.ChildCamera.gameObject.SetActive(flag);
            return true;
        }
    }
}
