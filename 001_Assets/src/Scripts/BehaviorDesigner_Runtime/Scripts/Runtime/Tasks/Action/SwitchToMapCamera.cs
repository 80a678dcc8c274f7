/*
 * A behavior-tree action that hands the view back to the map camera when its behavior completes.
 * HasSwitched limits this to once between resets. If no MapCamera exists, the switch only turns
 * off the spawn camera found under this object. Otherwise it enables the map camera through
 * MapManager, and calls ForceUpdate unless IsLerp is set. It then turns the spawn camera off.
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
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("镜头")]
    [TaskIcon("Assets/Icons/SwitchCamera.png")]
    public class SwitchToMapCamera : Action
    {
        /// <summary>
        /// Set by DoSwitch and cleared only by OnReset, so the switch runs at most once per reset.
        /// </summary>
        private bool HasSwitched = false;
        public bool IsLerp = false;

        public override void OnStart()
        {

        }

        /// <summary>
        /// Clearing the flag lets a reused tree switch cameras again on its next completion.
        /// </summary>
        public override void OnReset()
        {
            HasSwitched = false;
        }

        /// <summary>
        /// The switch happens at behavior completion, not in OnStart, so the spawn camera stays
        /// active while the rest of the tree runs.
        /// </summary>
        public override void OnBehaviorComplete()
        {
            if (!HasSwitched)
            {
                DoSwitch();
            }
        }

        void DoSwitch()
        {
            if (HasSwitched)
            {
                return;
            }
            HasSwitched = true;
            MapCamera _mCamera = MapCamera.Instance;
            ActorEntryAnimationSettings settings = gameObject.GetComponentInChildren<ActorEntryAnimationSettings>();
            // With no map camera to enable, only the spawn camera is turned off.
            if (null == _mCamera)
            {
                if (settings != null)
                {
                    settings.EnableSpawnCamera(false);
                }
                return;
            }
            MapManager.Instance.EnableMapCamera(true);

            // When IsLerp is false, ForceUpdate is called right after enabling. When it is true,
            // the camera is left to update on its own.
            if (!IsLerp)
            {
                _mCamera.ForceUpdate();
            }

            if (settings != null)
                settings.EnableSpawnCamera(false);
        }
    }
}
