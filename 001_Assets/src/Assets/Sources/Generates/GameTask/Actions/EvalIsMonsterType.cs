/*
 * A condition that passes the input creature and globalVarID to ActionVariable.IsMonsterType. It
 * succeeds when that answer equals flag.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("EvalIsMonsterType")]
    [TaskCategory("逻辑条件/EvalIsMonsterType")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/EvalIsMonsterType.png")]
    public class EvalIsMonsterType : Action
    {
        public SharedGameObject InputGameObject;
        /// <summary>
        /// False inverts the result of the monster-type test.
        /// </summary>
        public bool flag = true;
        /// <summary>
        /// Passed unchanged to IsMonsterType; it defaults to 1.
        /// </summary>
        public int globalVarID = 1;
        public override TaskStatus OnUpdate()
        {
            GameObject go = GetDefaultGameObject(InputGameObject.Value);

            GameLogic.Creature cachedCreature = go.GetComponent<GameLogic.Creature>();
            if (ActionSystem.ActionVariable.IsMonsterType(cachedCreature, globalVarID) == flag)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
