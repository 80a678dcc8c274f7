/*
 * Moves this transform along a simple ballistic arc until its world height drops below zero.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("投射一个物体")]
    [TaskCategory("位移")]
    [TaskIcon("Assets/Icons/ProjectileTransform.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class ProjectileTransform : Action
    {
        public SharedVector3 Direction;
        //初始速度
        public float Power = 10;
        //夹角
        public float Angle = 45;
        //重力加速度
        public float Gravity = -10;
        //重力结果
        Vector3 GravitySpeed = Vector3.zero;
        //初速度
        Vector3 MoveSpeed;
        //时间累加
        float dTime = 0;
        public override void OnStart()
        {
            GravitySpeed = Vector3.zero;
            dTime = 0;
            Vector3 direction = Direction.Value;
            Vector3 axis = Vector3.Cross(direction, Vector3.up);
            // The axis is perpendicular to Direction and world up, and the rotation tilts
            // Direction upward by Angle degrees. Direction is not normalized, so its length scales
            // the speed. Example: forward, Angle 45 and Power 10 give about (0, 7.07, 7.07).
            MoveSpeed = Quaternion.AngleAxis(Angle, axis) * direction * Power;
        }
        public override TaskStatus OnUpdate()
        {
            dTime += Time.deltaTime;
            // Gravity's pull grows as Gravity times the elapsed time and is added to the constant
            // launch velocity each frame.
            GravitySpeed.y = Gravity * dTime;
            transform.position += MoveSpeed * Time.deltaTime;
            transform.position += GravitySpeed * Time.deltaTime;
            // A transform that starts below zero height ends the task on its first update.
            if (transform.position.y < 0)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }
        public override void OnDrawGizmos()
        {
        }
    }
}
