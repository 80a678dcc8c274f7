/*
 * Places and spins a UI stage holding an actor. Init records the starting positions of the actor
 * root and the stage root, and SetOffset uses them to slide the stage along the camera-to-actor
 * line, so Init must run first. EnableTouch and DisbaleTouch subscribe OnSwipe to EasyTouch's
 * static swipe event, and a flag keeps it to one subscription.
 */
using UnityEngine;

namespace ActorSystem
{
    public class UIActorStage : MonoBehaviour
    {
        public Transform _actorRoot = null;
        public Transform _stageRotaionRoot = null;
        public Transform _cameraRoot = null;
        public float _normalizeDistance;
        public Vector3 _stageOffset;
        float _rotationSpeed = 1;

        /// <summary>
        /// Tracks whether OnSwipe is subscribed, so enabling twice adds the handler once and only a
        /// subscribed handler gets removed.
        /// </summary>
        bool _enableTouch = false;

        Vector3 _orgPosition;
        Vector3 _orgStagePosition;
        private Camera _uiCamera;


        #region mono
        /// <summary>
        /// Removes the handler from the static event so it stops being called after this component
        /// is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (_enableTouch)
            {
                _enableTouch = false;
                UnRegisterTouch();
            }
        }
        #endregion


        public void Init()
        {
            _orgPosition = _actorRoot.position;
            if (_stageRotaionRoot != null)
            {
                _orgStagePosition = _stageRotaionRoot.position;
            }
        }

        /// <summary>
        /// Example: camera at (0,0,10), actor origin (0,0,0), stageDistance 0.5 gives lerpVal
        /// (0,0,5), moving the stage 5 units toward the camera; 1 keeps its original place. The
        /// offset is then added in local space.
        /// </summary>
        public void SetOffset(float stageDistance, Vector3 offset)
        {
            _normalizeDistance = stageDistance;
            _stageOffset = offset;

            if (_cameraRoot != null && _stageRotaionRoot != null)
            {
                Vector3 lerpVal = Vector3.LerpUnclamped(_cameraRoot.position, _orgPosition, _normalizeDistance);
                _stageRotaionRoot.position = _orgStagePosition + lerpVal - _orgPosition;
                _stageRotaionRoot.localPosition += _stageOffset;
            }
        }

        public void EnableTouch(float speed)
        {
            _rotationSpeed = speed;
            if (!_enableTouch)
            {
                _enableTouch = true;
                RegisterTouch();
            }
        }

        public void DisbaleTouch()
        {
            if (_enableTouch)
            {
                _enableTouch = false;
                UnRegisterTouch();
            }
        }

        public void DestroySelf()
        {
            DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Rotate about the stage's local up axis by swipeVector.x times the speed, in degrees.
        /// </summary>
        protected void OnSwipe(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            if (_stageRotaionRoot != null)
            {
                _stageRotaionRoot.Rotate(Vector3.up, gesture.swipeVector.x * _rotationSpeed);
            }
        }

        void RegisterTouch()
        {
            HedgehogTeam.EasyTouch.EasyTouch.On_Swipe += OnSwipe;
        }

        void UnRegisterTouch()
        {
            HedgehogTeam.EasyTouch.EasyTouch.On_Swipe -= OnSwipe;
        }

        /// <summary>
        /// The camera is looked up under the named child only while none is cached; if that child
        /// is missing, nothing changes and the lookup repeats on the next call.
        /// </summary>
        public void AjustCameraSize(float fSize, string cameraName)
        {
            if(_uiCamera == null)
            {
                Transform child = transform.Find(cameraName);
                GameObject obj = child != null ? child.gameObject : null;
                if(obj != null)
                {
                    _uiCamera = obj.GetComponentInChildren<Camera>();
                    _uiCamera.orthographicSize = fSize;
                }
            }
            else
            {
              _uiCamera.orthographicSize = fSize;
            }
        }
    }
}
