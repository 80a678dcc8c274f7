using UnityEngine;
using UnityEngine.Events;

namespace VELNOZO
{
    // Tells its listeners when its object goes away (or when its owner asks, before dropping the object).
    public class DestroyEvent : MonoBehaviour
    {
        public UnityEvent onDestroyEvent = new UnityEvent();

        void OnDestroy()
        {
            onDestroyEvent.Invoke();
        }
    }
}
