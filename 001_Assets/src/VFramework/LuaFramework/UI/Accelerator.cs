using UnityEngine;

namespace VELNOZO
{
    // A widget's on/off switch that the Lua UI sets (VELNOZOWidgetBase.SetAcceleratorOn); it shows or hides the
    // children that show the "on" state.
    public class Accelerator : MonoBehaviour
    {
        [SerializeField]
        GameObject[] onObjects = new GameObject[0];

        [SerializeField]
        bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                _isOn = value;
                for (int i = 0; i < onObjects.Length; ++i)
                {
                    if (onObjects[i] != null)
                        onObjects[i].SetActive(value);
                }
            }
        }
    }
}
