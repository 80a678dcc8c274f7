/*
 * A condition that succeeds when the answer to "does the creature's entity type match entity_type"
 * agrees with flag. It can therefore test either "is this type" or "is not this type".
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("EvalIsEntityType")]
    [TaskCategory("逻辑条件/EvalIsEntityType")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/EvalIsEntityType.png")]
    public class EvalIsEntityType : Action
    {
        public SharedGameObject InputGameObject;
        public ConfigData.eEntityType entity_type;
        public bool flag = true;
        public override TaskStatus OnUpdate()
        {
            GameObject go = GetDefaultGameObject(InputGameObject.Value);

            GameLogic.Creature creature = go.GetComponent<GameLogic.Creature>();
            // The == operator is left-associative, so this reads (EntityType == entity_type) ==
            // flag. With flag false, a matching type returns Failure.
            if (creature.EntityType == entity_type == flag)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
