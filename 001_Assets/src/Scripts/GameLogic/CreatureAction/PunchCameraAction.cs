/*
 * Applies a one-off punch tween to the map camera on the action's first update, either relative to
 * the creature's transform or as a plain punch. It does nothing when the creature does not support
 * camera actions.
 */
using GameLogic;
using UnityEngine;
using ConfigData;

namespace ActionSystem
{
    public class PunchCameraAction : Action
    {
        public bool mSkipped;

        public PunchCameraAction()
        {
        }

        public float duration = 1;
        public Vector3 punch = Vector3.one;
        public int vibrato = 10;
        public float elasticity = 1;
        public bool relative = true;

        public override ActionType typeid
        {
            get { return ActionType.PunchCamera; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Serialized order: duration, punch vector, vibrato, elasticity, relative.
            duration = data.ReadFloat();
            punch = data.ReadVector3();
            vibrato = data.ReadInt32();
            elasticity = data.ReadFloat();
            relative = data.ReadBool();
        }

        public override void OnAwake()
        {
            // Decided once per awake from the creature, so OnUpdate needs no further check.
            mSkipped = !mCreature.SupportCameraAction;
        }

        public override void OnStart()
        {

        }

        public override ActionStatus OnUpdate()
        {
            // OnUpdate returns Success at once, so the punch starts only on the first tick.
            if (!mSkipped)
            {
                if (relative)
                {
                    Cameras.MapCamera.Instance.DOTweenPunchRelative(mCreature.ThisTransform, punch, duration, vibrato, elasticity);
                }
                else
                {
                    Cameras.MapCamera.Instance.DOTweenPunch(punch, duration, vibrato, elasticity);
                }
            }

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
