/*
 * Moves the object along a parabola that leaves pointA and reaches pointB after time seconds under
 * vertical acceleration g. Fire, invoked from the inspector, places the object at pointA and
 * computes the launch velocity. Update then adds the accumulated gravity to that velocity each
 * frame, steps the position and turns the object to face its motion.
 */
using UnityEngine;
using CSG;
using AdvancedInspector;

namespace GameEffects
{
    /// <summary>
    /// 抛物线物理
    /// </summary>
    public class ParabolicBase : MonoBehaviour
    {
        public float time = 3f;
        public float g = -10f;
        public Transform pointA;
        public Transform pointB;
        private Vector3 speed;
        private Vector3 Gravity;
        private float dTime;
        private Vector3 currentAngle;
        private Vector3 dir = Vector3.zero;
        /// <summary>
        /// 物体的发射函数
        /// </summary>
        [Inspect]
        [Descriptor(Name = "发射")]
        void Fire()
        {
            transform.position = pointA.position;
            // Horizontal components cover the gap evenly over time, and the vertical one solves dy
            // = v·t + g·t²/2 for v. For example, equal heights with time 3 and g -10 give v_y =
            // 15.
            speed = new Vector3((pointB.position.x - pointA.position.x) / time, (pointB.position.y - pointA.position.y) / time - (0.5f * g * time), (pointB.position.z - pointA.position.z) / time);
            Gravity = Vector3.zero;
            dTime = 0;
        }
        /// <summary>
        /// 每帧更新
        /// </summary>
        void Update()
        {
            //重力是物体的抛物线变成弧线  
            Gravity.y = g * (dTime += Time.deltaTime);
            // Gravity holds g times the elapsed time, so the vertical velocity shrinks and then
            // reverses, bending the path into an arc.
            dir = speed + Gravity;
            transform.position += dir * Time.deltaTime;
            transform.rotation = Quaternion.LookRotation(dir.normalized);
        }

        public void OnDrawGizmos()
        {
            Gizmos.DrawRay(transform.position, dir.normalized);
        }
    }
}
