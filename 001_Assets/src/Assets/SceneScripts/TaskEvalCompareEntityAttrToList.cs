/*
 * Behavior Designer condition task that resolves a GameObject from InputGameObject, takes its
 * Creature component, and passes that creature's EntityAttr with src_key and globalVarID to
 * ActionVariable.EvalAttr2List. The task succeeds only when the boolean result equals flag.
 */
using UnityEngine;
using GameSkills.Data;
using GameLogic;
using ActionSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("逻辑条件/EvalCompareEntityAttrToList")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskDescription("EvalCompareEntityAttrToList")]
    [TaskIcon("Assets/Icons/EvalCompareEntityAttrToList.png")]
    public class EvalCompareEntityAttrToList : EvalCompareEntityAttrBase
    {
        [EntityAttrKeyAttribute(IsSrc = true, IsEvalWithPlayer = false)]
        public int src_key;

        public int globalVarID;
        /// <summary>
        /// This is the expected result of EvalAttr2List. With the default true, the task succeeds
        /// on a true result; setting it to false inverts the condition.
        /// </summary>
        public bool flag = true;

        public override TaskStatus OnUpdate()
        {
            GameObject this_obj = GetDefaultGameObject(InputGameObject.Value);
            Creature _this= this_obj.GetComponent<Creature>();
            if (ActionVariable.EvalAttr2List(dataType, _this.EntityAttr, src_key, globalVarID)==flag)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
