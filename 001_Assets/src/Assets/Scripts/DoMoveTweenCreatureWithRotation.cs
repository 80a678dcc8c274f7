/*
 * Starts the base move, then also turns the Creature to the absolute yaw given by TargetDirection,
 * in degrees. A negative TargetDirection means no extra rotation.
 */
using UnityEngine;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("位移")]
    [TaskDescription("移动Tween")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/DoMoveTweenCreatureWithRotation.png")]
    public class DoMoveTweenCreatureWithRotation : DoMoveTweenCreature
    {
        public SharedInt TargetDirection;

        public DoMoveTweenCreatureWithRotation()
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            if (TargetDirection.Value < 0)
            {
                return;
            }
            // TargetDirection 90 gives Euler (0,90,0), a yaw of 90 degrees; this rotation is
            // applied after any facing that the base DoStartMove did.
            Vector3 dir = new Vector3(0.0f,(float)TargetDirection.Value, 0.0f);
            // A negative TurnSpeed sets the transform's rotation at once; otherwise the Creature
            // turns over time at TurnSpeed.
            if (TurnSpeed < 0)
            {
                transform.rotation = Quaternion.Euler(dir);
            }
            else
            {
                mCreature.TurnTo(dir.y, TurnSpeed);
            }
        }
    }
}
