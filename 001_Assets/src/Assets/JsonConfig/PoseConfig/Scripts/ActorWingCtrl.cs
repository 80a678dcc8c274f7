/*
 * Shows and hides a wing attachment in an endless timed cycle driven by config. SetWing looks up
 * the wing's config by id, takes the HP_WING attachment, adds a Scheduler component and starts the
 * loop, in which ShowWing and HideWing each schedule the other after their configured delay.
 * isRuning lets setup run only once per component, and valid, set through SetEnable, gates the
 * visibility changes while the timer loop keeps going.
 */
using UnityEngine;
using ConfigData;
using AdvancedInspector;
using Common;

namespace ActorSystem
{
    public class ActorWingCtrl : MonoBehaviour
    {
        float showTime;
        float hideTime;
        bool isRuning;

        public ActorModelBuilder _modelBuilder;
        private Scheduler scheduler;

        AttachmentSlot wingObj;
        private bool valid = true;

        private void SetVisible(bool show)
        {
            if (wingObj != null && wingObj.gameObject != null && valid)
            {
                wingObj.gameObject.SetActive(show);
            }
        }

        private void ShowWing()
        {
            SetVisible(true);
            scheduler.AddDelayCallback(showTime, HideWing);
        }

        private void HideWing()
        {
            SetVisible(false);
            scheduler.AddDelayCallback(hideTime, ShowWing);
        }

        /// <summary>
        /// SetVisible here still sees the old flag, so the wing is shown only if it was already
        /// enabled; the new flag then governs every later toggle of the cycle.
        /// </summary>
        public void SetEnable(bool active)
        {
            SetVisible(true);
            valid = active;
        }

        public void SetWing(int wingId, ActorModelBuilder _builder)
        {
            if (isRuning) return;
            
            _modelBuilder = _builder;
            wingshowconfig wingshow = ActorModelBuilder.s_wingshowconfig.Get(wingId, true);

            if(!isRuning && wingshow != null && wingshow.ShowTime != null && wingshow.ShowTime.Count > 0)
            {
                wingObj   = _modelBuilder.GetAttachment(eBodyParts.HP_WING);
                scheduler = gameObject.AddComponent<Scheduler>();

                // ShowTime holds milliseconds, so an entry of 1500 becomes 1.5 seconds.
                showTime = wingshow.ShowTime[0] * 0.001f;
                hideTime = wingshow.ShowTime[1] * 0.001f;

                isRuning = true;
                
                ShowWing();
            }
        }
    }
}
