// Stand-in for Unity's UnityEngine.UI.Text (engine not available here): called members only.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    // No font is rasterised: the preferred size is estimated from the characters and fontSize
    // (a wide character, such as CJK, is fontSize wide; others are half of it; a line is 1.15 fontSize high).
    public class Text : MaskableGraphic
    {
        private const float kLineHeight = 1.15f;
        private static readonly Regex s_RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        protected Text()
        {
            useLegacyMeshGeneration = false;
        }

        private string m_Shown;

        protected override void UpdateGeometry()
        {
            base.UpdateGeometry();
            // The calls to StandIn.Engine.Drawn and Hidden are this stub's own, and Unity's Text
            // has no such hook. Drawn gets each non-empty text once, and again only after the text
            // changes or the component is disabled.
            if (StandIn.Engine.Drawn != null && !string.IsNullOrEmpty(m_Text) && m_Text != m_Shown)
            {
                StandIn.Engine.Drawn(m_Text, this);
            }
            m_Shown = m_Text;
        }

        protected override void OnDisable()
        {
            if (!string.IsNullOrEmpty(m_Shown) && StandIn.Engine.Hidden != null)
            {
                StandIn.Engine.Hidden(m_Shown, this);
            }
            m_Shown = null;
            base.OnDisable();
        }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text))
                    {
                        return;
                    }
                    m_Text = string.Empty;
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value)
                {
                    return;
                }
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        // The width of the longest line, unwrapped.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                string[] lines = VisibleText().Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    widest = Mathf.Max(widest, LineWidth(lines[i]));
                }
                return widest;
            }
        }

        // The height of the text wrapped at the rectangle's width.
        public virtual float preferredHeight
        {
            get
            {
                float wrapWidth = rectTransform == null ? 0f : rectTransform.rect.width;
                int lineCount = 0;
                string[] lines = VisibleText().Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    lineCount += WrappedLineCount(lines[i], wrapWidth);
                }
                return lineCount * m_FontSize * kLineHeight;
            }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        private string VisibleText()
        {
            return s_RichTextTag.Replace(m_Text ?? string.Empty, string.Empty).Replace("\r", string.Empty);
        }

        private float CharWidth(char c)
        {
            return c >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;
        }

        private float LineWidth(string line)
        {
            float width = 0f;
            for (int i = 0; i < line.Length; i++)
            {
                width += CharWidth(line[i]);
            }
            return width;
        }

        private int WrappedLineCount(string line, float wrapWidth)
        {
            if (wrapWidth <= 0f)
            {
                return 1;
            }
            int count = 1;
            float width = 0f;
            for (int i = 0; i < line.Length; i++)
            {
                float w = CharWidth(line[i]);
                // Breaks at any character, whereas Unity's text generator wraps between words. A
                // single character wider than wrapWidth is never split and ends up alone on its
                // line, because a line's first character is always placed.
                if (width > 0f && width + w > wrapWidth)
                {
                    count++;
                    width = 0f;
                }
                width += w;
            }
            return count;
        }
    }
}
