/*
 * Shows a chat time label: text is wrapped in a fixed rich-text color tag, the text field is
 * offset on wake, and layout sets the root rect to a fixed size.
 */
namespace VELNOZO
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ChatTimeScript : VELNOZOChatBoxBase
    {
        public RectTransform RectTransform;

        public void ChangeText(string text)
        {
            this.ChatField.text = string.Format("<color=#036ED6>{0}</color>", text);
        }

        protected override void Awake()
        {
            base.Awake();
            this.RectTransform = base.transform.GetComponent<RectTransform>();
            this.ChatFieldRectTransform.anchoredPosition = new Vector2(0, 25);
        }

        public override void DOLayout()
        {
            if (null == RectTransform)
            {
                RectTransform = base.transform.GetComponent<RectTransform>();                
            }
            // Fixed 500 by 28 size, independent of the text length.
            this.RectTransform.sizeDelta = new Vector2(500, 28);
        }
    }
}
