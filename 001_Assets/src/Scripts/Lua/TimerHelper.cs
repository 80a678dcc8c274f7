using UnityCommon;
using UnityEngine;

namespace Lua
{
    public class TimerHelper : MonoBehaviour, IGameStateListener
    {
        public static TimerHelper Instance
        {
            get;
            private set;
        }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void StartupApplication()
        {
        }

        public void EnterGameState()
        {
        }

        public void LeaveGameState()
        {
        }

        public void QuitApplication()
        {
        }
    }
}
