/*
 * Waits waitTime milliseconds of game time and then succeeds. Time spent paused is excluded by
 * moving the start time forward by the paused span.
 */
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Wait a specified amount of time. The task will return running until the task is done waiting. " +
                     "It will return success after the wait time has elapsed.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=22")]
    [TaskIcon("{SkinColor}WaitIcon.png")]
    public class WaitMs : Action
    {
        [Tooltip("等待时间(毫秒)")]
        public SharedInt waitTime = 0;

        // The time when the task started to wait
        private float waitDuration;
        private float startTime;
        private float pauseTime;

        public override void OnStart()
        {
            startTime = Time.time;
            // For example, 1500 ms gives 1.5 seconds, and negative values clamp to 0.
            waitDuration = waitTime.Value * 0.001f;
            if (waitDuration < 0.0f)
                waitDuration = 0.0f;
        }
        public override TaskStatus OnUpdate()
        {
            // The wait is over once the current time passes the start time + the wait time
            if (startTime + waitDuration < Time.time)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        public override void OnPause(bool paused)
        {
            if (paused)
            {
                pauseTime = Time.time;
            }
            else
            {
                // For example, pausing at 10 s and resuming at 13 s moves startTime 3 s later,
                // leaving the remaining wait unchanged.
                startTime += (Time.time - pauseTime);
            }
        }

        public override void OnReset()
        {
            // Each assignment goes through SharedInt's implicit conversion, so the field ends as a
            // new SharedInt holding 0.
            waitTime = 1;
            waitTime = 0;
        }
    }
}
