/*
 * Contract for area triggers: state check by position, reset by index, scene-leave notice.
 */
using UnityEngine;

namespace AreaTriggers
{
    public interface IAreaTrigger
    {
        TriggerState CheckEventState(Vector3 mainPos);

        void ResetTrigger(int index);

        void OnLeaveScene();
    }
}
