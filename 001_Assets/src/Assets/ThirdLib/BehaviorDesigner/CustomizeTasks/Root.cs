/*
 * Declares a behavior tree action that holds only a shared BehaviorID, whose tooltip describes it
 * as an entry in a common behavior config table. The class adds no methods of its own.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=53")]
    [TaskDescription("创建通用并行行为")]
    [TaskIcon("BehaviorTreeReferenceIcon.png")]
    public class MakeRuntimeActionManager : Action
    {
        [Tooltip("通用行为配置表中的行为ID")]
        public SharedInt BehaviorID;
    }

    
}
