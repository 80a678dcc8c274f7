/*
 * Sinks the agent's creature downward by tweening its transform's Y, and keeps the task running
 * until the tween's completion callback sets a flag. OnStart resets the flag, kills tweens already
 * on the transform and starts the move. OnUpdate only polls that flag.
 */
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/Sink.png")]
    [TaskCategory("动作动画")]
    [TaskDescription("下沉")]
    public class Sink : Action
    {
        protected float SinkValue;
        [Tooltip("下沉速度(厘米)")]
        public SharedInt SinkSpeed = 0;
        public Ease SinkEase = Ease.Linear;
        bool IsSinkComplete = false;

        public override void OnStart()
        {
            IsSinkComplete = false;
            var c = GetComponent<GameLogic.Creature>();
            // The bound top's y is the drop distance. Duration is that distance divided by
            // SinkSpeed times 0.01: for example, 2 / (50 × 0.01) = 4 s. A SinkSpeed of 0 or less
            // gives a zero-length tween.
            SinkValue = c.GetBoundTop().y;
            // Killing existing tweens first keeps an earlier move from fighting the new one.
            c.transform.DOKill();

            // 下沉动画
            c.transform.DOMoveY(c.transform.position.y - SinkValue,
                SinkSpeed.Value > 0 ? SinkValue / (SinkSpeed.Value * 0.01f) : 0f
            ).SetEase(SinkEase).OnComplete(TweenComplete);
        }

        public override TaskStatus OnUpdate()
        {
            if (IsSinkComplete)
                return TaskStatus.Success;
            else
                return TaskStatus.Running;
        }

        public void TweenComplete()
        {
            IsSinkComplete = true;
        }
    }
}
