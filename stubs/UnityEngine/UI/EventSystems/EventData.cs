// Stand-in for Unity's UnityEngine.EventSystems event data (BaseEventData, PointerEventData, RaycastResult) (engine not available here): called members only.
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used
        {
            get { return m_Used; }
        }

        public virtual void Reset()
        {
            m_Used = false;
        }

        public virtual void Use()
        {
            m_Used = true;
        }
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            pointerId = -1;
            button = InputButton.Left;
        }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public int clickCount { get; set; }
        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public BaseRaycaster module;
        public float distance;
        public Vector3 worldPosition;
        public Vector2 screenPosition;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }

        public bool isValid
        {
            get { return module != null && gameObject != null; }
        }

        public void Clear()
        {
            gameObject = null;
            module = null;
            distance = 0f;
            worldPosition = new Vector3(0f, 0f, 0f);
            screenPosition = new Vector2(0f, 0f);
        }
    }
}
