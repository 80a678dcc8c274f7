/*
 * Behavior tree action that raises a hit-calculation command event, a kick-calculation command
 * event, or both on the Creature of its GameObject. Each event carries parameter 0, and the task
 * succeeds in the same update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("技能事件")]
    [TaskDescription("命中事件")]
    [TaskIcon("Assets/Icons/CommandHit.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class OnCommandHit : Action
    {
        public bool HitEvent = true;
        public bool KickEvent = false;

        protected GameLogic.Creature creature;

        public override void OnAwake()
        {
            creature = gameObject.GetComponent<GameLogic.Creature>();
        }

        public override void OnStart()
        {
        }
        void RestoreSpeed(uint id)
        {
            creature.SetAnimatorSpeed(1);
        }

        public override TaskStatus OnUpdate()
        {
            // With both flags set, the hit event is sent before the kick event. With both off,
            // nothing is sent and the task still returns Success.
            if(HitEvent)
                creature.OnCommandEvent(ConfigData.eCommandEvent.HitCalc, 0);

            if(KickEvent)
                creature.OnCommandEvent(ConfigData.eCommandEvent.KickCalc, 0);

            return TaskStatus.Success;
        }
    }
}
