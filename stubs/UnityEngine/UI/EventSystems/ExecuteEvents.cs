// Stand-in for Unity's UnityEngine.EventSystems.ExecuteEvents (engine not available here): called members only.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T validated = data as T;
            if (validated == null && data != null)
            {
                throw new System.ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
            }
            return validated;
        }

        private static readonly EventFunction<IPointerExitHandler> s_PointerExitHandler = (handler, eventData) => handler.OnPointerExit(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler = (handler, eventData) => handler.OnPointerDown(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler = (handler, eventData) => handler.OnPointerUp(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler = (handler, eventData) => handler.OnPointerClick(ValidateEventData<PointerEventData>(eventData));
        private static readonly EventFunction<ISelectHandler> s_SelectHandler = (handler, eventData) => handler.OnSelect(eventData);
        private static readonly EventFunction<IDeselectHandler> s_DeselectHandler = (handler, eventData) => handler.OnDeselect(eventData);

        public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return s_PointerExitHandler; } }
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_PointerDownHandler; } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_PointerUpHandler; } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }
        public static EventFunction<ISelectHandler> selectHandler { get { return s_SelectHandler; } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return s_DeselectHandler; } }

        // Calls the handler on every component of the target that implements T and is active and enabled, as Unity does.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = GetEventList<T>(target);
            for (int i = 0; i < handlers.Count; i++)
            {
                try
                {
                    functor(handlers[i], eventData);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        private static List<T> GetEventList<T>(GameObject go) where T : IEventSystemHandler
        {
            List<T> results = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return results;
            }
            Component[] components = go.GetComponents<Component>();
            for (int i = 0; i < components.Length; i++)
            {
                if (!(components[i] is T))
                {
                    continue;
                }
                Behaviour behaviour = components[i] as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                results.Add((T)(object)components[i]);
            }
            return results;
        }
    }
}
