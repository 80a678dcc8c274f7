/*
 * Runs the same four-state sleep scheme as RefHolderParticle, but a finished sleep hides the
 * effect in place instead of deactivating or destroying it. Hide disables the renderers, sets
 * animators to cull completely and stops particle systems, caching all three arrays. Show wakes
 * the ParticleSystemController, then re-enables, replays and restarts exactly what the last Hide
 * cached. The controller's sleep handler calls Hide, so both Sleep and DelayGotoSleep reach it
 * once the controller's own sleep path finishes.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Common;

namespace GameEffects
{
    [HideInInspector]
    public class SingletonEffectController : MonoBehaviour
    {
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
        protected ParticleSystemController mParticle;

        protected void Awake()
        {
            mParticle = gameObject.GetComponent<ParticleSystemController>();
            if (mParticle)
            {
                mParticle.SleepHandler = DoInactiveAfterSleep;
            }
            // Update drives the delayed-sleep countdown, so it runs only between DelayGotoSleep
            // and the countdown's expiry.
            enabled = false;
        }

        // 只有动态特效会用到,因为动态特效每次重新添加的会走awake
        public void ForceWakeup()
        {
            enabled = false;
            mIsAwaken = eEffectState.eAwaken;
            // If the controller is still awake, its Wakeup inside Show only logs a warning, but
            // the cached renderers and systems are restored regardless.
            Show();  
        }

        // 特效复用
        public void Wakeup()
        {
            switch (mIsAwaken)
            {
                case eEffectState.eAwaken:
                    break;
                case eEffectState.eWaitingSleep:
                    enabled = false;
                    break;
                case eEffectState.eGoingtoSleep:
                    enabled = false;
                    Show();
                    break;
                case eEffectState.eSleeping:
                    enabled = false;
                    gameObject.SetActive(true);
                    Show();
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
            // This is the same strict test as the holder's timer: with a delay of 1 and 0.4 s
            // frames, sleep starts on the third frame, at 1.2.
            if (DelayGotoSleepTimePassed > DelayGotoSleepTime)
            {
                enabled = false;
                mIsAwaken = eEffectState.eGoingtoSleep;
                mParticle.Sleep();
            }
        }

        private void DoInactiveAfterSleep(ParticleSystemController which)
        {
            // Called by the controller at the end of its sleep; marking eSleeping makes the next
            // Wakeup take the full branch.
            mIsAwaken = eEffectState.eSleeping;
            Hide();
        }

        private Animator[] animators;
        private Renderer[] renderers;
        private ParticleSystem[] particleSys;
        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            // Looked up fresh on each Hide and without inactive children, so anything inactive at
            // hide time is not restored by Show.
            renderers = gameObject.GetComponentsInChildren<Renderer>();
            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].enabled = false;
                }
            }

             animators = gameObject.GetComponentsInChildren<Animator>();
            if (animators != null)
            {
                for (int i = 0; i < animators.Length; i++)
                {
                    // CullCompletely stops animation while the renderers are off; Show sets
                    // AlwaysAnimate back, not any mode that was set before Hide.
                    animators[i].cullingMode = AnimatorCullingMode.CullCompletely;
                }
            }

            particleSys = gameObject.GetComponentsInChildren<ParticleSystem>();
            if (particleSys != null)
            {
                for (int i = 0; i < particleSys.Length; i++)
                {
                    // Stop(true) also stops child systems and lets live particles finish rather
                    // than clearing them.
                    particleSys[i].Stop(true);
                }
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            //反射要放前面，因为特效预览反射有lifetime的函数是重写了sleep方法的。。
            mParticle.Wakeup();

            // The arrays stay null until the first Hide, so a Show before any Hide only wakes the
            // controller.
            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].enabled = true;
                }
            }

            if (particleSys != null)
            {
                for (int i = 0; i < particleSys.Length; i++)
                {
                    particleSys[i].Play(true);
                }
            }

            if (animators != null)
            {
                for (int i = 0; i < animators.Length; i++)
                {
                    animators[i].cullingMode = AnimatorCullingMode.AlwaysAnimate;
                    AnimatorStateInfo animationState = animators[i].GetCurrentAnimatorStateInfo(0);
                    // Restarts layer 0's current state from normalized time 0, and Update(0)
                    // applies that pose at once instead of on the next frame.
                    animators[i].Play(animationState.shortNameHash, 0, 0.0f);
                    animators[i].Update(0);
                }
            }
        }

    }
}
