/*
 * Keeps a checked flag, serialized so it shows in the inspector, and mirrors it by toggling an
 * optional check-mark object.
 */
using UnityEngine;

namespace VELNOZO
{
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
