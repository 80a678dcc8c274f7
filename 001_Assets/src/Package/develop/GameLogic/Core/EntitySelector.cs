/*
 * Keeps this object on a target creature with a position offset, yawed to the map camera plus
 * AngleOffset and optionally tilted to the ground normal under the target. SetTarget relies on
 * Awake having fetched the effect controller, then enables the component and wakes that effect.
 * LateUpdate disables itself and puts the effect to sleep once the target pointer goes invalid, so
 * ClearTarget's shutdown happens on the next frame that has a map camera.
 */
using System;
using UnityEngine;

using GameEffects;

namespace GameLogic
{
    public class EntitySelector : MonoBehaviour
    {
        [SerializeField]
        public Vector3 PositionOffset = Vector3.zero;
        [SerializeField]
        public float AngleOffset = 0.0f;
        [SerializeField]
        public bool m_DetectGroundNormal = false;

        protected SingletonEffectController TargetEffect = null;
        protected CreaturePtr TargetPtr;
        internal System.Action OnLostTarget = null;

        public void SetTarget(CreaturePtr target)
        {
            TargetPtr = target;
            enabled = true;
            TargetEffect.Wakeup();
        }

        public void ClearTarget()
        {
            TargetPtr = CreaturePtr.emptyptr;
        }

        private void Awake()
        {
            TargetEffect = gameObject.GetComponent<SingletonEffectController>();
        }

        private void LateUpdate()
        {
            // Without a map camera nothing below runs, not even the invalid-target shutdown.
            if (!GameFrame.hasMapCamera)
                return;
            if (!TargetPtr.IsVaild)
            {
                enabled = false;
                TargetEffect.Sleep();
                return;
            }

            var entity = TargetPtr.Object;
            var pos = entity.ThisTransform.position;

            var euler_y = GameFrame.mainMapCamera.transform.rotation.eulerAngles.y;
            transform.rotation = Quaternion.Euler(new Vector3(0.0f, euler_y + AngleOffset, 0.0f));
            transform.position = pos + PositionOffset;

            if (!m_DetectGroundNormal)
            {
                return;
            }

            RaycastHit	hitInfo;
			if ( AStarPathFinder.GridMap.Instance.DetectGroundRaycastHit(pos.x, pos.z, out hitInfo) )
			{
                // Pre-multiplying turns the current up vector onto the ground normal while keeping
                // the camera-aligned yaw.
                transform.rotation = Quaternion.FromToRotation(transform.up, hitInfo.normal) * transform.rotation;
			}

        }

        public bool IsTarget(Creature so)
        {
            var c = TargetPtr.Object;
            return c == so;
        }
    }
}
