/*
 * Behavior tree action that sends a KickCalc command event, carrying the shared integer Param, to
 * the Creature on its GameObject and succeeds at once.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("技能事件")]
    [TaskDescription("击飞事件")]
    [TaskIcon("Assets/Icons/CommandKick.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class OnCommandKick : Action
    {
        public SharedInt Param;
        protected GameLogic.Creature creature;

        public override void OnAwake()
        {
            // The Creature is looked up once on awake, and OnUpdate uses the cached reference.
            creature = gameObject.GetComponent<GameLogic.Creature>();
        }

        public override void OnStart()
        {
        }
      

        public override TaskStatus OnUpdate()
        {
            creature.OnCommandEvent(ConfigData.eCommandEvent.KickCalc,Param.Value);
            return TaskStatus.Success;
        }
    }
}
