/*
 * A behavior-tree action that, when it starts, asks the ActorEntryAnimationSettings under this
 * object to enable its spawn camera. It disables the map camera only if that request reports
 * success.
 */
using UnityEngine;
using GameLogic;
using ActorSystem;
using FogSystem;
using SceneMap;
using Com.Game.Module;
using Common;
using Cameras;
using ActorAnimator;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("摄像机震动动作")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("镜头")]
    [TaskIcon("Assets/Icons/SwitchCamera.png")]
    public class SwitchToSpawnCamera : Action
    {
        public override void OnStart()
        {
            ActorEntryAnimationSettings settings = gameObject.GetComponentInChildren<ActorEntryAnimationSettings>();
            if (settings != null)
            {
                bool isSwithced = settings.EnableSpawnCamera(true);

                // The map camera is turned off only when the spawn camera actually switched on, so
                // a failed switch leaves the map camera running.
                if (isSwithced)
                {
                    MapManager.Instance.EnableMapCamera(false);
                }
            }
        }
    }

}
