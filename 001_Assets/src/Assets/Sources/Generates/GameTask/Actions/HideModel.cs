/*
 * Hides the actor's model by deactivating its model root GameObject when the task starts, then
 * succeeds at once. Nothing in this task turns the model back on.
 */
using UnityEngine;
using ActorSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("隐藏Actor模型节点")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/HideModel.png")]
    public class HideModel : Action
    {
        public override void OnStart()
        {
            //执行效果
            Actor actor = gameObject.GetComponent<Actor>();
            actor.GetModelRoot().gameObject.SetActive(false);
        }
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
