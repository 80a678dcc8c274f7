/*
 * Behavior tree action that writes a shared float into Unity's global Time.timeScale and succeeds
 * in the same update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace CustomBehavior
{
    [TaskCategory("Custom/Time")]
    [TaskDescription("Sets the scale at which time is passing.")]
    public class SetTimeScale : Action
    {
        public SharedFloat timeScale;
        public bool isSetValueOnComplete = false;

        public override TaskStatus OnUpdate()
        {
            Time.timeScale = timeScale.Value;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // Reset leaves the shared value at 0, and applying 0 pauses all scaled time.
            timeScale.Value = 0;
        }

        public override void OnBehaviorComplete()
        {
            if (isSetValueOnComplete)
                Time.timeScale = timeScale.Value;
        }
    }
}
