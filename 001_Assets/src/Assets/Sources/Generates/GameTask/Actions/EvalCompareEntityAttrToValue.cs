/*
 * A condition that compares one attribute of the creature on the input object with a fixed number
 * or a global variable, then succeeds or fails by the chosen comparison. The evaluation call
 * returns a signed result, and the switch maps its sign to the operator held in flag.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("EvalCompareEntityAttrToValue")]
    [TaskCategory("逻辑条件/EvalCompareEntityAttrToValue")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/EvalCompareEntityAttrToValue.png")]
    public class EvalCompareEntityAttrToValue: EvalCompareEntityAttrBase
    {
        /// <summary>
        /// The attribute key to read. The inspector dropdown is filled from AllKeys.
        /// </summary>
        [Sirenix.OdinInspector.ValueDropdown("AllKeys"), EntityAttrKey(IsSrc = true, IsEvalWithPlayer = false)]
        public int src_key;
        public ActionSystem.eCompareType flag;
        /// <summary>
        /// Zero means the comparison uses the constant localVar. Any other value names the global
        /// variable to compare with.
        /// </summary>
        public int globalVarID;
        public long localVar;
        public override TaskStatus OnUpdate()
        {
            GameObject go = GetDefaultGameObject(InputGameObject.Value);

            GameLogic.Creature creature = go.GetComponent<GameLogic.Creature>();
            int ret = 0;
            // Chooses the comparison source. With globalVarID 0 the constant localVar is used;
            // otherwise the global variable with that id is used.
            if (globalVarID == 0)
            {
                ret = ActionSystem.ActionVariable.EvalAttr2Number(dataType, creature.EntityAttr, src_key, localVar);
            }
            else
            {
                ret = ActionSystem.ActionVariable.EvalAttr2Value(dataType, creature.EntityAttr, src_key, globalVarID);
            }
            // ret is read as a three-way result: zero means equal, positive means greater,
            // negative means less. For example, ret 1 passes greater, greater_equal and not_equal.
            // A flag value not listed here falls through to Failure.
            switch (flag)
            {
                case ActionSystem.eCompareType.equal:
                    if (ret == 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.not_equal:
                    if (ret != 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.greater:
                    if (ret > 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.greater_equal:
                    if (ret >= 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.less:
                    if (ret < 0) return TaskStatus.Success; break;
                case ActionSystem.eCompareType.less_equal:
                    if (ret <= 0) return TaskStatus.Success; break;
            }
            return TaskStatus.Failure;
        }
    }
}
