/*
 * Behavior tree action that sends a PlayMainEffect command event, with the shared Param value, to
 * the Creature on its GameObject and then succeeds in the same update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("技能事件")]
    [TaskDescription("播放主特效事件,主要用于动效")]
    [TaskIcon("Assets/Icons/OnCommandSkillMainEffect.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class OnCommandSkillMainEffect : Action
    {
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
            // Param.Value is read on every update, so a change to the shared variable is picked up
            // the next time the task runs.
            creature.OnCommandEvent(ConfigData.eCommandEvent.PlayMainEffect, Param.Value);
            return TaskStatus.Success;
        }
    }
}
