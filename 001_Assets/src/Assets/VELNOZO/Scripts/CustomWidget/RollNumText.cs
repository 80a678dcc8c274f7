/*
 * A Text that animates integer changes. SetValue starts a roll from the value on screen to the new
 * target. Update then redraws interpolated values until RollDuration has passed, using unscaled
 * time so a zero time scale does not halt it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class RollNumText : Text
    {
        public float RollDuration = 0.5f;
        public string Format = "{0}";

        private int m_From;
        private int m_Target;
        private float m_Elapsed;
        private bool m_Rolling;

        public int Value
        {
            get { return m_Target; }
        }

        public void SetValue(int value)
        {
            // Retargeting mid-roll starts from the number currently shown. For example, halfway
            // through rolling 0 to 100 the shown value is 50, so SetValue(50) then finds From
            // equal to Target and does not roll.
            m_From = m_Rolling ? CurrentRolled() : m_Target;
            m_Target = value;
            m_Elapsed = 0f;
            // There is no roll when the duration is zero or less, the component is inactive, or
            // the value is unchanged; the target is then shown at once.
            m_Rolling = RollDuration > 0f && isActiveAndEnabled && m_From != m_Target;
            Show(m_Rolling ? m_From : m_Target);
        }

        private int CurrentRolled()
        {
            float t = Mathf.Clamp01(m_Elapsed / RollDuration);
            return Mathf.RoundToInt(Mathf.Lerp(m_From, m_Target, t));
        }

        private void Show(int value)
        {
            text = string.Format(Format, value);
        }

        protected virtual void Update()
        {
            if (!m_Rolling)
            {
                return;
            }
            m_Elapsed += Time.unscaledDeltaTime;
            if (m_Elapsed >= RollDuration)
            {
                m_Rolling = false;
                Show(m_Target);
            }
            else
            {
                Show(CurrentRolled());
            }
        }
    }
}
