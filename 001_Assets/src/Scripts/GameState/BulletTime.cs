/*
 * Slows game time for a set number of real seconds and announces when the slow-down starts and
 * ends. StartBulletTime sets the scale and enables the component. Update then ends the effect by
 * disabling the component, and OnDisable puts the time scale back to 1.
 */
using GameCore;
using UnityEngine;

namespace GameLogic
{
    public class BulletTimeObj : MonoBehaviour
    {
        public float ScaleTime;
        public float Duration;

        protected float RemoveTimePassed;

        public void StartBulletTime(float scaleTime, float duration)
        {
            ScaleTime = scaleTime;
            Duration = duration;
            // Resetting the scale to 1 before multiplying stops repeated calls from compounding.
            // Two calls with 0.5 leave the scale at 0.5, not 0.25.
            Time.timeScale = 1;
            // Real time is used because scaled time would stretch the duration. At scale 0.2, 1
            // scaled second would take 5 real seconds.
            RemoveTimePassed = Time.realtimeSinceStartup;
            Time.timeScale *= ScaleTime;
            this.enabled = true;
            MsgDispatcher.SendMessage(GlobalEventType.BULLET_TIME_START);
        }

        void OnDisable()
        {
            // Every way this component gets disabled restores normal speed, including the path
            // where the duration runs out.
            Time.timeScale = 1;
        }

        void Update()
        {
            if(Duration > 0)
            {
                if(Time.realtimeSinceStartup - RemoveTimePassed > Duration) //to prevent damage calculation error in bullet time
                {
                    MsgDispatcher.SendMessage(GlobalEventType.BULLET_TIME_END);
                    this.enabled = false;
                }
            }
            else
            {
                // A duration of zero or less ends the effect on the first frame, and no end
                // message is sent.
                this.enabled = false;
            }
        }
    }
}
