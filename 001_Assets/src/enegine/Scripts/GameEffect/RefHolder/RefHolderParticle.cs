/*
 * Puts a four-state lifecycle in front of the ParticleSystemController on the same object, so
 * callers can wake, sleep, or schedule sleep without repeating work. eWaitingSleep means Update is
 * counting toward DelayGotoSleepTime, eGoingtoSleep means the controller is running its own sleep,
 * and eSleeping is set by the sleep handler once that sleep finishes. DestroyAfterSleep is read
 * only in Awake to pick whether the handler destroys the object or only deactivates it, so
 * changing it later has no effect. Sleep and DelayGotoSleep each act only from eAwaken.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Common;

namespace GameEffects
{
    [HideInInspector]
    public class RefHolderParticle : RefHolder
    {
        private ParticleSystemController mParticle;

        // 在沉睡到时候摧毁自身  不适用于对象池,适用于动态特效
        public bool DestroyAfterSleep;

        protected eEffectState mIsAwaken = eEffectState.eAwaken;
        public enum eEffectState
        {
            eAwaken,
            eWaitingSleep,
            eGoingtoSleep,
            eSleeping
        }

        // 清理特效无用内存时间
        protected float DelayGotoSleepTime;
        protected float DelayGotoSleepTimePassed;

        protected override void Awake()
        {
            base.Awake();
            mParticle = gameObject.GetComponent<ParticleSystemController>();
            if (mParticle)
            {
                if (DestroyAfterSleep == true)
                {
                    mParticle.SleepHandler = DoDestroyAfterSleep;
                }
                else
                {
                    mParticle.SleepHandler = DoInactiveAfterSleep;
                }
            }
            // Update is the delay timer, so the component stays disabled until DelayGotoSleep
            // starts a countdown.
            enabled = false;
        }

        // 只有动态特效会用到,因为动态特效每次重新添加的会走awake
        public void ForceWakeup()
        {
            enabled = false;
            mIsAwaken = eEffectState.eAwaken;
            // Toggling the object off and then on makes Unity run OnDisable and OnEnable on its
            // components again.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        // 特效复用
        public void Wakeup()
        {
            switch (mIsAwaken)
            {
                case eEffectState.eAwaken:
                    break;
                case eEffectState.eWaitingSleep:
                    // The controller never started sleeping, so cancelling the timer is enough.
                    enabled = false;
                    break;
                case eEffectState.eGoingtoSleep:
                    enabled = false;
                    // The controller was put to sleep, so its Wakeup runs in full rather than
                    // stopping at the already-awake warning.
                    mParticle.Wakeup();
                    break;
                case eEffectState.eSleeping:
                    enabled = false;
                    gameObject.SetActive(true);
                    mParticle.Wakeup();
                    break;
                default:
                    break;
            }
            mIsAwaken = eEffectState.eAwaken;
        }

        public void Sleep()
        {
            switch (mIsAwaken)
            {
                case eEffectState.eAwaken:
                    mIsAwaken = eEffectState.eGoingtoSleep;
                    mParticle.Sleep();
                    enabled = false;
                    break;
                case eEffectState.eWaitingSleep:
                case eEffectState.eGoingtoSleep:
                case eEffectState.eSleeping:
                default:
                    break;
            }

        }

        public void DelayGotoSleep(float delay)
        {

            switch (mIsAwaken)
            {
                case eEffectState.eAwaken:
                    mIsAwaken = eEffectState.eWaitingSleep;
                    DelayGotoSleepTimePassed = 0;
                    DelayGotoSleepTime = delay;
                    enabled = true;
                    break;
                case eEffectState.eWaitingSleep:
                case eEffectState.eGoingtoSleep:
                case eEffectState.eSleeping:
                default:
                    break;
            }
        }

        protected void Update()
        {
            DelayGotoSleepTimePassed += Time.deltaTime;
            // The test is strict, so a delay of 0 fires on the first frame with a nonzero
            // deltaTime. With a delay of 2 and 0.5 s frames, it fires on the fifth frame, when the
            // total reaches 2.5.
            if (DelayGotoSleepTimePassed > DelayGotoSleepTime)
            {
                enabled = false;
                mIsAwaken = eEffectState.eGoingtoSleep;
                mParticle.Sleep();
            }
        }

        private void DoDestroyAfterSleep(ParticleSystemController which)
        {
            Destroy(gameObject);
        }

        private void DoInactiveAfterSleep(ParticleSystemController which)
        {
            mIsAwaken = eEffectState.eSleeping;
            gameObject.SetActive(false);
        }
    }
}
