/*
 * Holds the Text label of one accordion header for inspector wiring.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking.NetworkSystem;

namespace VELNOZOTemplate
{
    public class UICSGUIAccordionHeaderTemplate : MonoBehaviour
    {
        public Text Text;    
    }
}
