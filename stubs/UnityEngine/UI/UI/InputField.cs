// Stand-in for Unity's UnityEngine.UI.InputField (engine not available here): called members only.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    // No keyboard here: text changes come from code, and are validated and limited as Unity does when text is set.
    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private const string kEmailSpecialCharacters = "!#$%&'*+-/=?^_`{|}~";

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private int m_CharacterLimit;
        /// <summary>
        /// Nothing in this stub invokes it, since no edit ever ends; in Unity it is invoked with
        /// the text when editing finishes, as on deselect or submit.
        /// </summary>
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private OnValidateInput m_OnValidateInput;
        [SerializeField] protected string m_Text = string.Empty;

        private int m_CaretPosition;

        protected InputField()
        {
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; }
        }


        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int caretPosition
        {
            get { return m_CaretPosition; }
            set { m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        private void SetText(string value, bool sendCallback)
        {
            if (text == value)
            {
                return;
            }
            if (value == null)
            {
                value = string.Empty;
            }
            value = value.Replace("\0", string.Empty);
            if (m_OnValidateInput != null || Validates())
            {
                m_Text = string.Empty;
                OnValidateInput validator = m_OnValidateInput ?? Validate;
                int charactersToCheck = m_CharacterLimit > 0 ? Math.Min(m_CharacterLimit, value.Length) : value.Length;
                for (int i = 0; i < charactersToCheck; i++)
                {
                    char c = validator(m_Text, m_Text.Length, value[i]);
                    if (c != 0)
                    {
                        m_Text += c;
                    }
                }
            }
            else
            {
                m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            }
            m_CaretPosition = m_Text.Length;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Text);
            }
            UpdateLabel();
        }

        private void UpdateLabel()
        {
            if (m_TextComponent == null)
            {
                return;
            }
            bool hidden = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin;
            m_TextComponent.text = hidden ? new string('*', m_Text.Length) : m_Text;
        }

        private bool Validates()
        {
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.DecimalNumber:
                case ContentType.Alphanumeric:
                case ContentType.Name:
                case ContentType.EmailAddress:
                case ContentType.Pin:
                    return true;
                default:
                    return false;
            }
        }

        // Unity's per-character rules for the validating content types.
        private char Validate(string current, int pos, char ch)
        {
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.DecimalNumber:
                case ContentType.Pin:
                    if (ch >= '0' && ch <= '9')
                    {
                        return ch;
                    }
                    // A Pin never takes a leading minus here, whereas Unity validates a Pin as an
                    // integer and so accepts one at position 0; for example, setting "-12" on a
                    // Pin gives "12" here.
                    if (ch == '-' && pos == 0 && m_ContentType != ContentType.Pin)
                    {
                        return ch;
                    }
                    if (ch == '.' && m_ContentType == ContentType.DecimalNumber && current.IndexOf('.') < 0)
                    {
                        return ch;
                    }
                    return (char)0;
                case ContentType.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
                case ContentType.Name:
                    if (char.IsLetter(ch))
                    {
                        bool wordStart = pos == 0 || current[pos - 1] == ' ';
                        return wordStart ? char.ToUpper(ch) : char.ToLower(ch);
                    }
                    if (ch == '\'' && pos > 0 && current[pos - 1] != ' ' && current[pos - 1] != '\'' && current.IndexOf('\'') < 0)
                    {
                        return ch;
                    }
                    if (ch == ' ' && pos > 0 && current[pos - 1] != ' ' && current[pos - 1] != '\'')
                    {
                        return ch;
                    }
                    return (char)0;
                case ContentType.EmailAddress:
                    if (ch < 128 && char.IsLetterOrDigit(ch))
                    {
                        return ch;
                    }
                    if (ch == '@' && current.IndexOf('@') < 0)
                    {
                        return ch;
                    }
                    if (kEmailSpecialCharacters.IndexOf(ch) >= 0)
                    {
                        return ch;
                    }
                    if (ch == '.' && pos > 0 && current[pos - 1] != '.')
                    {
                        return ch;
                    }
                    return (char)0;
                default:
                    return ch;
            }
        }
    }
}
