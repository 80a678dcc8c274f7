/*
 * Invokes the listeners on onDestroyEvent when Unity destroys this component or its GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

namespace VELNOZO
{
    public class DestroyEvent : MonoBehaviour
    {
        public UnityEvent onDestroyEvent = new UnityEvent();

        void OnDestroy()
        {
            onDestroyEvent.Invoke();
        }
    }
}
