/*
 * Points the map camera at a chosen target through a Behavior Designer action and tweens its
 * distance to ZoomDistance. StartCameraAnimation does the camera work, called either from OnStart
 * or, when CallOnComplete is set, from OnBehaviorComplete. OnUpdate reports Running until IsSpotOn
 * is set. That happens at once for zoom-only or deferred runs, and otherwise through the camera's
 * OnSpotOnCallback, which points at MarkSpotOn.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using UnityEngine;
using DG.Tweening;
using Cameras;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("镜头")]
    [TaskDescription("设相机跟随")]
    [TaskIcon("Assets/Icons/CameraLockAt.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class MapCameraLockAt : Action
    {
        /// <summary>
        /// eZoom only changes distance. eSelf and ePlayer follow a creature, while the position
        /// variants look at a point and then get a null follow target.
        /// </summary>
        public enum eMapCameraLockAtTarget
        {
            eZoom,
            eSelf,
            eSelfPosition,
            ePlayer,
            ePlayerPoistion,
            ePosition
        }

        public float ZoomDistance = 12;
        /// <summary>
        /// The tween is speed-based, so this is distance per second, not a duration; going from 20
        /// to 12 at speed 1 takes 8 seconds.
        /// </summary>
        public float ZoomSpeed = 1;
        public Ease ZoomEase = Ease.OutQuad;

        public bool CallOnComplete = false;

        /// <summary>
        /// The camera distance captured when the animation starts; the zoom tween runs from here to
        /// ZoomDistance.
        /// </summary>
        float SrcDistance;
        public float TranslateSmoothTime = 0.0f;

        public SharedVector3 LookAtPosition;
        public eMapCameraLockAtTarget TargetType;

        /// <summary>
        /// Shared with the camera callback; OnUpdate returns Success once it is true.
        /// </summary>
        bool IsSpotOn;

        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {
            if (IsSpotOn)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }      

        public override void OnStart()
        {
            if (CallOnComplete == false)
            {
                //如果不是Init的时候设置，那么可以直接设
                StartCameraAnimation();
            }
            else
            {
                //有时候，我们需要在Aborted的时候设置，这个时候，因为每次场景加载后都会复位相机。
                IsSpotOn = true;
            }
        }

        public void StartCameraAnimation()
        {
            if (MapCamera.Instance != null)
            {
                MapCamera mapCamera = MapCamera.Instance;
                CreaturePtr tracePtr = null;
                switch (TargetType)
                {
                    case eMapCameraLockAtTarget.eSelf:
                        tracePtr = gameObject.GetComponent<GameLogic.Creature>().ThisWeakPtr;
                        break;
                    case eMapCameraLockAtTarget.eSelfPosition:
                        mapCamera.translateSmoothTime = TranslateSmoothTime;
                        mapCamera.SetLookAt(gameObject.transform.position, TranslateSmoothTime <= 0);
                        break;
                    case eMapCameraLockAtTarget.ePlayer:
                        // Without a player, tracePtr stays null and the follow call below receives
                        // null.
                        if (GameState.PlayerAvatarControl.HasPlayer)
                        {
                            GameLogic.PlayerAvatar player = GameState.PlayerAvatarControl.PlayerAvatar;
                            tracePtr = player.ThisWeakPtr;
                        }
                        break;
                    case eMapCameraLockAtTarget.ePlayerPoistion:
                        if (GameState.PlayerAvatarControl.HasPlayer)
                        {
                            GameLogic.PlayerAvatar player = GameState.PlayerAvatarControl.PlayerAvatar;
                            mapCamera.SetLookAt(player.transform.position, TranslateSmoothTime <= 0);
                        }
                        break;
                    case eMapCameraLockAtTarget.ePosition:
                        mapCamera.SetLookAt(LookAtPosition.Value, TranslateSmoothTime <= 0);
                        break;
                }

                // Every non-zoom target reaches SetFollowTarget, and IsSpotOn is cleared first so
                // that OnUpdate waits for the camera's callback.
                if (TargetType != eMapCameraLockAtTarget.eZoom)
                {
                    IsSpotOn = false;
                    mapCamera.OnSpotOnCallback = MarkSpotOn;
                    SrcDistance = mapCamera.distance;
                    mapCamera.translateSmoothTime = TranslateSmoothTime;
                    mapCamera.SetFollowTarget(tracePtr, TranslateSmoothTime <= 0);
                }
                else
                {
                    // Zoom only has nothing to wait for, so the task can succeed while the zoom
                    // tween is still running.
                    IsSpotOn = true;
                    SrcDistance = mapCamera.distance;
                }

                //开始镜头拉近
                DOVirtual.Float(SrcDistance, ZoomDistance, ZoomSpeed, CameraZoom).SetEase(ZoomEase).SetSpeedBased();
            }
        }
        
        public void MarkSpotOn()
        {
            IsSpotOn = true;
        }
        
        /// <summary>
        /// With CallOnComplete set, OnStart has already marked the task done, so the camera is
        /// moved only here, after the behavior finishes.
        /// </summary>
        public override void OnBehaviorComplete()
        {
            //行为被完整的执行
            if (CallOnComplete)
            {
                StartCameraAnimation();
            }
        }

        /// <summary>
        /// Tween callback that skips the write when no MapCamera instance exists.
        /// </summary>
        public static void CameraZoom(float t)
        {
            var camera = MapCamera.Instance;
            if (camera != null)
                camera.distance = t;
        }
    }


}
