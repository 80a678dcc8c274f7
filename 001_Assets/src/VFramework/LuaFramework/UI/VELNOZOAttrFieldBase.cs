/*
 * Base for attribute rows. It sets the Label and Value texts and does nothing for a text left
 * unassigned. The setters are virtual so subclasses can override them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOAttrFieldBase : MonoBehaviour
    {
        public Text Label;
        public Text Value;

        public virtual void SetLabel(string label)
        {
            if (Label != null)
            {
                Label.text = label;
            }
        }

        public virtual void SetValue(string value)
        {
            if (Value != null)
            {
                Value.text = value;
            }
        }
    }
}
