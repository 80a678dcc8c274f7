// Stand-in for Unity's UnityEngine.UI.Slider and Scrollbar (engine not available here): called members only.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        protected Slider()
        {
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                {
                    return;
                }
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                {
                    return;
                }
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? (float)Math.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (m_WholeNumbers)
            {
                newValue = (float)Math.Round(newValue);
            }
            return newValue;
        }

        /// <summary>
        /// Only the stored value changes and the listeners are called. Unity's Slider also calls
        /// UpdateVisuals here, which moves its fill and handle. This stub never does, and the same
        /// holds for the minValue and maxValue setters that go through here.
        /// </summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(newValue);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        protected Scrollbar()
        {
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private void Set(float input, bool sendCallback = true)
        {
            float newValue = Mathf.Clamp01(input);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(newValue);
            }
        }
    }
}
