/*
 * A behavior-tree action that moves the object held in go under parent's transform when it starts,
 * then succeeds on the first update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("改变父节点")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("实体")]
    [TaskIcon("Assets/Icons/ChangeParent.png")]
    public class ChangeParent : Action
    {
        public SharedGameObject go;
        public SharedGameObject parent;
        public override void OnAwake()
        {
        }

        public override void OnStart()
        {
            // Assigning transform.parent behaves like SetParent(parent, true): the object keeps
            // its world position, rotation and scale.
            go.Value.transform.parent = parent.Value.transform;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
