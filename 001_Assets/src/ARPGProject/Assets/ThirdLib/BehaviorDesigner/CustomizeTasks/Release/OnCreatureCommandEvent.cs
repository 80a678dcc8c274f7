/*
 * Forwards the inspector-chosen event type, together with the shared integer Param, to the
 * Creature on the same GameObject, and reports Success after one update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Creature")]
    [TaskDescription("通知逻辑一个事件")]
    [TaskIcon("Assets/Icons/OnCreatureCommandEvent.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class OnCreatureCommandEvent : Action
    {
        /// <summary>
        /// This is set per task instance, so a single task class can send any command event.
        /// </summary>
        public ConfigData.eCommandEvent EventType;
        public SharedInt Param;
        protected GameLogic.Creature creature;

        public override void OnAwake()
        {
            creature = gameObject.GetComponent<GameLogic.Creature>();
        }

        public override void OnStart()
        {
        }


        public override TaskStatus OnUpdate()
        {
            // Nothing is read back from the Creature, so the task returns Success whatever the
            // Creature does with the event.
            creature.OnCommandEvent(EventType,Param.Value);
            return TaskStatus.Success;
        }
    }
}
