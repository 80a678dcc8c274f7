/*
 * Marker interface that only inherits Unity's pointer-click handler and adds no members.
 */
using UnityEngine.EventSystems;

namespace VELNOZO
{
    public interface CSGUIIPointerClickEvent : IPointerClickHandler
    {
    }
}
