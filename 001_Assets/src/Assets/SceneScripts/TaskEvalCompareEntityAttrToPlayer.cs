/*
 * Behavior Designer condition task that passes the Creature on the resolved GameObject, with a
 * source and a destination attribute key, to ActionVariable.EvalAttr2Player. It then treats the
 * returned int as an ordering by its sign: zero, positive or negative. The configured eCompareType
 * chooses which signs make the task succeed, and every other outcome fails it.
 */
using UnityEngine;
using GameSkills.Data;
using GameLogic;
using ActionSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("逻辑条件/EvalCompareEntityAttrToPlayer")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskDescription("EvalCompareEntityAttrToPlayer")]
    [TaskIcon("Assets/Icons/EvalCompareEntityAttrToPlayer.png")]
    public class EvalCompareEntityAttrToPlayer : EvalCompareEntityAttrBase2
    {
        [EntityAttrKeyAttribute(IsSrc = true, IsEvalWithPlayer = true)]
        public int src_key;

        [EntityAttrKeyAttribute(IsSrc = false, IsEvalWithPlayer = true)]
        public int dst_key;

        /// <summary>
        /// This is the comparison applied to the sign of the EvalAttr2Player result, not to the raw
        /// attribute values.
        /// </summary>
        public ActionSystem.eCompareType flag;

        public override TaskStatus OnUpdate()
        {
            GameObject this_obj = GetDefaultGameObject(InputGameObject.Value);
            Creature _this = this_obj.GetComponent<Creature>();
            // Only the sign of this result matters. For example, a result of -3 passes less,
            // less_equal and not_equal, and fails equal, greater and greater_equal.
            int flag2 = ActionVariable.EvalAttr2Player(dataType, _this.EntityAttr, src_key, dst_key);
            switch (flag)
            {
                case ActionSystem.eCompareType.equal:
                    return flag2 == 0 ? TaskStatus.Success : TaskStatus.Failure;
                case ActionSystem.eCompareType.not_equal:
                    return flag2 != 0 ? TaskStatus.Success : TaskStatus.Failure;
                case ActionSystem.eCompareType.greater:
                    return flag2 > 0 ? TaskStatus.Success : TaskStatus.Failure;
                case ActionSystem.eCompareType.greater_equal:
                    return flag2 >= 0 ? TaskStatus.Success : TaskStatus.Failure;
                case ActionSystem.eCompareType.less:
                    return flag2 < 0 ? TaskStatus.Success : TaskStatus.Failure;
                case ActionSystem.eCompareType.less_equal:
                    return flag2 <= 0 ? TaskStatus.Success : TaskStatus.Failure;

            }
            // This is reached only for an eCompareType value that no case above handles, so the
            // task fails rather than throwing.
            return TaskStatus.Failure;
        }
    }
}
