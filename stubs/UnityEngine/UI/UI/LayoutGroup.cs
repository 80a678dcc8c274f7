// Stand-in for Unity's UnityEngine.UI layout groups (engine not available here): called members only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Arranges no children here; in Unity a layout group sizes and places them.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup()
        {
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        protected GridLayoutGroup()
        {
        }
    }
}
