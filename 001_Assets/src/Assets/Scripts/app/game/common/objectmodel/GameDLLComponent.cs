/*
 * Adds a component to its own game object, with the type resolved by class name through
 * GameDLLLoader.GetType, at the lifecycle point that m_loadFlag picks. Awake, Start and OnEnable
 * each call Load only when the flag names them. Load sets the flag to Loaded, so later callbacks
 * skip loading, including a repeated OnEnable. Load can also be called directly; a null name falls
 * back to m_loadClassName.
 */
namespace GameDLLBridge
{
    using UnityEngine;

    public enum GameDLLComponentLoadFlag
    {
        /// <summary>
        /// Loaded stops any automatic load from the lifecycle callbacks.
        /// </summary>
        Loaded,
        Awake,
        Start,
        OnEnable
    }
    public class GameDLLComponent : MonoBehaviour
    {
        public GameDLLComponentLoadFlag m_loadFlag;
        public string m_loadClassName;
        [SerializeField]
        public Object[] m_serializeObject;
        [SerializeField]
        public Transform[] m_prefabs;
        public Component[] m_localComponent;
        public Component m_loadedComponent;
        protected bool m_loaded = false;

        private void Awake()
        {
            if (m_loadFlag == GameDLLComponentLoadFlag.Awake)
                Load(m_loadClassName);
        }

        private void Start()
        {
            if (m_loadFlag == GameDLLComponentLoadFlag.Start)
                Load(m_loadClassName);
        }

        private void OnEnable()
        {
            if (m_loadFlag == GameDLLComponentLoadFlag.OnEnable)
                Load(m_loadClassName);
        }

        public void Load(string className)
        {
            if (className == null)
                className = m_loadClassName;
            // Set before AddComponent, so the flag reads Loaded even if that call throws, and no
            // callback tries again.
            m_loadFlag = GameDLLComponentLoadFlag.Loaded;
            m_loadedComponent = gameObject.AddComponent(GameDLLBridge.GameDLLLoader.GetType(className));
        }
    }
}
