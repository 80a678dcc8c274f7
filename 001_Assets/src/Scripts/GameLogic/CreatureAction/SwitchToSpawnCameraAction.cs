/*
 * Switches a creature to its spawn camera when the action is awakened, before its first update.
 * SwitchToMapCameraAction switches back.
 */
using GameLogic;
using SceneMap;

namespace ActionSystem
{
    public class SwitchToSpawnCameraAction : Action
    {
        public SwitchToSpawnCameraAction()
        {
        }

        public override ActionType typeid
        {
            get { return ActionType.SwitchToSpawnCamera; }
        }
        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
        }


        public override void OnAwake()
        {
            var settings = this.mCreature.gameObject.GetComponentInChildren<ActorAnimator.ActorEntryAnimationSettings>();
            if (settings != null)
            {
                // The map camera is disabled only when the spawn camera was enabled, so a failed
                // switch leaves the map camera on.
                bool success = settings.EnableSpawnCamera(true);
                if (success)
                {
                    MapManager.Instance.EnableMapCamera(false);
                }
            }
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

        }
    }
}
