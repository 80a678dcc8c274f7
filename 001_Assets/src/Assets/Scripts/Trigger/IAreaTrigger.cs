using UnityEngine;

namespace AreaTriggers
{
    // A trigger of the scene that AreaTriggerManager checks against the player's position.
    public interface IAreaTrigger
    {
        TriggerState CheckEventState(Vector3 mainPos);

        void ResetTrigger(int index);

        void OnLeaveScene();
    }
}
