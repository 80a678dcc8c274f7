// Stand-in for Unity's UnityEngine.UI.Dropdown (engine not available here): called members only.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// This stub handles no clicks, unlike Unity's Dropdown, which opens its list in
    /// OnPointerClick.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public OptionData(Sprite image)
            {
                this.image = image;
            }

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private Image m_CaptionImage;
        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        protected Dropdown()
        {
        }


        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
                RefreshShownValue();
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // Clamped to the options (ignored while there are none); a change shows the new option and raises onValueChanged.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || options.Count == 0)
                {
                    return;
                }
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            // An m_Value outside the options gives an empty caption here, while Unity clamps it.
            // For example, with 3 options and m_Value 5, Unity shows the third option.
            OptionData data = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (m_CaptionText != null)
            {
                m_CaptionText.text = data != null && data.text != null ? data.text : string.Empty;
            }
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data != null ? data.image : null;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }
    }
}
