/*
 * Swaps between the global map camera and the child camera of a MapCameraRootBase found by tag.
 * eToTag turns the tagged root's camera on and the map camera off, and eFromTag does the reverse.
 * HasSwitched limits DoSwitch to one switch per start. For eFromTag, OnBehaviorComplete calls
 * DoSwitch again, but that only acts if HasSwitched has been cleared since the start. Any failed
 * lookup sets HasError and makes the task fail.
 */
using Cameras;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/SwitchCamera.png")]
    [TaskCategory("镜头")]
    [TaskDescription("摄像机震动动作")]
    public class SwitchCamera : Action
    {
        public enum SwitchCameraDirection
        {
            eFromTag,
            eToTag
        };

        public string Tag = "SpawnCameraRoot";
        public SwitchCameraDirection SwitchDirection = SwitchCameraDirection.eFromTag;

        /// <summary>
        /// Read by OnUpdate to return Failure instead of Success.
        /// </summary>
        private bool HasError;
        private bool HasSwitched;

		public override void OnStart()
		{
			// Clearing both flags before DoSwitch lets every start perform a fresh switch.
			HasSwitched = false;
			HasError = false;
			DoSwitch();
		}

        public override TaskStatus OnUpdate()
        {
			if (HasError)
				return TaskStatus.Failure;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            HasError = false;
			HasSwitched = false;
        }

		public override void OnBehaviorComplete()
		{
			if (SwitchDirection == SwitchCameraDirection.eFromTag)
				DoSwitch();
		}

		private void DoSwitch()
		{
			if (HasSwitched)
			{
				return;
			}

			// The flag is set before the lookups, so a failed lookup also counts as the one switch
			// and is not retried until the next start or reset.
			HasSwitched = true;

			GameObject tagObject = GameObject.FindGameObjectWithTag(Tag);
			if (tagObject == null)
			{
				// The bracketed number marks which lookup failed: 0 for the tag, 1 for the map
				// camera, 2 for the root component.
				Debug.LogWarningFormat("skip switching Camera [0]");
				HasError = true;
				return;
			}

			MapCamera mapCamera = MapCamera.Instance;
			if (mapCamera == null)
			{
				Debug.LogWarningFormat("skip switching Camera [1]");
				HasError = true;
				return;
			}

			MapCameraRootBase mapCameraRoot = tagObject.GetComponent<MapCameraRootBase>();
			if (mapCameraRoot == null)
			{
				Debug.LogWarningFormat("skip switching Camera [2]");
				HasError = true;
				return;
			}

			switch (SwitchDirection)
			{
				case SwitchCameraDirection.eToTag:
					mapCameraRoot.ChildCamera.gameObject.SetActive(true);
					mapCamera.EnableMapCamera(false);
					break;
				case SwitchCameraDirection.eFromTag:
					mapCameraRoot.ChildCamera.gameObject.SetActive(false);
					mapCamera.EnableMapCamera(true);
					break;
			}
		}
    }
}
