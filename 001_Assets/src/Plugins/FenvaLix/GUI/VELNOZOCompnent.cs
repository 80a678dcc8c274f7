/*
 * Base MonoBehaviour whose virtual Build does nothing; a subclass may override it to construct
 * content.
 */
using UnityEngine;
using AdvancedInspector;

namespace VELNOZO
{
    using CSEventGroup;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using DG.Tweening;

    public class VELNOZOCompnent : MonoBehaviour
    {
        public virtual void Build()
        {
          
        }
    }
}
