using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class BaseTipsCMP : MonoBehaviour
    {
        public Text nameText;
        public SlotItemBase slotItem;
        public GameObject LinePanle;

        // Use this for initialization
        void Start()
        {

        }

        public void SetName(string name)
        {
            nameText.text = name;
        }
        /// <summary>
        /// 是否显示socket插槽
        /// </summary>
        /// <param name="b"></param>
        public void SetLinkPanleIsActive(bool b)
        {
            if (LinePanle != null)
            {
                LinePanle.SetActive(b);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

    }
}
