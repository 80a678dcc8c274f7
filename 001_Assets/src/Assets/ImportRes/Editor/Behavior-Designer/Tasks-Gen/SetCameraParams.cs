/*
 * Behavior tree action that switches the map camera to a configured parameter set and decides what
 * happens to the camera when the whole behavior completes. PreCondition gates both OnStart and
 * OnBehaviorComplete, so with onlyPlayer on, only a Player creature changes the camera. OnStart
 * may apply the settings immediately. OnBehaviorComplete then restores the stored or default
 * settings, or applies them late, depending on CompleteAction.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameLogic;
using Cameras;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("镜头")]
    [TaskDescription("摄像机震动动作")]
    [TaskIcon("Assets/Icons/SetCameraParams.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SetCameraParams : Action
    {
        /// <summary>
        /// eNone has no case in OnBehaviorComplete, so the camera is left as it is. eCompleteOnly
        /// defers applying CameraID until completion.
        /// </summary>
        public enum eOnBehaviorCompleteAction
        { 
            eNone,
            eBackToStored,
            eBackToSceneDefault,
            eCompleteOnly,
        }
        public SharedInt CameraID = (int)0;
        public bool onlyPlayer = true;
        public bool CameraStoreValue;
        public eOnBehaviorCompleteAction CompleteAction;
        public float TweenDistanceSpeed;
        public Ease TweenDistanceEaseFunc = Ease.OutQuad;

        private bool PreCondition()
        {
            if (onlyPlayer)
            {
                // Expects a Creature on the same object, whose entity type must be Player for the
                // camera to be changed.
                var creature = gameObject.GetComponent<Creature>();
                if (creature.EntityType != ConfigData.eEntityType.Player) //主角
                {
                    return false;
                }
            }

            return true;
        }
		public override void OnStart()
		{
			if (!PreCondition())
			{
                return;//非玩家控制的角色不能设置相机
			}

			// Without storing, CompleteAction is overwritten with eBackToStored, and the field
			// keeps that value for later runs. So eCompleteOnly and eBackToSceneDefault only take
			// effect when CameraStoreValue is set.
			if (!CameraStoreValue)
			{
				CompleteAction = eOnBehaviorCompleteAction.eBackToStored;
			}
			if(CompleteAction != eOnBehaviorCompleteAction.eCompleteOnly)
			{
				var c = MapCamera.Instance;
				if(c)
				{
					//might smooth tween, store parameter
					c.SetMapCameraParams(CameraID.Value, CameraStoreValue, TweenDistanceSpeed, TweenDistanceEaseFunc);
				}
				else
				{
					UnityEngine.Debug.LogWarningFormat("unable to find mapcamera");
				}
			}
		}
		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

        public override void OnBehaviorComplete()
        {
            if (!PreCondition())
            {
                return;//非玩家控制的角色不能设置相机
            }
            var c = MapCamera.Instance;
            if (c != null)
            {
                switch (CompleteAction)
                {
                    case eOnBehaviorCompleteAction.eBackToStored:
                        //might smooth tween, store parameter
                        c.RestoreStoredCameraParams(TweenDistanceSpeed, TweenDistanceEaseFunc);
                        break;
                    case eOnBehaviorCompleteAction.eBackToSceneDefault:
                        c.RestoreDefaultCameraParams(TweenDistanceSpeed, TweenDistanceEaseFunc);
                        break;
                    case eOnBehaviorCompleteAction.eCompleteOnly:
                        c.SetMapCameraParams(CameraID.Value, CameraStoreValue, TweenDistanceSpeed, TweenDistanceEaseFunc);
                        break;
                }
            }
            else
            {
                UnityEngine.Debug.LogWarningFormat("unable to find mapcamera");
            }
        }
	}
}
