/*
 * Fades an effect in or out over m_Duration seconds. Play enables the component and picks a
 * direction, and Unity then calls LateUpdate each frame while it is enabled, advancing the timer
 * and passing a 0 to 1 value to UpdateRender until time runs out.
 */
using UnityEngine;

namespace GameState.Effect
{
    public class EffectModifierFade : EffectModifierFadeBase
    {
        public float m_Duration;
        public bool m_IsFadeOut;
        public bool m_ChangeRenderer;

        public override void Stop()
        {
            if (!enabled)
            {
                return;
            }

            enabled = false;
        }


        /// <summary>
        /// A flag of 0 fades out and any other value fades in. Calling Play again while enabled is
        /// ignored, so the timer is not reset.
        /// </summary>
        public override void Play(int flag)
        {
            if (enabled)
            {
                return;
            }

            enabled = true;

            if (flag == 0)
            {
                m_IsFadeOut = true;
                m_TimePassed = 0;
            }
            else
            {
                m_IsFadeOut = false;
                if (m_ChangeRenderer)
                {
                    OnRenderersShow();
                }
                m_TimePassed = 0;
            }
        }

        void LateUpdate()
        {
            m_TimePassed += Time.deltaTime;
            // Once time runs out, the final value is set to exactly 0 or 1.
            if (m_TimePassed > m_Duration)
            {
                enabled = false;
                UpdateRender(m_IsFadeOut ? 0.0f : 1.0f);
                if (m_IsFadeOut && m_ChangeRenderer)
                {
                    OnRenderersHide();
                }
            }
            else if (m_IsFadeOut)
            {
                // With m_Duration 2 and 0.5 seconds passed, a fade out gives 0.75.
                UpdateRender(1.0f - m_TimePassed / m_Duration);
            }
            else
            {
                UpdateRender(m_TimePassed / m_Duration);
            }
        }
    }
}
