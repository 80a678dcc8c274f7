/*
 * Turns the owning creature toward its current target a little each frame and keeps running while
 * a target exists. The target comes from the creature's CurrentTarget. When the target is lost,
 * the task ends with Success or Failure as IsLostTargetSuccess chooses.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("朝向当前目标，游戏逻辑决定当前目标")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/FaceToLockTarget.png")]
    public class FaceToLockTarget : Action
    {
        [BehaviorDesigner.Runtime.Tasks.Tooltip("目标,如果为0的时候就是使用程序定义的锁定目标")]
        public SharedInt64 TargetHandle;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("目标丢失时返回失败还是成功，默认失败")]
        public bool IsLostTargetSuccess;
        protected GameLogic.Creature _mCreature;
        public override void OnAwake()
        {
            // Cached once here. OnUpdate depends on the owning object carrying a Creature.
            _mCreature = gameObject.GetComponent<GameLogic.Creature>();
        }
        public override TaskStatus OnUpdate()
        {
            GameLogic.Creature t = _mCreature.CurrentTarget;
            if (t != null)
            {
                var trans = this._mCreature.transform;
                // A Slerp factor of 6 * deltaTime covers part of the remaining angle each frame.
                // At 60 fps the factor is about 0.1, so roughly a tenth of the gap closes per
                // frame. The look direction includes the height difference too.
                var lastRotation = trans.rotation;

                //计算旋转公式
                _mCreature.transform.rotation = Quaternion.Slerp(lastRotation, Quaternion.LookRotation(t.transform.position - trans.position), 6 * Time.deltaTime);
                // The task never finishes on its own while a target exists, so a parent has to
                // abort it.
                return TaskStatus.Running;
            }
            else
            {
                if (IsLostTargetSuccess)
                {
                    return TaskStatus.Success;
                }
                return TaskStatus.Failure;
            }
        }
    }
}
