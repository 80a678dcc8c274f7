/*
 * Holds the Text label of one accordion content item for inspector wiring.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking.NetworkSystem;

namespace VELNOZOTemplate
{
    public class UICSGUIAccordionContentItemTemplate : MonoBehaviour
    {
        public Text Text;    
    }
}
