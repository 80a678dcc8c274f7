/*
 * Adds nothing to VELNOZOWindowBase and inherits all of its show and close behavior.
 */
namespace VELNOZO
{
    using UMTween;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class VELNOZOWindowBaseTweened : VELNOZOWindowBase
    {
    }
}
