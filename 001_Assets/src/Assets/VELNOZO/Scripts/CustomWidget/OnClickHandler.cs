/*
 * A serializable, parameterless UnityEvent, so click listeners can be assigned in the inspector.
 */
using System;
using UnityEngine.Events;

namespace VELNOZO
{
    [Serializable]
    public class OnClickHandler : UnityEvent
    {
    }
}
