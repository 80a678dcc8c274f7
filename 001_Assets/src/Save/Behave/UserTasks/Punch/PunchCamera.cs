/*
 * Camera-shake task that fires a DOTween punch on the map camera once and succeeds in the same
 * update. OnStart sets Skipped when a creature below this object reports it does not support
 * camera actions. In relative mode OnUpdate punches relative to that creature's transform, and it
 * falls back to an absolute punch when no creature is found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("摄像机震动动作")]
    [TaskCategory("镜头")]
    [TaskIcon("Assets/Icons/PunchCamera.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class PunchCamera : Action
    {
        [Tooltip("持续时间")]
        public float duration = 1;

        [Tooltip("击打力方向")]
        public Vector3 punch = Vector3.one;

        [Tooltip("震动频率")]
        public int vibrato = 10;

        [Tooltip("震动力度")]
        public float elasticity = 1;

        [Tooltip("相对震动")]
        public bool relative = true;

        /// <summary>
        /// Only overwritten when a creature is found, so otherwise it keeps its earlier value,
        /// false by default.
        /// </summary>
        public bool Skipped = false;

        public override void OnStart()
        {
            // Looked up again on every start, so a change in SupportCameraAction takes effect on
            // the next run.
            GameLogic.Creature creature = gameObject.GetComponentInChildren<GameLogic.Creature>();
            if (creature)
            {
                Skipped = !creature.SupportCameraAction;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!Skipped)
            {
                if (relative)
                {
                    // Searched again here rather than kept from OnStart, so the creature found in
                    // each call can differ.
                    GameLogic.Creature creature = gameObject.GetComponentInChildren<GameLogic.Creature>();
                    if (creature != null)
                    {
                        Cameras.MapCamera.Instance.DOTweenPunchRelative(creature.transform, punch, duration, vibrato, elasticity);
                    }
                    else
                    {
                        Cameras.MapCamera.Instance.DOTweenPunch(punch, duration, vibrato, elasticity);
                    }
                }
                else
                {
                    Cameras.MapCamera.Instance.DOTweenPunch(punch, duration, vibrato, elasticity);
                }
            }
            // The tween runs on its own, so the task does not wait for the shake to finish.
            return TaskStatus.Success;
        }

    }
}
