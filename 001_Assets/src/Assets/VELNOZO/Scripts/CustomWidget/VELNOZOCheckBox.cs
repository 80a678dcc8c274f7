using UnityEngine;

namespace VELNOZO
{
    // A check box whose mark object is shown while it is checked.
    public class VELNOZOCheckBox : MonoBehaviour
    {
        public GameObject CheckMark;

        [SerializeField]
        private bool m_IsChecked;

        public void SetCheck(bool flag)
        {
            m_IsChecked = flag;
            if (CheckMark != null)
            {
                CheckMark.SetActive(flag);
            }
        }
    }
}
