/*
 * Shakes the map camera once and succeeds in the same tick. The shake is skipped if the Creature
 * found under the task's object reports no support for camera actions. OnStart decides whether to
 * skip, and OnUpdate does the shake.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Cameras;
using DG.Tweening;
using GameLogic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/ShakeCamera.png")]
    [TaskCategory("镜头")]
    [TaskDescription("摄像机震动动作")]
    public class ShakeCamera : Action
    {
        public float duration = 0.1f;
        public float strength = 0.1f;
        public int vibrato = 5;
        public float randomness = 90;

        public bool Skipped = false;

        public override void OnStart()
        {
            var creature = gameObject.GetComponentInChildren<Creature>();
            if (creature)
            {
                // Skipped is only written when a Creature is found; otherwise it keeps its earlier
                // value, false by default, and the shake runs.
                Skipped = !creature.SupportCameraAction;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!Skipped)
            {
                // The fields pass straight to DOTween's DOShakePosition as duration in seconds,
                // strength, vibrato count and randomness in degrees.
                MapCamera.Instance.DOShakePosition(duration, strength, vibrato, randomness);
            }
            return TaskStatus.Success;
        }
    }
}
