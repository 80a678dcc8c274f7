/*
 * A condition that asks the shared ActionVariable helper whether the creature on the input object
 * is an enemy. It succeeds when that answer matches flag.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("EvalIsEnemy")]
    [TaskCategory("逻辑条件/EvalIsEnemy")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/EvalIsEnemy.png")]
    public class EvalIsEnemy : Action
    {
        public SharedGameObject InputGameObject;
        /// <summary>
        /// True succeeds for enemies. False inverts the test, so the task succeeds for creatures
        /// the helper does not call enemies.
        /// </summary>
        public bool flag = true;
        public override TaskStatus OnUpdate()
        {
            GameObject go = GetDefaultGameObject(InputGameObject.Value);

            GameLogic.Creature cachedCreature = go.GetComponent<GameLogic.Creature>();
            if (ActionSystem.ActionVariable.IsEnemy(cachedCreature) == flag)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
