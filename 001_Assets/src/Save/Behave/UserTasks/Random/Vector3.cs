/*
 * Stores a random Vector3 between min and max in a shared variable and succeeds in the same
 * update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("随机")]
    [TaskDescription("随机")]
    [TaskIcon("Assets/Icons/RandomVector3.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class RandomVector3 : Action
    {
        [Tooltip("The minimum amount")]
        public SharedVector3 min;
        [Tooltip("The maximum amount")]
        public SharedVector3 max;
        [Tooltip("Is the maximum value inclusive?")]
        public bool inclusive;

        [Tooltip("The variable to store the result")]
        public SharedVector3 storeResult;

        public override TaskStatus OnUpdate()
        {
            Vector3 result;
            result = new Vector3();
            
            // Both branches make the same calls. Each axis is drawn on its own with the float
            // Random.Range, which can return either bound, so min (0,0,0) and max (1,2,3) give x
            // in [0,1], y in [0,2] and z in [0,3].
            if (inclusive)
            {
                result.x = Random.Range(min.Value.x, max.Value.x); ;
                result.y = Random.Range(min.Value.y, max.Value.y); ;
                result.z = Random.Range(min.Value.z, max.Value.z); ;
            }
            else
            {
                result.x = Random.Range(min.Value.x, max.Value.x);
                result.y = Random.Range(min.Value.y, max.Value.y);
                result.z = Random.Range(min.Value.z, max.Value.z);
            }
            storeResult.Value = result;
            return TaskStatus.Success;
        }

        /// <summary>
        /// Sets min, max and the stored result to zero and turns inclusive off.
        /// </summary>
        public override void OnReset()
        {
            min.Value = Vector3.zero;
            max.Value = Vector3.zero;
            inclusive = false;
            storeResult.Value = Vector3.zero;
        }
    }
}
