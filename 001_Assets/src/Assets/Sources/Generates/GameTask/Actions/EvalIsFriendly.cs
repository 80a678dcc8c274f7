/*
 * A condition that succeeds when the ActionVariable friendliness test on the input object's
 * creature gives the same answer as flag.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("EvalIsFriendly")]
    [TaskCategory("逻辑条件/EvalIsFriendly")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/EvalIsFriendly.png")]
    public class EvalIsFriendly : Action
    {
        public SharedGameObject InputGameObject;
        /// <summary>
        /// True succeeds on friendly creatures. False succeeds on creatures the helper does not
        /// call friendly.
        /// </summary>
        public bool flag = true;
        public override TaskStatus OnUpdate()
        {
            GameObject go = GetDefaultGameObject(InputGameObject.Value);

            GameLogic.Creature cachedCreature = go.GetComponent<GameLogic.Creature>();
            if (ActionSystem.ActionVariable.IsFriendly(cachedCreature) == flag)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
