/*
 * Picks one integer at random from a list set in the inspector and writes it to storeResult,
 * always returning Success.
 */
using UnityEngine;
using System.Collections.Generic;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("随机")]
    [TaskDescription("从队列随机一个数值，一般用来随机ID")]
    [TaskIcon("Assets/Icons/RandomArray.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class RandomArrayNumber : Action
    {
        
        [Tooltip("随机的队列")]
        public List<int> ArrayOfInteger=new List<int>();

        [Tooltip("保存的结果")]
        public SharedInt storeResult;

        public override TaskStatus OnUpdate()
        {
            if (ArrayOfInteger.Count>0)
            {
                // The int overload of Random.Range excludes the upper bound: for three entries the
                // index is 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, ArrayOfInteger.Count);
                storeResult.Value = ArrayOfInteger[index];
            }
            
            // An empty list leaves storeResult unchanged, yet the task still succeeds.
            return TaskStatus.Success;
        }

        public override void OnReset() {
        }
    }
}
