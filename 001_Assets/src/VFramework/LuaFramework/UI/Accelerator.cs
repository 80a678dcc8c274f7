/*
 * Setting isOn stores the flag and sets each non-null object in onObjects active or inactive to
 * match. A value given to _isOn in the inspector changes no objects until the setter runs.
 */
using UnityEngine;

namespace VELNOZO
{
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
