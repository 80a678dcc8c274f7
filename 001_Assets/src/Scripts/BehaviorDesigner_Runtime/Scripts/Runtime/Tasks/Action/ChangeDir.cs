/*
 * A behavior-tree action that turns a Creature to direction Dir and then succeeds. The Creature
 * comes from InputGameObject, or from the task's own object when that is unset.
 */
using UnityEngine;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("MovieActor")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("MovieActor")]
    [TaskIcon("Assets/Icons/ChangeDir.png")]
    public class ChangeDir : Action
    {
        public SharedGameObject InputGameObject;

        public bool Now = false;

        public SharedInt Dir;

        public bool IgnoreMinus = true;

        public override TaskStatus OnUpdate()
        {
            // GetDefaultGameObject falls back to the task's own GameObject when the shared value
            // is null.
            GameObject go = GetDefaultGameObject(InputGameObject.Value);
            Creature creature = go.GetComponent<Creature>();
            // With IgnoreMinus on, a negative Dir such as -1 means "keep the current direction":
            // the task succeeds without calling ChangeDir.
            if (IgnoreMinus && Dir.Value < 0)
            {
                return TaskStatus.Success;
            }
            creature.ChangeDir(Dir.Value, Now);
            return TaskStatus.Success;
        }
    }
}
