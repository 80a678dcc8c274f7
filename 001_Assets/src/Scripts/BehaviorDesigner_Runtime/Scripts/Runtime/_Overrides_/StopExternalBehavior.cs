/*
 * Behavior tree action configured with a tree group choice and holding a private creature
 * reference.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using ConfigData;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Its category puts it in the same editor task group as StartExternalBehavior and
    /// StopThisBehavior.
    /// </summary>
    [TaskCategory("外部行为树")]
    [TaskDescription("Start a new behavior tree and return success after it has been started.")]
    [TaskIcon("{SkinColor}StopBehaviorTreeIcon.png"), HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class StopExternalBehavior : Action
    {
        [Tooltip("行为组")]
        public eBehaviorTreeType WhichTree;

        private Creature mCreature;
    }
}
