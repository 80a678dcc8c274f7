/*
 * Bundles Unity's begin-drag, drag and end-drag handler interfaces into one.
 */
using UnityEngine.EventSystems;

namespace VELNOZO
{
    public interface CSGUIIDragEvent : IBeginDragHandler, IDragHandler, IEndDragHandler
    {
    }
}
