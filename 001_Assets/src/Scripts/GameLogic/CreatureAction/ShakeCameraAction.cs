/*
 * Shakes the map camera position once on the action's first update, using duration, strength,
 * vibrato and randomness from the action data. The shake happens only for the player's creature,
 * and only when it supports camera actions.
 */
using GameLogic;
using SceneMap;
using ConfigData;
using UnityEngine;

namespace ActionSystem
{
    public class ShakeCameraAction : Action
    {
        public bool mSkipped;

        public ShakeCameraAction()
        {
        }

        /// <summary>
        /// 时间
        /// </summary>
        public float duration = 0.1f;
        /// <summary>
        /// 抖动力度
        /// </summary>
        public float strength = 0.1f;

        /// <summary>
        /// 抖动次数
        /// </summary>
        public int vibrato = 5;

        /// <summary>
        /// 抖动的角度变化（0 to 90），值越大，抖动越厉害
        /// </summary>
        public float randomness = 90.0f;

        public override ActionType typeid
        {
            get
            {
                return ActionType.ShakeCamera;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Serialized order: duration, strength, vibrato, randomness.
            duration = data.ReadFloat();
            strength = data.ReadFloat();
            vibrato = data.ReadInt32();
            randomness = data.ReadFloat();
        }

        public override void OnAwake()
        {
            mSkipped = !mCreature.SupportCameraAction;
        }

        public override void OnStart()
        {

        }

        public override ActionStatus OnUpdate()
        {
            if (!mSkipped )
            {
                // Non-player creatures and a missing MapCamera skip the shake, but the action
                // still succeeds on the first tick.
                if(mCreature.EntityType == eEntityType.eEntityType_Player)
                {
                    if (Cameras.MapCamera.Instance != null)
                        Cameras.MapCamera.Instance.DOShakePosition(duration, strength, vibrato, randomness);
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
