/*
 * Behavior tree action that shows floating damage text for a Creature. It uses InputGameObject, or
 * the task's own GameObject by default, and reads that object's Creature. It passes the damage
 * type, the DamageID value as text, the direction and the canvas index to the HUD helper, then
 * succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("MovieActor")]
    [TaskDescription("显示伤害文字")]
    [TaskIcon("Assets/Icons/DisplayHUDDamage.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class DisplayHUDDamage : Action
    {
        public SharedInt DamageType;
        public SharedInt DamageID;
        public SharedVector3 DamageDirection;
        public SharedGameObject InputGameObject;
        public int CanvasIndex = 1;

        public override TaskStatus OnUpdate()
        {

            var owner = GetDefaultGameObject(InputGameObject.Value);
            GameLogic.Creature owner_creature = owner.GetComponent<GameLogic.Creature>();
            Helpers.HUDHelpers.SimpleFloatTextEntity(DamageType.Value, owner_creature, DamageID.Value.ToString(), DamageDirection.Value, CanvasIndex);
            return TaskStatus.Success;
        }
    }
}
