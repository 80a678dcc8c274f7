/*
 * Drives a looping fade for the renderers gathered by the base class. Once played, LateUpdate
 * walks the cycle APPEAR, SHOW, DISAPPEAR, HIDE and back to APPEAR, and each phase lasts for its
 * own time field. Only APPEAR and DISAPPEAR call the base UpdateRender with a blend factor.
 * Entering HIDE switches the renderers off, and leaving it switches them on again. Stop and Play
 * only toggle enabled, so the phase and the timer survive a pause.
 */
using UnityEngine;

namespace GameState.Effect
{
    public class EffectModifierFadeLoop : EffectModifierFadeBase
    {
        public enum FadeState
        {
            NONE,
            APPEAR,
            SHOW,
            DISAPPEAR,
            HIDE,
        }

        public float showTime;
        public float hideTime;
        public float appearTime;
        public float disappearTime;

        public FadeState fadeState;

        protected override void Awake()
        {
            base.Awake();
            // Base Awake leaves the component disabled. Starting in SHOW means the first Play
            // shows the effect at once and holds it for showTime before it fades out.
            fadeState = FadeState.SHOW;
        }

        public override void Stop()
        {
            if (!enabled)
            {
                return;
            }

            enabled = false;
        }

        public override void Play(int flag)
        {
            if (enabled)
            {
                return;
            }

            enabled = true;

            // Resuming from HIDE jumps straight to a visible SHOW phase with the renderers on,
            // instead of waiting out the rest of hideTime.
            if (fadeState == FadeState.HIDE)
            {
                fadeState = FadeState.SHOW;
                m_TimePassed = 0;
                OnRenderersShow();
            }
        }

        private void UpdateRender()
        {
            // Example: with appearTime 2, 0.5 s passed gives t = 0.25. In DISAPPEAR with
            // disappearTime 2, the same 0.5 s gives 1 - 0.25 = 0.75, so t falls toward 0 as the
            // fade out runs.
            float t = m_TimePassed / (fadeState == FadeState.DISAPPEAR ? disappearTime : appearTime);
            if (fadeState == FadeState.DISAPPEAR)
            {
                t = 1.0f - t;
            }
            UpdateRender(t);
        }


        void LateUpdate()
        {
            // Each transition below resets the timer to zero rather than subtracting the phase
            // length, so any time past the boundary in that frame is dropped.
            m_TimePassed += Time.deltaTime;

            switch (fadeState)
            {
                case FadeState.APPEAR:
                    if (m_TimePassed > appearTime)
                    {
                        fadeState = FadeState.SHOW;
                        m_TimePassed = 0;
                    }
                    else
                    {
                        UpdateRender();
                    }
                    break;

                case FadeState.SHOW:
                    if (m_TimePassed > showTime)
                    {
                        fadeState = FadeState.DISAPPEAR;
                        m_TimePassed = 0;
                    }
                    break;

                case FadeState.DISAPPEAR:
                    if (m_TimePassed > disappearTime)
                    {
                        fadeState = FadeState.HIDE;
                        m_TimePassed = 0;
                        OnRenderersHide();
                    }
                    else
                    {
                        UpdateRender();
                    }
                    break;

                case FadeState.HIDE:
                    if (m_TimePassed > hideTime)
                    {
                        fadeState = FadeState.APPEAR;
                        m_TimePassed = 0;
                        OnRenderersShow();
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
