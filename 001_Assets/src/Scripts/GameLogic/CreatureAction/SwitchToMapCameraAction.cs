/*
 * Switches from a creature's spawn camera back to the map camera once the action runner completes,
 * not when the action itself runs.
 */
using GameLogic;
using Cameras;
using SceneMap;


namespace ActionSystem
{
    public class SwitchToMapCameraAction : Action
    {
        public bool IsLerp;
        private bool HasSwitched;

        public SwitchToMapCameraAction()
        {
        }

        public override ActionType typeid
        {
            get { return ActionType.SwitchToMapCamera; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            IsLerp = data.ReadBool();
        }

        public override void OnAwake()
        {
            // Reset on each awake so that a reused instance switches again.
            HasSwitched = false;
        }

        public override void OnStart()
        {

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
            if (!HasSwitched)
            {
                DoSwitch();
            }
        }

        private void DoSwitch()
        {
            if (HasSwitched)
            {
                return;
            }
            HasSwitched = true;

            MapCamera camera = MapCamera.Instance;
            var go = this.mCreature.gameObject;
            var settings = go.GetComponentInChildren<ActorAnimator.ActorEntryAnimationSettings>();

            // With no map camera, only the spawn camera is turned off.
            if (camera == null)
            {
                if (settings != null)
                    settings.EnableSpawnCamera(false);

                return;
            }

            MapManager.Instance.EnableMapCamera(true);

            // Without IsLerp, the camera is forced to update immediately after being enabled.
            if (!IsLerp)
                camera.ForceUpdate();

            // The spawn camera is turned off only after the map camera has been enabled.
            if (settings != null)
                settings.EnableSpawnCamera(false);
        }
    }
}
