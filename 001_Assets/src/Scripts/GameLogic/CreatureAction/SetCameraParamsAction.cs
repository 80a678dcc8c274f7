/*
 * Changes map camera parameters over an action runner's lifetime and decides what happens when the
 * runner completes. At start it may apply the camera id from shared slot 0 with a distance tween.
 * At runner completion, depending on CompleteAction, it restores stored parameters, restores scene
 * defaults, or applies the parameters only then. Both steps are skipped when the creature does not
 * support camera actions.
 */
using GameLogic;
using Cameras;
using DG.Tweening;
using UnityEngine;

namespace ActionSystem
{
    public class SetCameraParamsAction : Action
    {
        public SetCameraParamsAction()
        {
        }


        /// <summary>
        /// eNone leaves the camera as it was set when the runner completes; eCompleteOnly moves the
        /// apply step from start to runner completion.
        /// </summary>
        public enum eOnBehaviorCompleteAction
        {
            eNone,
            eBackToStored,
            eBackToSceneDefault,
            eCompleteOnly,   // cancel prev result
        }

        #region readable data
        protected int CameraID
        {   //使用的摄像机ID
            get { return GetSharedVariable<int>(0); }
            set { SetSharedVariable(0, value); }
        }
        public bool CameraStoreValue = false;
        public eOnBehaviorCompleteAction CompleteAction;
        public bool OnlyPlayer = true;
        public float TweenDistanceSpeed = 0;
        public Ease TweenDistanceEaseFunc = Ease.OutQuad;
        #endregion

        public override ActionType typeid
        {
            get { return ActionType.SetCameraParams; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Serialized order: CameraStoreValue, CompleteAction as Int32, OnlyPlayer,
            // TweenDistanceSpeed, TweenDistanceEaseFunc as Int32.
            CameraStoreValue = data.ReadBool();
            CompleteAction = (eOnBehaviorCompleteAction)data.ReadInt32();
            OnlyPlayer = data.ReadBool();
            TweenDistanceSpeed = data.ReadFloat();
            TweenDistanceEaseFunc = (Ease)data.ReadInt32();
        }


        #region PreCondition
        /// <summary>
        /// behaviors pre-condition judgement move to one place
        /// </summary>
        private bool PreCondition()
        {
            return mCreature.SupportCameraAction;
        }
        #endregion

        #region BehaviorBase

        public override void OnStart()
        {
            if (!PreCondition())
            {
                return;
            }

            // Without storing, the CompleteAction read from data is replaced by eBackToStored, so
            // completion restores stored parameters. Example: CameraStoreValue false with
            // eCompleteOnly from data applies the parameters now and restores them at completion,
            // instead of applying them at completion.
            if (!CameraStoreValue)
            {
                // magic hack, if we don't want to store camera parameter
                CompleteAction = eOnBehaviorCompleteAction.eBackToStored;
            }

            // eCompleteOnly applies nothing here; OnActionRunnerComplete applies the same
            // parameters instead.
            if (CompleteAction != eOnBehaviorCompleteAction.eCompleteOnly)
            {
                MapCamera mapcamera = MapCamera.Instance;
                if (mapcamera)
                {
                    mapcamera.SetMapCameraParams(CameraID, CameraStoreValue, TweenDistanceSpeed, TweenDistanceEaseFunc);
                }
                else
                {
                    UnityEngine.Debug.LogWarningFormat("unable to find mapcamera");
                }
            }

        }

        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }

        public override void OnEnd()
        {

        }

        public override void OnActionRunnerComplete()
        {
            if (!PreCondition())
            {
                return;
            }

            MapCamera cameraManager = MapCamera.Instance;
            if (null != cameraManager)
            {
                // eNone has no case, so the camera keeps whatever was applied at start.
                switch (CompleteAction)
                {
                    case eOnBehaviorCompleteAction.eBackToStored:
                        cameraManager.RestoreStoredCameraParams(TweenDistanceSpeed, TweenDistanceEaseFunc);
                        break;
                    case eOnBehaviorCompleteAction.eBackToSceneDefault:
                        cameraManager.RestoreDefaultCameraParams(TweenDistanceSpeed, TweenDistanceEaseFunc);
                        break;
                    case eOnBehaviorCompleteAction.eCompleteOnly:
                        cameraManager.SetMapCameraParams(CameraID, CameraStoreValue, TweenDistanceSpeed, TweenDistanceEaseFunc);
                        break;
                }
            }
            else
            {
                UnityEngine.Debug.LogWarningFormat("unable to find mapcamera");
            }
        }

        #endregion
    }
}
